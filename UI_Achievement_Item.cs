/*
 * Shows one row of the achievement list and lets the player claim its reward. Show stores the
 * owning panel and the achievement type, then UpdateState reads the state and numbers from
 * AchievementLoader and turns on only the widgets for that state. A click on the claim button runs
 * ClaimReward, which adds the currency, marks the achievement as rewarded and calls UpdateState
 * again so the row switches to its next state.
 */
using UnityEngine;

public class UI_Achievement_Item : MonoBehaviour {

	UI_Achievement uiAchievement;
	
	public UIButton buttonClaim;
	public UISprite spriteAchIcon;
	public UILabel lAchievementName;
	public UILabel lAchievementDescribe;
	
	public GameObject objectReward;
	public UISprite spriteReward;
	public UILabel lReward;
	
	public GameObject objectComplete;
	
	public GameObject objectProgress;
	public UISprite spriteProgress;
	public UILabel labelProgress;
	

	int achievementID;
	int achievementType;
	AchievementState achievementState;
	int rewardGold;
	int rewardGem;
	
	void Start () {
		UIEventListener.Get(buttonClaim.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(UI_Achievement _uiAchievement, int _achievementType){
		uiAchievement = _uiAchievement;
		achievementType = _achievementType;
		
		gameObject.SetActiveRecursively(true);
		
		UpdateState();
	}
	
	public void UpdateState()
	{
		// GetAchievementState has to run first, because the ID, reward and progress values below
		// are read from AchievementLoader static fields right after it. Reading them before this
		// call would give another achievement's values.
		AchievementState state = AchievementLoader.GetAchievementState(achievementType);
		
		achievementID = AchievementLoader.ID;
		rewardGold = AchievementLoader.rewardGold;
		rewardGem = AchievementLoader.rewardGem;
		
		int curNum = AchievementLoader.curNum;
		int desNum = AchievementLoader.desNum;

		lAchievementName.text = AchievementLoader.GetAchievementTitle(achievementType);
		lAchievementDescribe.text = AchievementLoader.GetAchievementDescribe(achievementType);
		
		spriteAchIcon.spriteName = MyString.AchievementIcon[achievementType];
		
		// Every group is hidden first, so each state turns on only its own widgets. A state with
		// no case below leaves the row with only its name, description and icon.
		buttonClaim.gameObject.SetActiveRecursively(false);
		objectReward.SetActiveRecursively(false);
		objectProgress.SetActiveRecursively(false);
		objectComplete.SetActiveRecursively(false);
		
		switch(state)
		{
			case AchievementState.CanReward:
				buttonClaim.gameObject.SetActiveRecursively(true);
				objectReward.SetActiveRecursively(true);
				// Gold wins when it is positive; otherwise the gem icon and amount are shown,
				// which is "0" when both rewards are zero.
				if(rewardGold > 0){
					spriteReward.spriteName = MyString.CommonGoldName;
					lReward.text = rewardGold.ToString();
				}
				else{
					spriteReward.spriteName = MyString.CommonGemName;
					lReward.text = rewardGem.ToString();
				}
				break;
			case AchievementState.Complete:
				objectComplete.SetActiveRecursively(true);
				break;	
			case AchievementState.NotFinish:
				objectReward.SetActiveRecursively(true);
				objectProgress.SetActiveRecursively(true);
				
				labelProgress.text = curNum.ToString() + "/" + desNum.ToString();
				// The bar fill is the fraction done, for example 3 of 10 gives 0.3.
				spriteProgress.fillAmount = (float)curNum / (float)desNum;
				
				if(rewardGold > 0){
					spriteReward.spriteName = MyString.CommonGoldName;
					lReward.text = rewardGold.ToString();
				}
				else{
					spriteReward.spriteName = MyString.CommonGemName;
					lReward.text = rewardGem.ToString();
				}
				break;	
		}
	}
	
	void ClaimReward()
	{
		// Gems and gold are checked separately, so both are granted when both are positive, even
		// though the row only displays the gold amount in that case.
		if(rewardGem > 0){
			GameDataSave.AddGem(rewardGem);
			AudioController.GetInstance().PlaySound(AudioName.get_diamonds);	
		}
		if(rewardGold > 0){
			GameDataSave.AddGold(rewardGold);	
			AudioController.GetInstance().PlaySound(AudioName.get_golds);	
		}
		
		// This refreshes the shared money bar so the new totals count up there.
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		
		// The achievement is marked before UpdateState runs, so the refresh reads the new state
		// and hides the claim button.
		AchievementLoader.SetReward(achievementType);
		
		UpdateState();
		
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.achieve_claim, achievementID);
	}
	
	public void EnableButtons()
	{
		buttonClaim.isEnabled = true;
	}
	public void DisableButtons()
	{
		buttonClaim.isEnabled = false;
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonClaim.gameObject){
			ClaimReward();
		}
	}
}
