/*
 * Gives LookControllerBase its aim direction each frame. The controlled player's own rig follows
 * the camera's forward direction. Any other rig aims from LookStartBone at the player's upper arm.
 * The three subclasses add nothing to this.
 */
using UnityEngine;

/// <summary>
/// 持枪瞄准的看向控制: 主角看摄像机的方向, AI看向主角.
/// LookStartBone为瞄准的起点骨骼.
/// </summary>
public class GunLookControllerBase : LookControllerBase
{
	public Transform LookStartBone;

	protected override Vector3 GetLookDirWorld()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl == null || gameCtrl.m_pCtrlPlayer == null)
		{
			// Without GameCtrl or a controlled player, the last direction is kept.
			return lookDirWorld;
		}
		Player ctrlPlayer = gameCtrl.m_pCtrlPlayer.ctrlPlayer;
		if (ctrlPlayer == null || ctrlPlayer.gameObject == gameObject)
		{
			if (gameCtrl.cameraCtrl != null)
			{
				lookDirWorld = gameCtrl.cameraCtrl.transform.forward;
			}
		}
		else
		{
			Transform start = LookStartBone != null ? LookStartBone : transform;
			// With no upper arm bone, the target is 1 unit above the player's position.
			Vector3 target = ctrlPlayer.UpperArm != null ? ctrlPlayer.UpperArm.position : ctrlPlayer.GetPosition() + Vector3.up;
			lookDirWorld = target - start.position;
		}
		return lookDirWorld;
	}
}

/// <summary>
/// 右手枪的瞄准.
/// </summary>
public class GunLookControllerR : GunLookControllerBase
{
}

/// <summary>
/// 双枪的瞄准.
/// </summary>
public class GunLookControllerL : GunLookControllerBase
{
}

/// <summary>
/// 长枪的瞄准.
/// </summary>
public class GunLookControllerM : GunLookControllerBase
{
}
