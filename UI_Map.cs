/*
 * Runs the big-map screen. Awake builds the map control, its icon templates and drag mover, and
 * the backpack, and links them to each other. Show activates everything, puts coin, gem, blood and
 * back buttons on the shared UI_Common, and registers Escape with UI_Manage; Hide unregisters it.
 * During the tutorial the back path, by button, shared back or Escape, is blocked at the blood
 * step, and taking it notifies the game controller.
 */
using UnityEngine;

//地图界面：大地图（拖动缩放、图标、任务描述）和背包
public class UI_Map : MonoInstance<UI_Map>, UIBase
{
	public UI_Map_MapCtrl uiMapCtrl;
	public UI_Map_BackPackCtrl uiBackPack;
	public UIButton buttonBack;

	UIMapTutorialStep tutorialStep = UIMapTutorialStep.Step_Recoiver;

	protected override void Awake()
	{
		base.Awake();

		buttonBack = UIBuild.Button(transform, "Map_Back", ButtonOnClicked);

		uiMapCtrl = UIBuild.Child<UI_Map_MapCtrl>(transform, "Map_MapCtrl");
		BuildIconCtrl();
		uiMapCtrl.uiMapMove = UIBuild.Child<UI_Map_MapMove>(uiMapCtrl.transform, "Map_MapMove");
		// The mover and the map control hold references to each other.
		uiMapCtrl.uiMapMove.uiMapCtrl = uiMapCtrl;
		UIBuild.Fill(uiMapCtrl, 2);
		uiMapCtrl.uiMapMove.uiTexture = uiMapCtrl.mapTexture;

		uiBackPack = UIBuild.Child<UI_Map_BackPackCtrl>(transform, "Map_BackPack");
		uiBackPack.uiMap = this;
		uiBackPack.Build();
	}

	//大地图图标：每种提示一个模板（代替预制体）
	void BuildIconCtrl()
	{
		UI_Map_IconCtrl iconCtrl = UIBuild.Child<UI_Map_IconCtrl>(uiMapCtrl.transform, "Map_IconCtrl");
		uiMapCtrl.uiIconCtrl = iconCtrl;
		iconCtrl.PrefabParents = UIBuild.Child(iconCtrl.transform, "Map_IconPrefabs");
		// Each template is a child under Map_IconPrefabs named after its hint type; the player
		// icon is built separately with its own type.
		iconCtrl.MissionMainPosHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.MissionMainPos);
		iconCtrl.MissionBranchPosHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.MissionBranchPos);
		iconCtrl.EnemyPosHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.EnemyPos);
		iconCtrl.ArrivePosHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.ArrivePos);
		iconCtrl.ShootPracticeHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.ShootPractice);
		iconCtrl.DartHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.Dart);
		iconCtrl.QuickDrawHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.QuickDraw);
		iconCtrl.TwentyOneHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.TwentyOne);
		iconCtrl.RideHorseHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.RideHorse);
		iconCtrl.DropItemHintsPrefab = IconTemplate(iconCtrl, MiniMapHintsType.DropItem);
		iconCtrl.PlayerIcon = UIBuild.Child<UI_Map_Icon>(iconCtrl.transform, "Map_Icon_PlayerPos");
		iconCtrl.PlayerIcon.hintsType = MiniMapHintsType.PlayerPos;
	}

	GameObject IconTemplate(UI_Map_IconCtrl iconCtrl, MiniMapHintsType hintsType)
	{
		// The child name is Map_Icon_ plus the enum name, for example Map_Icon_Dart.
		UI_Map_Icon icon = UIBuild.Child<UI_Map_Icon>(iconCtrl.PrefabParents.transform, "Map_Icon_" + hintsType.ToString());
		icon.hintsType = hintsType;
		return icon.gameObject;
	}

	public void Show(object param)
	{
		gameObject.SetActiveRecursively(true);
		uiMapCtrl.Show();
		uiBackPack.Show();
		ShowUICommon();

		EnableButtons();
		// Pushed last, so Escape reaches the map before any listener pushed earlier.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiMapCtrl.Hide();
		uiBackPack.Hide();
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		uiMapCtrl.EnableButtons();
		uiBackPack.EnableButtons();
		// Runs after back is enabled so the tutorial step can turn it off again.
		UpdateTutorialButtons();
	}

	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		uiMapCtrl.DisableButtons();
		uiBackPack.DisableButtons();
	}

	//金币、宝石、血量显示在公用界面上
	public void ShowUICommon()
	{
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, (UI_Common_BackMoneyBlood.ButtonClickLisener)CommonButtonClicked);
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Blood, (UI_Common_BackMoneyBlood.ButtonClickLisener)CommonButtonClicked);
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Back, (UI_Common_BackMoneyBlood.ButtonClickLisener)CommonButtonClicked);
	}

	public void SetTutorialStep(UIMapTutorialStep step)
	{
		tutorialStep = step;
		UpdateTutorialButtons();
	}

	//教学中：先只能用血瓶，再只能返回
	void UpdateTutorialButtons()
	{
		// After the tutorial, or while hidden, buttons are left as they are.
		if(GameDataSave.HasPlayedTutorial || !gameObject.active){
			return;
		}
		switch(tutorialStep)
		{
			case UIMapTutorialStep.Step_ClickUseBlood:
				buttonBack.isEnabled = false;
				break;
			case UIMapTutorialStep.Step_ClickBack:
			case UIMapTutorialStep.Step_Recoiver:
				buttonBack.isEnabled = true;
				break;
		}
	}

	//拖动或点击了地图：关掉动物皮毛的提示
	public void IsTouchingMap()
	{
		uiMapCtrl.HideAnimalSkinHints();
	}

	void CommonButtonClicked(UICommonButtons button)
	{
		switch(button)
		{
			case UICommonButtons.Back:
				BackClicked();
				break;
			case UICommonButtons.GemAdd:
			case UICommonButtons.GoldAdd:
				// The map closes before the shop opens, and UIWindows.UIMap is passed as the
				// window the shop came from.
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide, null);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
				break;
		}
	}

	void BackClicked()
	{
		// Checked here as well because the shared back button calls this without looking at
		// buttonBack.isEnabled.
		if(!GameDataSave.HasPlayedTutorial && tutorialStep == UIMapTutorialStep.Step_ClickUseBlood){
			return;
		}
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide, null);
		// The controller is told only while the tutorial is unplayed and a GameCtrl exists.
		if(!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null){
			MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedMapBack);
		}
	}

	public void KeyEscapeClicked()
	{
		// Escape follows the same enabled state as the back button.
		if(buttonBack.isEnabled){
			BackClicked();
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonBack.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			BackClicked();
		}
	}
}
