/*
 * Runs a horse race course in a scene. Init starts a race and shows RideObjects. UpdateMinMipPath
 * marks course points as passed and redraws the remaining route on the minimap. Update watches for
 * the player reaching FinishPos, and FinishHorseRide hides the objects and clears the minimap
 * path. All distances are measured on the ground plane, ignoring height.
 */
using UnityEngine;
using System.Collections.Generic;

//赛马的赛道: 起点(PlayerPos), 赛道上的点(在小地图上显示为路线),
//和终点, 玩家到达终点时发出GameHorseRideArrive.
public class HorseRidePosCtrl : MonoInstance<HorseRidePosCtrl>
{
	public Transform MissionReceivePos = null;
	//玩家和他的马出发的位置和朝向
	public Transform PlayerPos = null;
	public List<Transform> PathPoints = new List<Transform>();
	public Transform FinishPos = null;
	//离终点这个距离以内(地面平面上)就算到达
	public float FinishRadius = 3f;
	//离赛道上的点这个距离以内就算经过
	public float PassRadius = 8f;
	//赛道上的物体(旗子, 终点线), 只在比赛时显示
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

	//从起点开始的整条赛道, 显示在小地图上
	public void SetPathPoint()
	{
		nextPoint = 0;
		UpdateMinMipPath(PlayerPos != null ? PlayerPos.position : Vector3.zero);
	}

	//还要跑的路线: 从玩家经过还没经过的点到终点
	public void UpdateMinMipPath(Vector3 playerPos)
	{
		// Points are passed strictly in order. With PassRadius 8, a player 5 and 7 units from
		// points 0 and 1 passes both in one call, but a distant point 0 blocks point 1.
		while (nextPoint < PathPoints.Count && GroundDistance(playerPos, PathPoints[nextPoint].position) <= PassRadius)
		{
			nextPoint++;
		}
		// Progress through the points is kept even when there is no minimap.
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

	//终点线: "Go"之后玩家到达时, 只一次
	void Update()
	{
		if (!racing || FinishPos == null)
		{
			return;
		}
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		// The finish is checked only while the game entity's horse-race state is Runing, so
		// reaching the line before the start does nothing.
		if (gameCtrl == null || gameCtrl.m_pCtrlPlayer == null || gameCtrl.gameCtrlEntity.m_dGCEdata.m_sCurHrState != GameCtrlStates.HRstates.Runing)
		{
			return;
		}
		if (GroundDistance(gameCtrl.m_pCtrlPlayer.GetPosition(), FinishPos.position) <= FinishRadius)
		{
			// racing is cleared before dispatching, so the arrival message is sent once per Init.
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
			// pos is left unchanged when no receive point is set.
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
