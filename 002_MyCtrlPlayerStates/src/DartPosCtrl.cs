using UnityEngine;
using System.Collections.Generic;

// The dart board of the Bar: the score where a dart lands (sectors 1-20, doubles, trebles, bull 25/50),
// the darts of each team, the landing marks, the aim hint and the dart camera.
public class DartPosCtrl : MonoInstance<DartPosCtrl>
{
	public Transform MissionReceivePos = null;

	// centre of the board; its local x is the thrower's right, its local y is up
	public Transform BoardCenter = null;
	// radius of the outer edge of the double ring, in world units (a real board: 0.170 m)
	public float BoardRadius = 0.17f;

	public Camera DartCam = null;
	public Transform CamTargetPos = null;
	public float CamSpeed = 5f;

	// three darts per team, thrown in order
	public List<DartFollowing> RedDarts = new List<DartFollowing>();
	public List<DartFollowing> BlueDarts = new List<DartFollowing>();
	// a mark where each dart of the visit landed
	public List<GameObject> Shadows = new List<GameObject>();
	public GameObject TargetHintPlane = null;

	// sectors clockwise from the top
	private static readonly int[] sectors = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };

	// ring radii of a standard board, in mm
	private const float BullR = 6.35f;
	private const float OuterBullR = 15.9f;
	private const float TrebleInR = 99f;
	private const float TrebleOutR = 107f;
	private const float DoubleInR = 162f;
	private const float DoubleOutR = 170f;

	private Vector3 camNormalPos;
	private Quaternion camNormalRot;
	private bool camAtTarget = false;
	private bool camSaved = false;

	public static DartPosCtrl GetInstance()
	{
		return instance;
	}

	// score of the point on the board; true when it is a double (the ring or the bull 50), which ends a game
	public bool GetScore(Vector3 pos, out int score)
	{
		Vector3 d = pos - BoardCenter.position;
		float x = Vector3.Dot(d, BoardCenter.right);
		float y = Vector3.Dot(d, BoardCenter.up);
		float r = Mathf.Sqrt(x * x + y * y) * DoubleOutR / BoardRadius;

		if (r <= BullR)
		{
			score = 50;
			return true;
		}
		if (r <= OuterBullR)
		{
			score = 25;
			return false;
		}
		if (r > DoubleOutR)
		{
			score = 0;
			return false;
		}

		float angle = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
		if (angle < 0)
		{
			angle += 360f;
		}
		int sector = sectors[(int)((angle + 9f) / 18f) % 20];

		if (r >= DoubleInR)
		{
			score = sector * 2;
			return true;
		}
		if (r >= TrebleInR && r <= TrebleOutR)
		{
			score = sector * 3;
			return false;
		}
		score = sector;
		return false;
	}

	private DartFollowing GetDart(TeamColor color, int index)
	{
		List<DartFollowing> darts = color == TeamColor.Red ? RedDarts : BlueDarts;
		if (index < 0 || index >= darts.Count)
		{
			return null;
		}
		return darts[index];
	}

	// the finger touched the screen: the dart of this throw follows it
	public void SetDartBegin(Vector2 screenPos, TeamColor color, int index)
	{
		DartFollowing dart = GetDart(color, index);
		if (dart == null)
		{
			return;
		}
		dart.gameObject.SetActiveRecursively(true);
		dart.InitDart(screenPos, DartCam);
	}

	// a failed throw: the dart goes back, unthrown
	public void ResetCurrentDart(TeamColor color, int index)
	{
		DartFollowing dart = GetDart(color, index);
		if (dart == null)
		{
			return;
		}
		dart.SetCurrentState(DartState.Idle);
		dart.gameObject.SetActiveRecursively(false);
	}

	// end of a visit: all darts off the board
	public void ResetDartPrefab()
	{
		for (int i = 0; i < RedDarts.Count; i++)
		{
			RedDarts[i].SetCurrentState(DartState.Idle);
			RedDarts[i].gameObject.SetActiveRecursively(false);
		}
		for (int i = 0; i < BlueDarts.Count; i++)
		{
			BlueDarts[i].SetCurrentState(DartState.Idle);
			BlueDarts[i].gameObject.SetActiveRecursively(false);
		}
		for (int i = 0; i < Shadows.Count; i++)
		{
			Shadows[i].SetActiveRecursively(false);
		}
		ClearTargetHintPlane();
	}

	public void SetShadowEnable(int index, Vector3 pos)
	{
		if (index < 0 || index >= Shadows.Count)
		{
			return;
		}
		Shadows[index].SetActiveRecursively(true);
		Shadows[index].transform.position = pos;
	}

	public void SetCurrentHint()
	{
		if (TargetHintPlane != null)
		{
			TargetHintPlane.SetActiveRecursively(true);
		}
	}

	public void ClearTargetHintPlane()
	{
		if (TargetHintPlane != null)
		{
			TargetHintPlane.SetActiveRecursively(false);
		}
	}

	public void SetCameraActive(bool enable)
	{
		DartCam.gameObject.SetActiveRecursively(enable);
		if (!enable)
		{
			ResetDartPrefab();
		}
	}

	// the camera flies to the board to show the visit, then back
	public void PlayCamFly2Target()
	{
		if (!camSaved)
		{
			camSaved = true;
			camNormalPos = DartCam.transform.position;
			camNormalRot = DartCam.transform.rotation;
		}
		camAtTarget = CamTargetPos != null;
	}

	public void PlayCamBack2Normal()
	{
		camAtTarget = false;
	}

	void Update()
	{
		if (!camSaved || DartCam == null)
		{
			return;
		}
		Vector3 pos = camAtTarget ? CamTargetPos.position : camNormalPos;
		Quaternion rot = camAtTarget ? CamTargetPos.rotation : camNormalRot;
		float t = Mathf.Clamp01(CamSpeed * Time.deltaTime);
		DartCam.transform.position = Vector3.Lerp(DartCam.transform.position, pos, t);
		DartCam.transform.rotation = Quaternion.Slerp(DartCam.transform.rotation, rot, t);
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
