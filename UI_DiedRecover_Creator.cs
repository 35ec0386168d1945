/*
 * Runs the death window, which shows what a revival costs. It then charges either one of the day's
 * free revivals or gems, refills blood and tells the player controller the recovery succeeded.
 * Giving up instead refills blood and sends the failure message. The free-revival counter is
 * stored in GameDataSave and is reset the first time any static method here sees a new day, so
 * GetFreeRevivalLeft, GetReviveCostWords and PayRevive read a count that belongs to today.
 */
using UnityEngine;

//死亡复活窗口：每天有免费复活次数，用完后花宝石复活；放弃则回城
public class UI_DiedRecover_Creator : MonoBehaviour, UIBase
{
	//每天免费复活次数
	public const int FreeRevivalTimesPerDay = 1;
	//免费次数用完后复活要花的宝石
	public const int RevivalGemPrice = 5;

	public UILabel labelDescribe;
	public UIButton buttonRevive;
	public UIButton buttonGiveUp;

	void Awake()
	{
		labelDescribe = UIBuild.Label(transform, "DiedRecover_Describe", "");
		buttonRevive = UIBuild.Button(transform, "DiedRecover_Revive", ButtonOnClicked);
		buttonGiveUp = UIBuild.Button(transform, "DiedRecover_GiveUp", ButtonOnClicked);
		// Starts hidden; UI_Manage shows it through UMM_DiedRecover_Show.
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		gameObject.SetActiveRecursively(true);
		// The cost text is rebuilt on every show, because a day change or an earlier revival
		// changes it.
		labelDescribe.text = GetReviveCostWords();
		EnableButtons();
	}

	public void Hide(object param)
	{
		gameObject.SetActiveRecursively(false);
	}

	//新的一天，免费复活次数清零
	static void CheckNewDay()
	{
		int today = DailyMissionLoader.GetToday();
		// The reset is lazy: it happens on the first query after the day value changes. Both the
		// field and the saved copy are updated, so a restart keeps the same count.
		if(GameDataSave.FreeRevivalDayTime != today){
			GameDataSave.FreeRevivalDayTime = today;
			GameDataSave.FreeRevivalTimesToday = 0;
			GameDataSave.SaveFreeRevivalDayTime(today);
			GameDataSave.SaveFreeRevivalTimesToday(0);
		}
	}

	public static int GetFreeRevivalLeft()
	{
		CheckNewDay();
		// Max stops the result going negative if the stored count is ever above the daily
		// allowance. With 1 free per day, one free revival sets the count to 1, and 1 - 1 = 0 are
		// left.
		return Mathf.Max(0, FreeRevivalTimesPerDay - GameDataSave.FreeRevivalTimesToday);
	}

	public static string GetReviveCostWords()
	{
		int left = GetFreeRevivalLeft();
		if(left > 0){
			return "Revive for free (" + left.ToString() + " left today)";
		}
		return "Revive for " + RevivalGemPrice.ToString() + " gems";
	}

	//付复活的代价：先用免费次数，再用宝石
	public static bool PayRevive()
	{
		// Free revivals are used first; gems are checked only when none are left.
		if(GetFreeRevivalLeft() > 0){
			GameDataSave.FreeRevivalTimesToday++;
			GameDataSave.SaveFreeRevivalTimesToday(GameDataSave.FreeRevivalTimesToday);
			return true;
		}
		// When gems are short, nothing is charged and false keeps the window open.
		if(GameDataSave.Gem < RevivalGemPrice){
			UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("Not enough gems!");
			return false;
		}
		GameDataSave.AddGem(-RevivalGemPrice);
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		return true;
	}

	//复活：血加满，玩家站起来
	public static void Revive()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		data.current_blood = data.max_blood;
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_RecoverSuccess);
	}

	//放弃复活：回城（很差的手机回酒馆，在酒馆醒来）
	public static void GiveUpRevive()
	{
		if(GameSystemSetting.IsVeryBadPhone()){
			// On a very bad phone a saved flag is set before the failure message; blood is
			// refilled either way.
			GameDataSave.ShouldRevival = true;
			GameDataSave.SaveShouldRevival(true);
		}
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		data.current_blood = data.max_blood;
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_RecoverFailed);
	}

	public void EnableButtons()
	{
		buttonRevive.isEnabled = true;
		buttonGiveUp.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonRevive.isEnabled = false;
		buttonGiveUp.isEnabled = false;
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonRevive.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// Hide and Revive run only after payment succeeds.
			if(PayRevive()){
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Hide, null);
				Revive();
			}
		}
		else if(button == buttonGiveUp.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Hide, null);
			GiveUpRevive();
		}
	}
}
