/*
 * Keeps the camera on an orbit around a target, tweening distance, pitch and height toward the
 * values from SetOrbit over a blend time. MyUpdate advances the tween, turns yaw toward the
 * target's facing when EnableFollowPlayerLook is set, and then places the camera unless following
 * is off. Rotate changes both the current pitch and the tween goal, so a drag still holds while a
 * blend is running.
 */
using UnityEngine;

/// <summary>
/// 绕目标转的跟随摄像机: 在目标身后distance远, 高pitch度, 看着目标上方height处.
/// yaw由玩家拖动屏幕(Rotate)改变; EnableFollowPlayerLook时慢慢转到目标的朝向后面.
/// </summary>
public class CameraTBOrbit
{
	public Transform target;
	public bool EnableFollowPlayerLook = false;
	public bool followEnable = true;

	public float yaw = 0f;
	public float pitch = 15f;
	public float distance = 4.5f;
	public float height = 1.6f;
	//跟随转向速度(度/秒)
	public float followLookSpeed = 90f;

	private CameraCtrl cameraCtrl;
	private float fromDistance, fromPitch, fromHeight;
	private float toDistance = 4.5f, toPitch = 15f, toHeight = 1.6f;
	//视角本来的俯仰(SetOrbit给的), 玩家拖动屏幕后toPitch离开它
	private float viewPitch = 15f;
	private float blendTime = 0f;
	private float blendTimer = 0f;

	public CameraTBOrbit(CameraCtrl ctrl)
	{
		cameraCtrl = ctrl;
	}

	/// <summary>
	/// 摄像机回到目标身后.
	/// </summary>
	public void Init()
	{
		if (target != null)
		{
			yaw = target.eulerAngles.y;
		}
		distance = toDistance;
		pitch = toPitch;
		height = toHeight;
		blendTimer = blendTime;
		UpdateTransform();
	}

	public void SetOrbit(float _distance, float _pitch, float _height, float time)
	{
		fromDistance = distance;
		fromPitch = pitch;
		fromHeight = height;
		toDistance = _distance;
		// viewPitch keeps the state's own pitch, so TurnedUp can measure how far a drag has moved
		// away from it.
		toPitch = viewPitch = _pitch;
		toHeight = _height;
		blendTime = Mathf.Max(0f, time);
		blendTimer = 0f;
		// With zero time the values apply at once, and MyUpdate then skips blending because
		// blendTimer is not below blendTime.
		if (blendTime <= 0f)
		{
			distance = toDistance;
			pitch = toPitch;
			height = toHeight;
		}
	}

	/// <summary>
	/// 拖动屏幕转动摄像机.
	/// </summary>
	public void Rotate(float deltaYaw, float deltaPitch)
	{
		yaw += deltaYaw;
		// Both the goal and the current pitch move, and each stays within -10 to 60 degrees.
		toPitch = Mathf.Clamp(toPitch + deltaPitch, -10f, 60f);
		pitch = Mathf.Clamp(pitch + deltaPitch, -10f, 60f);
	}

	/// <summary>
	/// 玩家把摄像机往上转了多少度(往下转为负).
	/// </summary>
	public float TurnedUp()
	{
		// Example: a state pitch of 15 dragged to 25 returns -10.
		return viewPitch - toPitch;
	}

	public void MyUpdate(float deltaTime)
	{
		if (blendTimer < blendTime)
		{
			blendTimer += deltaTime;
			// Example: 0.25 s into a 0.5 s blend, t is 0.5, halfway between the from and to
			// values.
			float t = Mathf.Clamp01(blendTimer / blendTime);
			distance = Mathf.Lerp(fromDistance, toDistance, t);
			pitch = Mathf.Lerp(fromPitch, toPitch, t);
			height = Mathf.Lerp(fromHeight, toHeight, t);
		}

		if (target != null && EnableFollowPlayerLook)
		{
			yaw = Mathf.MoveTowardsAngle(yaw, target.eulerAngles.y, followLookSpeed * deltaTime);
		}

		if (followEnable)
		{
			UpdateTransform();
		}
	}

	private void UpdateTransform()
	{
		if (target == null || cameraCtrl == null)
		{
			return;
		}
		Quaternion rot = Quaternion.Euler(pitch, yaw, 0f);
		Vector3 lookAt = target.position + Vector3.up * height;
		// Example: pitch 15 and distance 4.5 put the camera about 1.16 m above and 4.35 m behind
		// the look point.
		cameraCtrl.transform.position = lookAt - rot * Vector3.forward * distance;
		cameraCtrl.transform.rotation = rot;
	}
}
