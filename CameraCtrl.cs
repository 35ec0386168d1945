/*
 * Drives the main camera. LateUpdate first advances the orbit follow, then applies
 * shooting-practice aiming from the on-screen stick, then eases the field of view toward the
 * normal or sprint angle. SetTarget either chooses the orbit's distance, pitch and height for a
 * view state, or turns following off so that a mini game places the camera itself through
 * SetPosition and SetRotation. Screen drags read in Update turn the orbit. The CameraTBOrbit
 * helper is created by whichever of Awake, SetFollowTarget or SetTarget runs first.
 */
using UnityEngine;

/// <summary>
/// 主摄像机控制: 跟随玩家(CameraTBOrbit绕玩家转), 按状态(CameraTBOrbitPos)切换视角, 冲刺时拉大视野.
/// 游戏场景的主摄像机物体带着这个组件.
/// </summary>
public class CameraCtrl : MonoBehaviour
{
	public Camera MainCamera;
	public CameraTBOrbit cameraTBOrbit;

	public float NormalFieldOfView = 60f;
	public float SprintFieldOfView = 72f;
	//视野变化速度(度/秒)
	public float FieldOfViewSpeed = 40f;
	//射击练习中摇杆推满时瞄准转动的速度(度/秒)
	public float AimSpeed = 30f;
	//拖动屏幕转动镜头的速度(度/像素)
	public float DragSpeed = 0.2f;

	/// <summary>
	/// The last view passed to SetTarget; LateUpdate checks it to decide whether stick aiming
	/// applies.
	/// </summary>
	private CameraTBOrbitPos currentPos = CameraTBOrbitPos.Null;
	private CameraFieldViewState fieldViewState = CameraFieldViewState.Normal;

	/// <summary>
	/// 场景里没有摄像机控制时, 建一个.
	/// </summary>
	public static CameraCtrl CreateDefault()
	{
		Camera cam = Camera.main;
		// Reuses the camera tagged as main when there is one; otherwise it builds a new object and
		// adds a Camera to it.
		GameObject go = cam != null ? cam.gameObject : new GameObject("Main Camera");
		if (cam == null)
		{
			cam = go.AddComponent<Camera>();
		}
		CameraCtrl ctrl = go.GetComponent<CameraCtrl>();
		if (ctrl == null)
		{
			ctrl = go.AddComponent<CameraCtrl>();
		}
		ctrl.MainCamera = cam;
		return ctrl;
	}

	void Awake()
	{
		if (MainCamera == null)
		{
			MainCamera = GetComponent<Camera>();
		}
		if (cameraTBOrbit == null)
		{
			cameraTBOrbit = new CameraTBOrbit(this);
		}
	}

	public void SetFollowTarget(Transform target)
	{
		if (cameraTBOrbit == null)
		{
			cameraTBOrbit = new CameraTBOrbit(this);
		}
		cameraTBOrbit.target = target;
		// Init snaps the camera behind the new target using the current orbit goals, with no
		// blend.
		cameraTBOrbit.Init();
	}

	/// <summary>
	/// 切换视角, 在time秒内过渡过去.
	/// </summary>
	public void SetTarget(CameraTBOrbitPos pos, float time)
	{
		currentPos = pos;
		if (cameraTBOrbit == null)
		{
			cameraTBOrbit = new CameraTBOrbit(this);
		}
		switch (pos)
		{
			// Arguments are distance, pitch and height. On foot the camera sits closer and lower
			// than on horseback: 4.5 m against 6.5 m away, and 1.6 m against 2.4 m high.
			// Transition states use the values of the state they lead to.
			case CameraTBOrbitPos.RunWithoutHorse:
			case CameraTBOrbitPos.RunWithHorse2Off:
				cameraTBOrbit.SetOrbit(4.5f, 15f, 1.6f, time);
				cameraTBOrbit.followEnable = true;
				break;
			case CameraTBOrbitPos.RunWithHorse:
			case CameraTBOrbitPos.RunWithoutHorse2On:
				cameraTBOrbit.SetOrbit(6.5f, 15f, 2.4f, time);
				cameraTBOrbit.followEnable = true;
				break;
			case CameraTBOrbitPos.RunWithoutHorse2Die:
			case CameraTBOrbitPos.RunWithHorse2Die:
				// Death views look down steeply, at 45 degrees, on a point 0.5 m above the target.
				cameraTBOrbit.SetOrbit(5f, 45f, 0.5f, time);
				cameraTBOrbit.followEnable = true;
				break;
			case CameraTBOrbitPos.PlayWakeUpAni:
			case CameraTBOrbitPos.PlayWalkToTownAni:
			case CameraTBOrbitPos.PlayWalkOutTownAni:
				cameraTBOrbit.SetOrbit(5f, 10f, 1.5f, time);
				cameraTBOrbit.followEnable = true;
				break;
			case CameraTBOrbitPos.MiniGame_QuickDraw:
			case CameraTBOrbitPos.MiniGame_HorseRide:
				cameraTBOrbit.SetOrbit(6.5f, 15f, 2f, time);
				cameraTBOrbit.followEnable = true;
				break;
			case CameraTBOrbitPos.MiniGame_ShootPractice:
				//射击练习: 摄像机在SpCamPos看向靶场, 摇杆转动瞄准
				cameraTBOrbit.followEnable = false;
				ShootPracticePosCtrl sp = ShootPracticePosCtrl.GetInstance();
				if (sp != null && sp.SpCamPos != null && sp.SpCamLookPoint != null)
				{
					transform.position = sp.SpCamPos.position;
					// Following is off, so LateUpdate does not overwrite this fixed placement, and
					// stick aiming rotates from it. Without the shooting-practice references the
					// camera stays where it was.
					transform.rotation = Quaternion.LookRotation(sp.SpCamLookPoint.position - sp.SpCamPos.position);
				}
				break;
			case CameraTBOrbitPos.MiniGame_Dart:
			case CameraTBOrbitPos.MiniGame_TwentyOne:
			case CameraTBOrbitPos.Null:
				//小游戏自己摆摄像机(SetPosition/SetRotation)
				cameraTBOrbit.followEnable = false;
				break;
		}
	}

	public void SetPosition(Vector3 pos)
	{
		transform.position = pos;
	}

	public void SetRotation(Quaternion rot)
	{
		transform.rotation = rot;
	}

	public void SetCameraFieldOfView(CameraFieldViewState state)
	{
		switch (state)
		{
			// Sprint and the move into sprint both aim at the sprint angle, and every other state
			// aims at the normal angle. LateUpdate does the easing.
			case CameraFieldViewState.Sprint:
			case CameraFieldViewState.NormalToSprint:
				fieldViewState = CameraFieldViewState.Sprint;
				break;
			default:
				fieldViewState = CameraFieldViewState.Normal;
				break;
		}
	}

	//拖动屏幕(UI_ForCameraRotate)转动镜头
	void Update()
	{
		if (cameraTBOrbit != null && UI_ForCameraRotate.DragDelta != Vector2.zero)
		{
			// Vertical drag is applied to pitch with its sign flipped. At DragSpeed 0.2, a
			// 50-pixel drag turns 10 degrees.
			cameraTBOrbit.Rotate(UI_ForCameraRotate.DragDelta.x * DragSpeed, -UI_ForCameraRotate.DragDelta.y * DragSpeed);
		}
	}

	void LateUpdate()
	{
		if (cameraTBOrbit != null)
		{
			// The orbit is placed in LateUpdate, after every Update has moved the target this
			// frame.
			cameraTBOrbit.MyUpdate(Time.deltaTime);
		}

		if (currentPos == CameraTBOrbitPos.MiniGame_ShootPractice && InputPool.IsTouchingRock)
		{
			Vector3 e = transform.eulerAngles;
			// DeltaAngle maps the stored 0–360 pitch to ±180 before clamping it to ±30 degrees.
			// Example: full stick at AimSpeed 30 over a 0.02 s frame turns 0.6 degrees.
			float pitch = Mathf.Clamp(Mathf.DeltaAngle(0f, e.x) - InputPool.RockTouchingPos.y * AimSpeed * Time.deltaTime, -30f, 30f);
			transform.rotation = Quaternion.Euler(pitch, e.y + InputPool.RockTouchingPos.x * AimSpeed * Time.deltaTime, 0f);
		}

		if (MainCamera != null)
		{
			float target = fieldViewState == CameraFieldViewState.Sprint ? SprintFieldOfView : NormalFieldOfView;
			// At 40 degrees per second, going from 60 to 72 takes 0.3 s.
			MainCamera.fieldOfView = Mathf.MoveTowards(MainCamera.fieldOfView, target, FieldOfViewSpeed * Time.deltaTime);
		}
	}
}
