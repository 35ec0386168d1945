/*
 * Holds the spots and the target group for shooting practice and switches between the practice
 * targets and the village's own target object.
 */
using UnityEngine;

public class ShootPracticePosCtrl : MonoInstance<ShootPracticePosCtrl>
{
	public Transform MissionReceivePos;
	public Transform ShootPracticePos;
	public Transform SpCamPos;
	public Transform SpCamLookPoint;
	
	public GameObject ShootTargets;
	
	public static ShootPracticePosCtrl GetInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// 得到任务接取者的位置
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	public bool GetSpMissionPos(ref Vector3 pos)
	{
		// pos is written only when the field is assigned; a false result leaves the caller's value
		// as it was.
		if(MissionReceivePos != null)
		{
			pos = MissionReceivePos.position;
			return true;
		}
		return false;
	}
	
	public Transform GetSpMissionPos()
	{
		return MissionReceivePos;
	}
	
	/// <summary>
	/// 得到射击练习的位置
	/// </summary>
	/// <returns></returns>
	public Transform GetSpTransform()
	{
		return ShootPracticePos;
	}
	
	public void InitShootPos()
	{
		// InitShootPos and FinishShootPractice undo each other: one shows the practice targets and
		// hides the village target, the other reverses it.
		ShootTargets.SetActiveRecursively(true);
		NoviceVillageSceneReference.GetInstance().objectShootTarget.SetActiveRecursively(false);
	}
	
	public void FinishShootPractice()
	{
		ShootTargets.SetActiveRecursively(false);
		NoviceVillageSceneReference.GetInstance().objectShootTarget.SetActiveRecursively(true);
	}
}
