/*
 * Turns touches in the lower-left screen area, or host calls to SetInput, into a normalized
 * joystick offset. Both paths go through Move and EndTouch, which are the only writers of the
 * rocker fields in InputPool and the only callers of the start, holding and end callbacks. While
 * the host is pushing, hostInput makes Update skip reading touches. Only one finger is tracked at
 * a time, by its fingerId.
 */
using UnityEngine;

/// <summary>
/// 屏幕上的固定摇杆: 手指(或宿主的SetInput)推动摇杆时写入InputPool(IsTouchingRock, RockTouchingPos: 偏离中心的方向, 长度0~1),
/// 并调用UI_Common_Joystick设来的开始/按住/结束回调.
/// </summary>
public class MyJoystick : MonoBehaviour
{
	public delegate void JoystickEventHandler(Vector2 position);

	public JoystickEventHandler On_JoystickMoveStart;
	public JoystickEventHandler On_JoystickHolding;
	public JoystickEventHandler On_JoystickMoveEnd;

	//摇杆中心(屏幕像素)和半径; 半径为0时用屏幕高度的1/6
	public Vector2 center = new Vector2(-1f, -1f);
	public float radius = 0f;
	//摇杆区域: 屏幕左边这一部分
	public float areaWidthRatio = 0.4f;

	private bool isEnable = true;
	private bool isTouching = false;
	private int touchFingerId = -1;
	private bool hostInput = false;

	public void EnableJoystick()
	{
		isEnable = true;
	}

	public void DisableJoystick()
	{
		isEnable = false;
		// Releasing here means InputPool is not left reporting a held joystick after it is
		// disabled.
		if (isTouching)
		{
			EndTouch();
		}
	}

	/// <summary>
	/// 宿主直接推动摇杆: dir为偏离中心的方向(长度0~1), 零向量为松开.
	/// </summary>
	public void SetInput(Vector2 dir)
	{
		//隐藏的摇杆推不动
		if (!isEnable || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (dir.sqrMagnitude < 0.0001f)
		{
			hostInput = false;
			if (isTouching)
			{
				EndTouch();
			}
			return;
		}
		// Stays true until a near-zero vector arrives, and keeps touches from overwriting host
		// input.
		hostInput = true;
		Move(Vector2.ClampMagnitude(dir, 1f));
	}

	//摇杆被隐藏时松开
	void OnDisable()
	{
		hostInput = false;
		if (isTouching)
		{
			EndTouch();
		}
	}

	void Update()
	{
		if (!isEnable || hostInput)
		{
			return;
		}

		float r = radius > 0 ? radius : Screen.height / 6f;
		// A negative center.x picks a default center 1.5 radii from the bottom-left corner.
		// Example: on a 1080-high screen, r = 180 and c = (270, 270).
		Vector2 c = center.x >= 0 ? center : new Vector2(r * 1.5f, r * 1.5f);

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			switch (touch.phase)
			{
				case TouchPhase.Began:
					// A new finger takes the joystick only if no finger is active and it lands in
					// the left areaWidthRatio of the width and the bottom 60% of the height.
					// Example: on a 1920-wide screen, x must be less than 768.
					if (!isTouching && touch.position.x < Screen.width * areaWidthRatio && touch.position.y < Screen.height * 0.6f)
					{
						touchFingerId = touch.fingerId;
						// The offset is divided by the radius and clamped to length 1. Example:
						// with r = 180, a touch 90 px right of center gives (0.5, 0) and one 360
						// px right gives (1, 0).
						Move(Vector2.ClampMagnitude((touch.position - c) / r, 1f));
					}
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					if (isTouching && touch.fingerId == touchFingerId)
					{
						Move(Vector2.ClampMagnitude((touch.position - c) / r, 1f));
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if (isTouching && touch.fingerId == touchFingerId)
					{
						EndTouch();
					}
					break;
			}
		}
	}

	private void Move(Vector2 pos)
	{
		// The old value is kept first, so readers can compare consecutive positions.
		InputPool.RockPreTouchingPos = InputPool.RockTouchingPos;
		InputPool.RockTouchingPos = pos;
		// The first Move after a release raises Begin and fires the start callback. Later moves
		// report Touching and fire the holding callback.
		if (!isTouching)
		{
			isTouching = true;
			InputPool.IsTouchRockBegin = true;
			InputPool.IsTouchingRock = true;
			InputPool.isTouchRockEnd = false;
			InputPool.rockerState = RockerState.Begin;
			if (On_JoystickMoveStart != null)
			{
				On_JoystickMoveStart(pos);
			}
		}
		else
		{
			InputPool.IsTouchRockBegin = false;
			InputPool.IsTouchingRock = true;
			InputPool.rockerState = RockerState.Touching;
			if (On_JoystickHolding != null)
			{
				On_JoystickHolding(pos);
			}
		}
	}

	private void EndTouch()
	{
		isTouching = false;
		touchFingerId = -1;
		InputPool.IsTouchRockBegin = false;
		InputPool.IsTouchingRock = false;
		InputPool.isTouchRockEnd = true;
		InputPool.rockerState = RockerState.End;
		// The last offset is kept as the previous position while the current one drops to zero.
		InputPool.RockPreTouchingPos = InputPool.RockTouchingPos;
		InputPool.RockTouchingPos = Vector2.zero;
		if (On_JoystickMoveEnd != null)
		{
			On_JoystickMoveEnd(Vector2.zero);
		}
	}
}
