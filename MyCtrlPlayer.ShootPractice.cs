/*
 * Hit test for shooting practice. A ray from the centre of the main camera's view, up to
 * ShootPracticeRange, picks the ShootTargetCollider it meets. A shot counts only once, and only if
 * that collider belongs to ShootPracticeCtrl's current target.
 */
using UnityEngine;

public partial class MyCtrlPlayer
{
	//练习射击的射程
	public static float ShootPracticeRange = 200f;

	//瞄准方向上(镜头视野中心)玩家自己之外的靶子部位; 没有时为null
	public static ShootTargetCollider GetAimedShootTarget()
	{
		Camera cam = GameCtrl.GetInstance().cameraCtrl.MainCamera;
		if (cam == null)
		{
			return null;
		}
		Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		RaycastHit hit;
		// The mask leaves out the player and own-horse layers, so the ray passes through the
		// player's own body instead of stopping on it.
		if (!Physics.Raycast(ray, out hit, ShootPracticeRange, ~((1 << GameCtrl.PlayerLayer) | (1 << GameCtrl.MyHorseLayer))))
		{
			return null;
		}
		return hit.collider.GetComponent<ShootTargetCollider>();
	}

	//练习射击: 沿瞄准方向打中升起的靶子或什么也打不中;
	//打中当前靶子时标记它(和部位: 头或身体)并通知游戏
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
