/*
 * Shows the top bar with gold, gems, health and a back button, each part switched on by its own
 * UICommonType. Show stores the click listener for that part, and Hide clears it. Gold and gem
 * labels count up over several frames in Update toward the saved totals, and UpdateMoney starts
 * that count after a purchase or reward. The back part also takes the escape key while shown.
 */
using UnityEngine;

public class UI_Common_BackMoneyBlood : MonoBehaviour {
	
	public delegate void ButtonClickLisener(UICommonButtons button);

	public GameObject GemGoldBloodParent;//配合序列化节省代码量
	public GameObject GemObject;
	public GameObject GoldObject;
	public GameObject BloodObject;
	public GameObject BackObject;
	
	
	public UILabel labelGold;
	public UILabel labelGem;
	public UILabel labelBlood;
	public UISprite spritBlood;
	
	public UIButton buttonGemAdd;
	public UIButton buttonGoldAdd;
	public UIButton buttonBack;
	
	
	/// <summary>
	/// One listener per part, set by Show and cleared by Hide; a null listener makes its buttons do
	/// nothing beyond the sound.
	/// </summary>
	ButtonClickLisener ButtonClickedGemGold;
	ButtonClickLisener ButtonClickedBlood;
	ButtonClickLisener ButtonClickedBack;
	

	void Start () {
		
		UIEventListener.Get(buttonGemAdd.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGoldAdd.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
	}
	
	//增长速度
	bool isIncreasingGold = false;
	bool isIncreasingGem = false;
	
	int curGold;
	int curGem;
	
	/// <summary>
	/// Step per frame for the count-up; UpdateMoney replaces these defaults.
	/// </summary>
	int increasGoldNums = 10;
	int increasGemNums = 1;

	/// <summary>
	/// Each frame adds one step. When the value reaches or passes the saved total, it snaps to that
	/// total and stops counting.
	/// </summary>
	void Update () {
		if(isIncreasingGold){
			curGold += increasGoldNums;
			
			if(curGold >= GameDataSave.Gold){
				//表示金币已经变更完毕
				curGold = GameDataSave.Gold;
				isIncreasingGold = false;
			}
			
			labelGold.text = curGold.ToString();
		}
		
		if(isIncreasingGem){
			
			curGem += increasGemNums;
			
			if(curGem >= GameDataSave.Gem){
				//表示宝石已经变更完毕
				curGem = GameDataSave.Gem;
				isIncreasingGem = false;
			}
			
			labelGem.text = curGem.ToString();
		}
	}
	
	public void Show(UICommonType type, object param)
	{
		gameObject.active = true;
		
		switch(type)
		{
			case UICommonType.Coin_Gem:
				
				// The displayed values start at the saved totals, so the UpdateMoney call below
				// sets the labels without counting up.
				curGold = GameDataSave.Gold;
				curGem = GameDataSave.Gem;
		
				UpdateMoney();
				
				// The parameter has to be a ButtonClickLisener or null; any other type throws
				// InvalidCastException.
				ButtonClickedGemGold = (ButtonClickLisener)param;
	
				GemGoldBloodParent.active = true;
				GemObject.SetActiveRecursively(true);
				GoldObject.SetActiveRecursively(true);
				break;
			case UICommonType.Blood:
				
				UpdateBlood();
				
				ButtonClickedBlood = (ButtonClickLisener)param;

				BloodObject.SetActiveRecursively(true);
				break;
			case UICommonType.Back:
				ButtonClickedBack = (ButtonClickLisener)param;
				
				BackObject.SetActiveRecursively(true);
				// Only the back part registers for escape, and Hide for Back pops it again.
				UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
				break;
		}
	}
	
	public void Hide(UICommonType type)
	{
		switch(type)
		{
			case UICommonType.Coin_Gem:
				ButtonClickedGemGold = null;
				GemObject.SetActiveRecursively(false);
				GoldObject.SetActiveRecursively(false);

				break;
			case UICommonType.Blood:
				ButtonClickedBlood = null;
				BloodObject.SetActiveRecursively(false);
				break;
			case UICommonType.Back:
				ButtonClickedBack = null;
				BackObject.SetActiveRecursively(false);
				
				UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
				break;
		}
	}
	
	public void KeyEscapeClicked(){
		
		if(!GameDataSave.HasPlayedTutorial){
			// Escape is ignored until the tutorial has been played.
			return;//如果正在教学，则返回键无效
		}
		
		// If the small full-screen view is showing, escape closes it first; only otherwise does it
		// act as the back button.
		if(AndroidUnityInteract.isFullScreenSmallShowing()){
			AndroidUnityInteract.hideFullScreenSmall();
		}
		else if(buttonBack.gameObject.active){
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonGemAdd.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			if(ButtonClickedGemGold != null){
				ButtonClickedGemGold(UICommonButtons.GemAdd);
			}
		}
		else if(button == buttonGoldAdd.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			if(ButtonClickedGemGold != null){
				ButtonClickedGemGold(UICommonButtons.GoldAdd);
			}
		}
		else if(button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			
			if(ButtonClickedBack != null){
				ButtonClickedBack(UICommonButtons.Back);
			}
		}
	}
	
	//==========外部接口==========
	public void EnableButtons()
	{
		buttonGemAdd.isEnabled = true;
		buttonGoldAdd.isEnabled = true;
		buttonBack.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonGemAdd.isEnabled = false;
		buttonGoldAdd.isEnabled = false;
		buttonBack.isEnabled = false;
	}
	
	/// <summary>
	/// Starts a count-up when the saved total is above the displayed one; otherwise the label is
	/// set straight to the total.
	/// </summary>
	public void UpdateMoney()
	{
		if(curGold < GameDataSave.Gold){
			isIncreasingGold = true;
			// The step spreads the gap over about 60 frames. From 100 to 700 the step is 10; a gap
			// of 30 gives 0, raised to 1, so it takes 30 frames.
			increasGoldNums = Mathf.Max(1, (GameDataSave.Gold - curGold) / 60);
		}
		else{
			// When the total dropped, the label is set directly but curGold keeps its old value.
			labelGold.text = GameDataSave.Gold.ToString();
		}
		
		if(curGem < GameDataSave.Gem){
			isIncreasingGem = true;
			increasGemNums = Mathf.Max(1, (GameDataSave.Gem - curGem) / 60);
		}
		else{
			labelGem.text = GameDataSave.Gem.ToString();
		}
	}
	
	public void UpdateBlood()
	{
		MyPlayerRealtimeData temp = MyPlayerLoader.GetMyPlayerRealtimeData();
		labelBlood.text = temp.current_blood.ToString() + "/"
						+ temp.max_blood.ToString();
		
		// The fill is the health fraction, for example 50 of 200 gives 0.25.
		spritBlood.fillAmount = (float)temp.current_blood / (float)temp.max_blood;
	}
}
