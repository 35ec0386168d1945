/*
 * HUD buttons for the small and big healing potions: UpdateState writes the counts from saved
 * data. UseBlood spends one potion to heal the player, marks the mission as having used one,
 * saves, and refreshes the blood display and potion hints.
 */
using UnityEngine;

//游戏界面中的加血：显示大小血瓶的数量，点击使用血瓶（看视频得到血瓶后刷新）
public class UI_PlayingUI_BloodAdd : MonoInstance<UI_PlayingUI_BloodAdd>
{
	public UIButton buttonBlood;
	public UIButton buttonBloodBig;
	public UILabel labelBloodNum;
	public UILabel labelBloodBigNum;

	protected override void Awake()
	{
		base.Awake();

		buttonBlood = UIBuild.Button(transform, "HUD_BloodAdd_Small", ButtonOnClicked);
		buttonBloodBig = UIBuild.Button(transform, "HUD_BloodAdd_Big", ButtonOnClicked);
		labelBloodNum = UIBuild.Label(buttonBlood.transform, "HUD_BloodAdd_SmallNum", "");
		labelBloodBigNum = UIBuild.Label(buttonBloodBig.transform, "HUD_BloodAdd_BigNum", "");
	}

	void OnEnable()
	{
		UpdateState();
	}

	public void UpdateState()
	{
		// Returns while the labels are not yet built.
		if(labelBloodNum == null){
			return;
		}
		labelBloodNum.text = "x" + GameDataSave.MinBloodCurNum.ToString();
		labelBloodBigNum.text = "x" + GameDataSave.MaxBloodCurNum.ToString();
	}

	//得到了一个小血瓶
	public void AddBlood()
	{
		// Does not change the potion count; it only refreshes the labels and hints.
		UpdateState();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
	}

	//得到了一个大血瓶
	public void AddBloodBig()
	{
		UpdateState();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
	}

	//使用血瓶
	public void UseBlood(bool isMax)
	{
		// Nothing happens without a potion of that size, when the player is dead (blood 0 or
		// less), or when blood is already full, so no potion is spent.
		if((isMax && GameDataSave.MaxBloodCurNum <= 0) || (!isMax && GameDataSave.MinBloodCurNum <= 0)){
			return;
		}
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		if(data.current_blood <= 0 || data.current_blood >= data.max_blood){
			return;
		}
		BloodOriData bloodOriData = BloodLoader.GetBloodOriData(isMax);
		// Healing is capped at max blood: max 100, current 70 and recover 50 give 100.
		data.current_blood = Mathf.Min(data.max_blood, data.current_blood + bloodOriData.recover_blood);
		if(isMax){
			GameDataSave.MaxBloodCurNum--;
		}
		else{
			GameDataSave.MinBloodCurNum--;
		}
		// Without a MissionCtrl the potion is still used, but no mission flag or save is written.
		if(MissionCtrl.GetInstance() != null){
			MissionCtrl.GetInstance().m_dMissionSpecialData.SetUsedBlood(true);
			MissionCtrl.GetInstance().SaveGameData();
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		UpdateState();
	}

	void ButtonOnClicked(GameObject button)
	{
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
		if(button == buttonBlood.gameObject){
			UseBlood(false);
		}
		else if(button == buttonBloodBig.gameObject){
			UseBlood(true);
		}
	}
}
