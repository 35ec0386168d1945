using UnityEngine;

public partial class MyCtrlPlayer
{
	// how far the practice shot reaches
	public static float ShootPracticeRange = 200f;

	// the part of a target along the aim (the centre of the camera's view), past the player himself; null when none
	public static ShootTargetCollider GetAimedShootTarget()
	{
		Camera cam = GameCtrl.GetInstance().cameraCtrl.MainCamera;
		if (cam == null)
		{
			return null;
		}
		Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit, ShootPracticeRange, ~((1 << GameCtrl.PlayerLayer) | (1 << GameCtrl.MyHorseLayer))))
		{
			return null;
		}
		return hit.collider.GetComponent<ShootTargetCollider>();
	}

	// the practice shot: along the aim it hits the raised target or nothing;
	// a hit of the current target marks it (and the part: head or body) and tells the game
	public void GunShootPracticeTarget()
	{
		MissionCtrl.SpecialShot();
		if (ShootPracticeCtrl.currentShootTarget == null || ShootPracticeCtrl.currentTargetHitSuccess)
		{
			return;
		}
		ShootTargetCollider targetCollider = GetAimedShootTarget();
		if (targetCollider == null || targetCollider.shootTarget != ShootPracticeCtrl.currentShootTarget)
		{
			return;
		}
		ShootPracticeCtrl.currentTargetHitSuccess = true;
		MissionCtrl.SpecialHit(null, false, false, false, false);
		ShootPracticeCtrl.shootTargetCollider = targetCollider;
		MessageDispatcher.Instance.DispatchMsg(ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameShootPracticeHitSuccess);
	}
}
