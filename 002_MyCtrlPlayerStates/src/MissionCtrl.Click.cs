using UnityEngine;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
	/// <summary>
	/// 靠近任务动物或NPC时点击跟随按钮（摸马、上马、救人）
	/// </summary>
	public static void ClickAnimalButton()
	{
		if (GameCtrl.GetInstance() == null || GameCtrl.GetInstance().m_MissionEntity == null)
			return;
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_ClickAnimalButton);
	}
}
