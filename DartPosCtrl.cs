/*
 * Scores dart hits and drives the bar dartboard's darts, marks, hint and camera. GetScore projects
 * a world hit point onto the board plane, scales it to the standard board's millimetre rings and
 * looks up the clockwise sector. It also reports whether the hit is a double. The other methods
 * show, reset or hide each team's darts and the per-throw marks by index. PlayCamFly2Target and
 * PlayCamBack2Normal only switch a flag, which Update follows by easing the dart camera toward the
 * target or toward the first pose it saved.
 */
using UnityEngine;
using System.Collections.Generic;

//酒吧的飞镖盘: 飞镖落点的得分(1-20分区, 双倍, 三倍, 靶心25/50),
//每队的飞镖, 落点标记, 瞄准提示和飞镖镜头.
public class DartPosCtrl : MonoInstance<DartPosCtrl>
{
	public Transform MissionReceivePos = null;

	//盘面中心; 它的本地x是投掷者的右方, 本地y朝上
	public Transform BoardCenter = null;
	//双倍环外沿的半径, 世界单位(真的飞镖盘: 0.170米)
	public float BoardRadius = 0.17f;

	public Camera DartCam = null;
	public Transform CamTargetPos = null;
	public float CamSpeed = 5f;

	//每队三支飞镖, 按顺序投
	public List<DartFollowing> RedDarts = new List<DartFollowing>();
	public List<DartFollowing> BlueDarts = new List<DartFollowing>();
	//这一轮每支飞镖落点的标记
	public List<GameObject> Shadows = new List<GameObject>();
	public GameObject TargetHintPlane = null;

	//分区, 从顶上顺时针
	private static readonly int[] sectors = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };

	//标准飞镖盘各环的半径, 单位毫米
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

	//盘上这一点的得分; 是双倍(双倍环或靶心50)时返回true, 双倍才能结束一局
	public bool GetScore(Vector3 pos, out int score)
	{
		Vector3 d = pos - BoardCenter.position;
		float x = Vector3.Dot(d, BoardCenter.right);
		float y = Vector3.Dot(d, BoardCenter.up);
		// Scales the distance in the board plane from world units to millimetres. With BoardRadius
		// at 0.17, a hit 0.1 units from the centre gives r = 100, which lies inside the treble
		// ring.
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

		// Atan2(x, y) measures the angle clockwise from the board's up axis, so straight up is 0
		// and the thrower's right is 90.
		float angle = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
		if (angle < 0)
		{
			angle += 360f;
		}
		// Adding 9 degrees centres each 18-degree sector on its angle. For example, 95 degrees
		// gives index 5, which scores 6, and 355 degrees gives 20, which the modulo wraps to index
		// 0, the 20 sector.
		int sector = sectors[(int)((angle + 9f) / 18f) % 20];

		// The bull and the miss cases were handled above, and this double test comes before the
		// treble test, so every hit from 162 to 170 mm doubles.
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
		// Any colour other than Red uses the blue list. An index outside the list gives null, and
		// the callers then do nothing.
		List<DartFollowing> darts = color == TeamColor.Red ? RedDarts : BlueDarts;
		if (index < 0 || index >= darts.Count)
		{
			return null;
		}
		return darts[index];
	}

	//手指碰到屏幕: 这次投掷的飞镖跟着它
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

	//投掷失败: 飞镖退回, 不算投出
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

	//一轮结束: 飞镖全部从盘上取下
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

	//镜头飞到飞镖盘前展示这一轮, 然后飞回
	public void PlayCamFly2Target()
	{
		if (!camSaved)
		{
			camSaved = true;
			camNormalPos = DartCam.transform.position;
			camNormalRot = DartCam.transform.rotation;
		}
		// Without a target transform the flag stays false, so the camera keeps easing toward its
		// saved pose.
		camAtTarget = CamTargetPos != null;
	}

	public void PlayCamBack2Normal()
	{
		camAtTarget = false;
	}

	void Update()
	{
		// Does nothing until PlayCamFly2Target has stored the normal pose, which it does only
		// once.
		if (!camSaved || DartCam == null)
		{
			return;
		}
		Vector3 pos = camAtTarget ? CamTargetPos.position : camNormalPos;
		Quaternion rot = camAtTarget ? CamTargetPos.rotation : camNormalRot;
		// Each frame covers CamSpeed*deltaTime of the remaining gap, so 5 at 60 fps moves about 8
		// percent of the way. The clamp makes a long frame snap to the target instead of
		// overshooting it.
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
