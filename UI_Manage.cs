/*
 * Central UI switchboard. Awake finds or builds every window under this object, and HandleMessage
 * opens or closes a window for each UI_Manage_Message after storing its parameter in currentParam.
 * Full-screen windows (character, shop, map, pause, replay, achievement) hide the in-game HUD when
 * they open. On close they bring it back only if they hid it and neither the pause window nor
 * UI_Map is still active. Update routes the Escape key to the most recently pushed listener, which
 * windows such as UI_Map register while shown.
 */
using UnityEngine;
using System.Collections.Generic;

//界面管理：所有界面的入口，按消息打开关闭界面
public partial class UI_Manage : MonoInstance<UI_Manage>
{
	public Camera uiCamera;

	//公用界面
	public UI_Common uiCommon;

	//游戏中的界面
	public UI_PlayingUI_Creator uiPlayingUICreator;
	public UI_PlayingUI_Bloods uiPlayingUIBloods;
	public UI_PlayingUI_DropList ui_PlayingUIDropList;

	public UI_Map_Creator uiMapCreator;
	public UI_Character_Creator uiCharacterCreator;
	public UI_Pause_Creator uiPauseCreator;
	public UI_ReplayMission_Creator uiReplayMissionCreator;
	public UI_Achievement uiAchievement;
	public UI_MissionRelate_Creator uiMissionRelateCreator;
	public UI_DiedRecover_Creator uiDiedRecoverCreator;
	public UI_Credits_Creator uiCreditsCreator;
	public UI_SevenDaily_Creator uiSevenDailyCreator;

	//商店
	public UI_Shop_Creator uiShopCreator;

	//小游戏
	public UI_TwentyOne_Creator uiTwentyOneCreator;
	public UI_Dart_Creator uiDartCreator;
	public UI_QuickDraw_Creator uiQuickDrawCreator;
	public UI_HorseRide_Creator uiHorseRideCreator;
	public UI_ShootPractice_Creator uiShootPracticeCreator;

	//最近一条消息带的参数（给只提供Show()的界面读取）
	public object currentParam;

	//返回键的监听，最后压入的先响应
	List<System.Action> escapeLiseners = new List<System.Action>();

	//因为打开整屏界面而隐藏的游戏界面
	bool playingUIHiddenByWindow = false;

	public static UI_Manage GetInstance()
	{
		return MonoInstance<UI_Manage>.instance;
	}

	protected override void Awake()
	{
		base.Awake();

		// A reference already set is kept; only missing ones are looked up by child name.
		if(uiCamera == null){
			uiCamera = UIBuild.Child<Camera>(transform, "uiCamera");
			uiCamera.orthographic = true;
		}

		// uiCommon gets its sub-windows only when it is built here. The tutorial wiring below runs
		// in both cases, so it relies on uiCommon.uiTutorial being set.
		if(uiCommon == null){
			uiCommon = UIBuild.Child<UI_Common>(transform, "uiCommon");
			uiCommon.uiScreenEffect = UIBuild.Window<UI_ScreenEffect>(uiCommon.transform, "uiScreenEffect");
			uiCommon.uiWordHints = UIBuild.Window<UI_WordsHints>(uiCommon.transform, "uiWordHints");
			uiCommon.uiMiniMapCtrl = UIBuild.Window<UI_MiniMapCtrl>(uiCommon.transform, "uiMiniMapCtrl");
			uiCommon.uiForCameraRotate = UIBuild.Window<UI_ForCameraRotate>(uiCommon.transform, "uiForCameraRotate");
			UIBuild.Fill(uiCommon, 3);
		}
		//教学遮罩开始时不显示；它的文字由UI_Common_TutorialCaption显示
		UIBuild.Child<UI_Common_TutorialCaption>(uiCommon.transform, "uiTutorialCaption").uiTutorial = uiCommon.uiTutorial;
		uiCommon.uiTutorial.Hide();

		if(uiPlayingUICreator == null) uiPlayingUICreator = UIBuild.Window<UI_PlayingUI_Creator>(transform, "uiPlayingUICreator");
		if(uiPlayingUIBloods == null) uiPlayingUIBloods = UIBuild.Window<UI_PlayingUI_Bloods>(transform, "uiPlayingUIBloods");
		if(ui_PlayingUIDropList == null) ui_PlayingUIDropList = UIBuild.Window<UI_PlayingUI_DropList>(transform, "ui_PlayingUIDropList");
		if(uiMapCreator == null) uiMapCreator = UIBuild.Child<UI_Map_Creator>(transform, "uiMapCreator");
		if(uiCharacterCreator == null) uiCharacterCreator = UIBuild.Child<UI_Character_Creator>(transform, "uiCharacterCreator");
		if(uiPauseCreator == null) uiPauseCreator = UIBuild.Window<UI_Pause_Creator>(transform, "uiPauseCreator");
		if(uiReplayMissionCreator == null) uiReplayMissionCreator = UIBuild.Window<UI_ReplayMission_Creator>(transform, "uiReplayMissionCreator");
		if(uiAchievement == null) uiAchievement = UIBuild.Window<UI_Achievement>(transform, "uiAchievement");
		if(uiMissionRelateCreator == null) uiMissionRelateCreator = UIBuild.Window<UI_MissionRelate_Creator>(transform, "uiMissionRelateCreator");
		if(uiDiedRecoverCreator == null) uiDiedRecoverCreator = UIBuild.Window<UI_DiedRecover_Creator>(transform, "uiDiedRecoverCreator");
		if(uiCreditsCreator == null) uiCreditsCreator = UIBuild.Window<UI_Credits_Creator>(transform, "uiCreditsCreator");
		if(uiSevenDailyCreator == null) uiSevenDailyCreator = UIBuild.Window<UI_SevenDaily_Creator>(transform, "uiSevenDailyCreator");

		if(uiShopCreator == null) uiShopCreator = UIBuild.Child<UI_Shop_Creator>(transform, "uiShopCreator");
		if(uiTwentyOneCreator == null) uiTwentyOneCreator = UIBuild.Child<UI_TwentyOne_Creator>(transform, "uiTwentyOneCreator");
		if(uiDartCreator == null) uiDartCreator = UIBuild.Child<UI_Dart_Creator>(transform, "uiDartCreator");
		if(uiQuickDrawCreator == null) uiQuickDrawCreator = UIBuild.Child<UI_QuickDraw_Creator>(transform, "uiQuickDrawCreator");
		if(uiHorseRideCreator == null) uiHorseRideCreator = UIBuild.Child<UI_HorseRide_Creator>(transform, "uiHorseRideCreator");
		if(uiShootPracticeCreator == null) uiShootPracticeCreator = UIBuild.Child<UI_ShootPractice_Creator>(transform, "uiShootPracticeCreator");
	}

	void Update()
	{
		// Only the top listener runs, so the newest window handles Escape and those under it do
		// not.
		if(Input.GetKeyDown(KeyCode.Escape) && escapeLiseners.Count > 0){
			escapeLiseners[escapeLiseners.Count - 1]();
		}
	}

	public void PushInputEscapeLisener(System.Action lisener)
	{
		// Removing first means a repeated push moves the listener to the top instead of adding a
		// second copy.
		escapeLiseners.Remove(lisener);
		escapeLiseners.Add(lisener);
	}

	public void PopInputEscapeLisener(System.Action lisener)
	{
		// Removing a listener that is not in the list does nothing.
		escapeLiseners.Remove(lisener);
	}

	//整屏界面打开时隐藏游戏界面，关闭时恢复
	void HidePlayingUIForWindow()
	{
		// The flag is set only if this call actually hid the HUD, so opening a window over an
		// already hidden HUD will not later show it.
		if(uiPlayingUICreator.IsShowing()){
			uiPlayingUICreator.Hide(null);
			playingUIHiddenByWindow = true;
		}
	}

	void RecoverPlayingUIForWindow()
	{
		//从暂停界面打开的界面关闭时, 回到暂停界面; 从地图打开的商店关闭时, 回到地图
		if(playingUIHiddenByWindow && !uiPauseCreator.IsShowing() && !(MonoInstance<UI_Map>.instance != null && MonoInstance<UI_Map>.instance.gameObject.active)){
			playingUIHiddenByWindow = false;
			// The flag is cleared first, so a second close does not show the HUD again.
			uiPlayingUICreator.Show(null);
		}
	}

	public void HandleMessage(UI_Manage_Message msg, object param = null)
	{
		// Stored before dispatch so windows whose Show takes no parameter can read it during the
		// call.
		currentParam = param;

		switch(msg)
		{
			case UI_Manage_Message.UMM_PlayingUI_Show:
				// A direct HUD show or hide clears the flag, so a later window close does not undo
				// this choice.
				playingUIHiddenByWindow = false;
				uiPlayingUICreator.Show(param);
				break;
			case UI_Manage_Message.UMM_PlayingUI_Hide:
				playingUIHiddenByWindow = false;
				uiPlayingUICreator.Hide(param);
				break;

			case UI_Manage_Message.UMM_Character_Show:
				HidePlayingUIForWindow();
				uiCharacterCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_Character_Hide:
				uiCharacterCreator.Hide(param);
				RecoverPlayingUIForWindow();
				break;

			case UI_Manage_Message.UMM_Shop_Show:
			// Shop and store messages open the same window with the parameter cast to ShopParam.
			case UI_Manage_Message.UMM_Store_Show:
				HidePlayingUIForWindow();
				uiShopCreator.Show((ShopParam)param);
				break;
			case UI_Manage_Message.UMM_Shop_Hide:
			case UI_Manage_Message.UMM_Store_Hide:
				uiShopCreator.Hide();
				RecoverPlayingUIForWindow();
				break;

			case UI_Manage_Message.UMM_Map_Show:
				HidePlayingUIForWindow();
				uiMapCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_Map_Hide:
				uiMapCreator.Hide(param);
				RecoverPlayingUIForWindow();
				break;

			case UI_Manage_Message.UMM_Pause_Show:
				HidePlayingUIForWindow();
				uiPauseCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_Pause_Hide:
				uiPauseCreator.Hide(param);
				RecoverPlayingUIForWindow();
				break;

			case UI_Manage_Message.UMM_ReplayMission_Show:
				HidePlayingUIForWindow();
				uiReplayMissionCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_ReplayMission_Hide:
				uiReplayMissionCreator.Hide(param);
				RecoverPlayingUIForWindow();
				break;

			case UI_Manage_Message.UMM_Achievement_Show:
				HidePlayingUIForWindow();
				uiAchievement.Show(param);
				break;
			case UI_Manage_Message.UMM_Achievement_Hide:
				uiAchievement.Hide(param);
				RecoverPlayingUIForWindow();
				break;

			// From here on, windows open over the HUD without hiding it or restoring it on close.
			case UI_Manage_Message.UMM_Credits_Show:
				uiCreditsCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_Credits_Hide:
				uiCreditsCreator.Hide(param);
				break;

			case UI_Manage_Message.UMM_MissionRelate_Show:
				uiMissionRelateCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_MissionRelate_Hide:
				uiMissionRelateCreator.Hide(param);
				break;

			case UI_Manage_Message.UMM_DiedRecover_Show:
				// The death window is shown over whatever is on screen; revival or giving up sends
				// its hide message.
				uiDiedRecoverCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_DiedRecover_Hide:
				uiDiedRecoverCreator.Hide(param);
				break;

			case UI_Manage_Message.UMM_SevenDaily_Show:
				uiSevenDailyCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_SevenDaily_Hide:
				uiSevenDailyCreator.Hide(param);
				break;

			case UI_Manage_Message.UMM_ShootPractice_Show:
				uiShootPracticeCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_ShootPractice_Hide:
				uiShootPracticeCreator.Hide();
				break;
			case UI_Manage_Message.UMM_QuickDraw_Show:
				uiQuickDrawCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_QuickDraw_Hide:
				uiQuickDrawCreator.Hide();
				break;
			case UI_Manage_Message.UMM_HorseRide_Show:
				uiHorseRideCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_HorseRide_Hide:
				uiHorseRideCreator.Hide();
				break;
			case UI_Manage_Message.UMM_Dart_Show:
				uiDartCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_Dart_Hide:
				uiDartCreator.Hide();
				break;
			case UI_Manage_Message.UMM_TwentyOne_Show:
				uiTwentyOneCreator.Show(param);
				break;
			case UI_Manage_Message.UMM_TwentyOne_Hide:
				uiTwentyOneCreator.Hide();
				break;
		}
	}
}
