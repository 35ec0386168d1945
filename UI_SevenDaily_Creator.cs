/*
 * Runs a seven-day login bonus panel driven by two saved values. The first is the day of the last
 * claim, which blocks a second claim on the same day. The second is the number of days claimed,
 * which, taken modulo the bonus list length, picks today's reward. Show opens the panel only when
 * a claim is possible. The Claim button calls the static Claim, which grants the goods and saves
 * both values, and then the panel redraws.
 */
using UnityEngine;
using System.Collections.Generic;

//七日签到：每天领取一次，第N天领第N天的奖励，7天领完后重新开始
public class UI_SevenDaily_Creator : MonoBehaviour, UIBase
{
	public UILabel labelDescribe;
	public UIButton buttonClaim;
	public UIButton buttonClose;
	List<UILabel> dayLabels = new List<UILabel>();

	void Awake()
	{
		labelDescribe = UIBuild.Label(transform, "SevenDaily_Describe", "");
		for(int i = 0; i < 7; i++){
			dayLabels.Add(UIBuild.Label(transform, "SevenDaily_Day" + (i + 1).ToString(), ""));
		}
		buttonClaim = UIBuild.Button(transform, "SevenDaily_Claim", ButtonOnClicked);
		buttonClose = UIBuild.Button(transform, "SevenDaily_Close", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	//今天还没领
	public static bool CanClaimToday()
	{
		return GameDataSave.DailuBonusRewardDay != DailyMissionLoader.GetToday()
			&& DailyBonusLoader.GetDailyBonusKindIDs().Count > 0;
	}

	//今天领第几天（从0开始）
	static int GetClaimIndex()
	{
		int count = DailyBonusLoader.GetDailyBonusKindIDs().Count;
		if(count <= 0){
			return 0;
		}
		// Example: with 7 bonuses and 7 days claimed, 7 % 7 = 0, so the cycle restarts at day 1.
		// An empty list returns 0 before the modulo is reached.
		return GameDataSave.DailuBonusHasRewardDays % count;
	}

	public void Show(object param)
	{
		// When today is already claimed, nothing opens and no escape listener is pushed.
		if(!CanClaimToday()){
			return;
		}
		gameObject.SetActiveRecursively(true);
		UpdateState();
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		gameObject.SetActiveRecursively(false);
	}

	void UpdateState()
	{
		List<int> ids = DailyBonusLoader.GetDailyBonusKindIDs();
		int claimIndex = GetClaimIndex();
		// Labels past the end of the bonus list are blanked, so a shorter list still fits the
		// seven labels.
		for(int i = 0; i < dayLabels.Count; i++){
			if(i >= ids.Count){
				dayLabels[i].text = "";
				continue;
			}
			DailyBonusOriData data = DailyBonusLoader.GetDailyBonusOriData(ids[i]);
			// Days before the claim index read as claimed, and the claim index is marked as today
			// only while it is unclaimed. After a claim the index moves up by one, so today's
			// entry falls below it and reads as claimed.
			string state = (i < claimIndex) ? " (claimed)" : ((i == claimIndex && CanClaimToday()) ? " (today)" : "");
			dayLabels[i].text = "Day " + (i + 1).ToString() + ": " + GoodsLoader.GetGoodsOriData(data.reward_ID).name + " x" + data.reward_num.ToString() + state;
		}
		buttonClaim.gameObject.SetActiveRecursively(CanClaimToday());
		labelDescribe.text = CanClaimToday() ? "Claim today's bonus!" : "Come back tomorrow!";
	}

	//领取今天的奖励
	public static bool Claim()
	{
		if(!CanClaimToday()){
			return false;
		}
		List<int> ids = DailyBonusLoader.GetDailyBonusKindIDs();
		int claimIndex = GetClaimIndex();
		DailyBonusOriData data = DailyBonusLoader.GetDailyBonusOriData(ids[claimIndex]);
		GoodsOriData goods = GoodsLoader.GetGoodsOriData(data.reward_ID);
		MissionCtrl.AddPlayerGoods(goods.dropGoodsType, data.reward_num);

		GameDataSave.DailuBonusRewardDay = DailyMissionLoader.GetToday();
		// This stores the next index instead of incrementing the old count, so the saved count
		// stays between 1 and the list length.
		GameDataSave.DailuBonusHasRewardDays = claimIndex + 1;
		// Both values are written to storage so the claim survives a restart.
		GameDataSave.SaveDailuBonusRewardDay(GameDataSave.DailuBonusRewardDay);
		GameDataSave.SaveDailuBonusHasRewardDays(GameDataSave.DailuBonusHasRewardDays);

		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		return true;
	}

	public void EnableButtons()
	{
		buttonClaim.isEnabled = true;
		buttonClose.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonClaim.isEnabled = false;
		buttonClose.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		// Escape goes through the same path as the Close button.
		ButtonOnClicked(buttonClose.gameObject);
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonClaim.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Claim();
			UpdateState();
		}
		else if(button == buttonClose.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SevenDaily_Hide, null);
		}
	}
}
