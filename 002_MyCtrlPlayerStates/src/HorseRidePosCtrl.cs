using UnityEngine;
using System.Collections.Generic;

// The horse race course: the start (PlayerPos), the points of the course shown as the path on the mini map,
// and the finish, which sends GameHorseRideArrive when the player reaches it.
public class HorseRidePosCtrl : MonoInstance<HorseRidePosCtrl>
{
	public Transform MissionReceivePos = null;
	// where and facing where the player and his horse start
	public Transform PlayerPos = null;
	public List<Transform> PathPoints = new List<Transform>();
	public Transform FinishPos = null;
	// the finish is reached within this distance (in the ground plane)
	public float FinishRadius = 3f;
	// a point of the course counts as passed within this distance
	public float PassRadius = 8f;
	// the course's objects (flags, finish line), shown only during a race
	public GameObject RideObjects = null;

	private int nextPoint = 0;
	private bool racing = false;

	public static HorseRidePosCtrl GetInstance()
	{
		return instance;
	}

	public void Init()
	{
		nextPoint = 0;
		racing = true;
		if (RideObjects != null)
		{
			RideObjects.SetActiveRecursively(true);
		}
	}

	// the whole course on the mini map, from the start
	public void SetPathPoint()
	{
		nextPoint = 0;
		UpdateMinMipPath(PlayerPos != null ? PlayerPos.position : Vector3.zero);
	}

	// the course still to ride, from the player through the points not yet passed to the finish
	public void UpdateMinMipPath(Vector3 playerPos)
	{
		while (nextPoint < PathPoints.Count && GroundDistance(playerPos, PathPoints[nextPoint].position) <= PassRadius)
		{
			nextPoint++;
		}
		if (MiniMapCtrl.Instance == null)
		{
			return;
		}
		List<Vector3> path = new List<Vector3>();
		path.Add(playerPos);
		for (int i = nextPoint; i < PathPoints.Count; i++)
		{
			path.Add(PathPoints[i].position);
		}
		if (FinishPos != null)
		{
			path.Add(FinishPos.position);
		}
		MiniMapCtrl.Instance.DrawPath(path.ToArray());
	}

	public void FinishHorseRide()
	{
		racing = false;
		if (RideObjects != null)
		{
			RideObjects.SetActiveRecursively(false);
		}
		if (MiniMapCtrl.Instance != null)
		{
			MiniMapCtrl.Instance.ClearPath();
		}
	}

	// the finish line: once, when the player is there after the "Go"
	void Update()
	{
		if (!racing || FinishPos == null)
		{
			return;
		}
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl == null || gameCtrl.m_pCtrlPlayer == null || gameCtrl.gameCtrlEntity.m_dGCEdata.m_sCurHrState != GameCtrlStates.HRstates.Runing)
		{
			return;
		}
		if (GroundDistance(gameCtrl.m_pCtrlPlayer.GetPosition(), FinishPos.position) <= FinishRadius)
		{
			racing = false;
			MessageDispatcher.Instance.DispatchMsg(-1, gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameHorseRideArrive);
		}
	}

	private float GroundDistance(Vector3 a, Vector3 b)
	{
		a.y = 0;
		b.y = 0;
		return Vector3.Distance(a, b);
	}

	public bool GetMissionReceivePos(ref Vector3 pos)
	{
		if (MissionReceivePos == null)
		{
			return false;
		}
		pos = MissionReceivePos.position;
		return true;
	}

	public Transform GetMissionReceivePos()
	{
		return MissionReceivePos;
	}
}
