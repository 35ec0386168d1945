/*
 * Builds and runs the character gallery, a scrolling list of unlocked NPCs with a 3D model and
 * text for the centered one. Show activates the panel, registers the escape handler, prepares the
 * model view and plays the open animation; CreateItems then builds the unlock list from the main
 * and branch mission progress. It resizes the pooled item list to match that unlock list and
 * re-centers one frame later. While the panel is open, Update checks on a timer which item the
 * centering script has centered and loads that NPC's model and texts. Hide reverses the input
 * setup, and AnimationOutFinished, the close-animation callback, releases the model texture and
 * deactivates the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Character : MonoInstance<UI_Character>, UIBase {
	
	//==========反射==========
	public UI_AnimationCtrl uiAnimationCtrl;
	
	//==========界面主体==========
	public UIScrollView uiScrollView;
	public UIGrid uiGrid;
	public GameObject ItemPrefab;
	
	[HideInInspector]
	public List<UI_Character_AnimalItem> animalItems = new List<UI_Character_AnimalItem>();
	
	//返回按钮
	public UIButton buttonBack;
	
	//====模型脚本====
	public UI_Shop_ModelUI uiModelUI;
	
	//====NPC信息====
	public UILabel labelName;
	public UILabel labelDescribe;
	public UILabel labelWords;
	
	//NPC头像显示的判定脚本
	public UICenterOnChild uicenterOnchild;
	
	//==========其他参数==========
	
	//保存调用该界面时的交互界面是哪个
	UIWindows whichCallMe;
	
	//====重大动画Npc相关====
	FlexibleRealTimeRegulator m_TimeRegulator = new FlexibleRealTimeRegulator();
	
	AnimalType[] animalTypes = new AnimalType[]
	{
		AnimalType.Sheriff,//副本5——Mission10
		AnimalType.Shopowner,//对话商人
		AnimalType.Pro02,//营救内德
		AnimalType.Groom,//偷商店
		AnimalType.Cowboy7,//主线2——第一个枪手pro1
		AnimalType.Blacksmith,//副本1
		AnimalType.Liar,//副本3——Mission9
		AnimalType.Villager01,//副本2——Mission7
		AnimalType.Cowboy5,//副本6
		AnimalType.Cowboy2,//副本6
		AnimalType.Cowboy3//副本7
	};
	
	/// <summary>
	/// Rebuilt on every CreateItems: main-mission NPCs come first, then branch NPCs that are not
	/// already listed.
	/// </summary>
	List<AnimalType> unlockType = new List<AnimalType>();

	/// <summary>
	/// The scale is forced to one only on the first Show.
	/// </summary>
	bool hasSetScale;
	
	void Start () 
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		
		// Update polls the centered item once per regulator period instead of every frame.
		m_TimeRegulator.ResetPeriodTime(1);
	}
	
	void Update()
	{
		// Re-arm the timer, then find the item the centering script currently holds and load that
		// NPC; if none matches, nothing changes.
		if(m_TimeRegulator.IsTimeEnd()){
			m_TimeRegulator.ReEnableRegulator();
			
			for(int i = 0; i < animalItems.Count; i++)
			{
				if(animalItems[i].gameObject == uicenterOnchild.centeredObject)
				{
					UpdateState(i);
					break;
				}
			}
		}
	}
	
	public void Show(object param)
	{
		if(!hasSetScale){
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		gameObject.SetActiveRecursively(true);
		
		if(param != null){
			// The parameter has to be a boxed int, because unboxing any other type throws
			// InvalidCastException; null keeps the previous caller.
			whichCallMe = (UIWindows)(int)param;	
		}

		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		
		UI_Shop_Model.Instance.SetModelType(ShopModelType.NPCman);
		
		if(GameSystemSetting.ShouldShowCharacterModel()){
			uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
		}else{
			uiModelUI.Hide();
		}
		
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);

		CreateItems();
		
		AndroidUnityInteract.showFeatureView(AndroidUnityInteract.FeatureViewPosType.MIDDLE);
	}
	
	void CreateItems()
	{
		GetUnlockAnimalType();
		
		GameObject instance = null;

		// Existing rows are reused. The list only grows or shrinks to match the number of unlocked
		// types.
		int itemCount = animalItems.Count;
		
		if(itemCount < unlockType.Count){
			for(int i = itemCount; i < unlockType.Count; i++)
			{
				instance = Instantiate(ItemPrefab) as GameObject;
	
				animalItems.Add(instance.GetComponent<UI_Character_AnimalItem>());
				
				instance.transform.parent = uiGrid.transform;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localScale = Vector3.one;
			}
		}
		else{
			// Surplus rows are removed from the end. With 5 rows and 3 types, indices 4 and 3 are
			// removed.
			for(int i = itemCount - 1; i > unlockType.Count - 1; i--)
			{
				GameObject obj = animalItems[i].gameObject;
				
				animalItems.RemoveAt(i);
				
				// Immediate destruction removes the object from the grid at once, so Reposition
				// below does not still lay out the removed rows. A normal Destroy only takes
				// effect at the end of the frame.
				DestroyImmediate(obj);
			}
		}
		
		// After resizing, row i shows unlockType[i], so the indices line up.
		for(int i = 0; i < unlockType.Count; i++){
			animalItems[i].UpdateState(unlockType[i]);
		}
		
		uiGrid.Reposition();
		uiScrollView.ResetPosition();
		
		// Centering is deferred a frame so the grid and scroll view have applied their new layout
		// first.
		StartCoroutine(WaitingUpdateModel());
	}
	
	void GetUnlockAnimalType()
	{
		unlockType.Clear();
		
		List<AnimalType> mainTypes = GetUnlockMainType();
		List<AnimalType> branchTypes = GetUnlockBranchType();
		
		// Main-mission NPCs keep their order and come first. Branch NPCs are appended only if not
		// already present.
		unlockType.AddRange(mainTypes);
		for(int i = 0; i < branchTypes.Count; i++)
		{
			if(!unlockType.Contains(branchTypes[i])){
				unlockType.Add(branchTypes[i]);
			}	
		}
	}
	
	List<AnimalType> GetUnlockMainType()
	{
		List<AnimalType> retList = new List<AnimalType>();

		List<int> mainMissions = new List<int>();
		
		// The mission the player has currently received is listed first.
		if(GameDataSave.ReceivedCurMissionMain){
			mainMissions.Add(GameDataSave.MissionMainID);
		}
		
		
		// This ends as one past the position of the last finished key. For four keys with
		// positions 0 and 2 finished, it becomes 3.
		int firstCanRecievedIndex = 0;
		List<int> keys = MissionMainLoader.GetMissionKindIDs();
		for(int i = 0; i < keys.Count; i++){
			if(MissionMainLoader.GetMissionMainRealData(keys[i]).hasFinished){
				firstCanRecievedIndex = i + 1;
			}
		}
		
		// The value is added only while it is below the key count, so when the last key is
		// finished, nothing is added here.
		if(firstCanRecievedIndex < keys.Count && !mainMissions.Contains(firstCanRecievedIndex)){
			mainMissions.Add(firstCanRecievedIndex);
		}
		
		// Finished missions are added from the last key backwards, so later missions come earlier
		// in the list.
		for(int i = keys.Count - 1; i >= 0; i--){
			if(!mainMissions.Contains(keys[i]) && MissionMainLoader.GetMissionMainRealData(keys[i]).hasFinished){
				mainMissions.Add(keys[i]);
			}
		}
		
		for(int i = 0; i < mainMissions.Count; i++)
		{
			int targetMissionID = mainMissions[i];
			
			// Each mission ID maps to an NPC, and several IDs share one. The Contains checks keep
			// each NPC once, mission 7 adds two NPCs, and IDs outside 0–11 add nothing.
			switch(targetMissionID)
			{
				case 0:
					if(!retList.Contains(AnimalType.Sheriff)){
						retList.Add(AnimalType.Sheriff);						
					}
					break;
				case 1:
					if(!retList.Contains(AnimalType.Pro02)){
						retList.Add(AnimalType.Pro02);
					}
					break;
				case 2:
					if(!retList.Contains(AnimalType.Cowboy7)){
						retList.Add(AnimalType.Cowboy7);						
					}
					break;
				case 3:
					if(!retList.Contains(AnimalType.Groom)){
						retList.Add(AnimalType.Groom);
					}
					break;
				case 4:
					if(!retList.Contains(AnimalType.Blacksmith)){
						retList.Add(AnimalType.Blacksmith);	
					}
					break;
				case 5:
					if(!retList.Contains(AnimalType.Liar)){
						retList.Add(AnimalType.Liar);
					}
					break;
				case 6:
					if(!retList.Contains(AnimalType.Villager01)){
						retList.Add(AnimalType.Villager01);
					}
					break;
				case 7:
					if(!retList.Contains(AnimalType.Cowboy5)){
						retList.Add(AnimalType.Cowboy5);
					}
					if(!retList.Contains(AnimalType.Cowboy2)){
						retList.Add(AnimalType.Cowboy2);
					}
					break;
				case 8:
					if(!retList.Contains(AnimalType.Liar)){
						retList.Add(AnimalType.Liar);
					}
					break;
				case 9:
					if(!retList.Contains(AnimalType.Cowboy7)){
						retList.Add(AnimalType.Cowboy7);
					}
					break;
				case 10:
					if(!retList.Contains(AnimalType.Sheriff)){
						retList.Add(AnimalType.Sheriff);
					}
					break;
				case 11:
					if(!retList.Contains(AnimalType.Pro02)){
						retList.Add(AnimalType.Pro02);
					}
					break;
			}
		}
		
		return retList;
	}
	
	List<AnimalType> GetUnlockBranchType()
	{
		List<AnimalType> retList = new List<AnimalType>();

		List<int> keys = MissionBranchLoader.GetMissionBranchKindIDs();
		
		List<int> mains = new List<int>();
		List<int> unfinisheds = new List<int>();
		List<int> finisheds = new List<int>();
		
		// The branch order is the received branch mission first, then the navigated one, then
		// unlocked unfinished missions from the highest key down, then finished ones.
		if(GameDataSave.ReceivedCurMissionBranch){
			mains.Add(GameDataSave.MissionBranchID);
		}
		
		if(MissionCtrl.ShouldNavMission && MissionCtrl.NavMissionType == MissionUnlockType.Branch){
			mains.Add(MissionCtrl.NavMissionID);
		}
		
		// Keys already in the list are skipped, and each remaining unlocked key goes to the
		// unfinished or the finished group.
		for(int i = keys.Count - 1; i >= 0; i--)
		{
			if(!mains.Contains(keys[i]) && MissionBranchLoader.IfMissionUnlock(keys[i])){
				if(MissionBranchLoader.IfMissionFinished(keys[i])){
					finisheds.Add(keys[i]);
				}
				else{
					mains.Add(keys[i]);
				}
			}
		}
		
		mains.AddRange(finisheds);
		
		for(int i = 0; i < mains.Count; i++)
		{
			int targetMissionID = mains[i];
			
			// Duplicate IDs, for example one that is both received and navigated, are harmless
			// because each NPC is checked with Contains before it is added.
			switch(targetMissionID)
			{
				case 0:
					if(!retList.Contains(AnimalType.Shopowner)){
						retList.Add(AnimalType.Shopowner);
					}
					break;
				case 1:
					if(!retList.Contains(AnimalType.Groom)){
						retList.Add(AnimalType.Groom);
					}
					break;
				case 2:
					if(!retList.Contains(AnimalType.Pro02)){
						retList.Add(AnimalType.Pro02);
					}
					break;
				case 3:
					if(!retList.Contains(AnimalType.Pro02)){
						retList.Add(AnimalType.Pro02);
					}
					break;
				case 4:
					if(!retList.Contains(AnimalType.Sheriff)){
						retList.Add(AnimalType.Sheriff);
					}
					break;
				case 5:
					if(!retList.Contains(AnimalType.Sheriff)){
						retList.Add(AnimalType.Sheriff);
					}
					break;
				case 6:
					if(!retList.Contains(AnimalType.Villager01)){
						retList.Add(AnimalType.Villager01);
					}
					break;
				case 7:
					if(!retList.Contains(AnimalType.Villager01)){
						retList.Add(AnimalType.Villager01);
					}
					break;
				case 8:
					if(!retList.Contains(AnimalType.Villager01)){
						retList.Add(AnimalType.Villager01);
					}
					break;
				case 9:
					if(!retList.Contains(AnimalType.Cowboy2)){
						retList.Add(AnimalType.Cowboy2);
					}
					if(!retList.Contains(AnimalType.Cowboy5)){
						retList.Add(AnimalType.Cowboy5);
					}
					break;
				case 10:
					if(!retList.Contains(AnimalType.Cowboy7)){
						retList.Add(AnimalType.Cowboy7);
					}
					break;
				case 11:
					if(!retList.Contains(AnimalType.Cowboy3)){
						retList.Add(AnimalType.Cowboy3);
					}
					break;
				case 12:
					if(!retList.Contains(AnimalType.Cowboy3)){
						retList.Add(AnimalType.Cowboy3);	
					}
					break;
			}
		}
		
		return retList;
	}
	
	IEnumerator WaitingUpdateModel()
	{
		// Wait one frame so the grid reposition from CreateItems is in place.
		yield return null;
		
		uiScrollView.ResetPosition();
		// Disabling and re-enabling the centering component re-runs its enable handling against
		// the new children.
		uicenterOnchild.enabled = false;
		uicenterOnchild.enabled = true;
		
		// The first row is centered by default. This expects at least one unlocked NPC, because an
		// empty list throws ArgumentOutOfRangeException here.
		uicenterOnchild.CenterOn(animalItems[0].transform);
		
		for(int i = 0; i < animalItems.Count; i++)
		{
			if(animalItems[i].gameObject == uicenterOnchild.centeredObject)
			{
				UpdateState(i);
				break;
			}
		}
		
	}
	
	//===========变更器============
	void UpdateState(int index)
	{
		// The model, the stored type and the three labels all follow the same row, so they stay in
		// sync.
		UI_Shop_Model.Instance.NpcChanged(animalItems[index].animalType);
		curAnimalType = animalItems[index].animalType;
		
		labelName.text = MyString.GetUICharacterName(animalItems[index].animalType);
		labelDescribe.text = MyString.GetUICharacterDescribe(animalItems[index].animalType);
		labelWords.text = MyString.GetUICharacterWords(animalItems[index].animalType);
	}
	
	public void Hide(object param)
	{
		// The feature view stays visible when the pause screen is showing, since that screen is
		// still on top.
		if(!UI_Manage.GetInstance().uiPauseCreator.IsShowing()){
			AndroidUnityInteract.hideFeatureView();
		}
		
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		
		uiAnimationCtrl.Hide(false);
	}
	
	AnimalType curAnimalType;
	
	/// <summary>
	/// Runs after the close animation, or directly from the creator when the UI is torn down, so
	/// the model texture is released before deactivation.
	/// </summary>
	public void AnimationOutFinished()
	{
		UI_Shop_Model.Instance.SetModelType(ShopModelType.Null);
		UI_Shop_Model.Instance.DestroyTexture();
		
		gameObject.SetActiveRecursively(false);
	}
	
	//=========外部接口==========
	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBack.isEnabled	= false;
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonBack.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Character_Hide, null);
		}
	}
	
	public void KeyEscapeClicked(){
		// Escape acts only while the back button is active, using the same path as a click.
		if(buttonBack.gameObject.active){
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
}
