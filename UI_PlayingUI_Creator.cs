/*
 * Builds and runs the in-game HUD. Awake creates each button and label from named children and
 * starts hidden. Show reactivates the HUD and refreshes everything from saved or cached state, and
 * Hide releases held input and hides the minimap. Presses and clicks become InputPool flags that
 * gameplay reads. Update releases timed click presses, ticks the mission countdown and keeps the
 * follow button and aim marker over their world points. Other systems call the public setters
 * while the HUD may be hidden, so those setters store their state in fields that a later Show
 * reapplies, with isShowing and buttonsEnabled gating visibility and input.
 */
using UnityEngine;

//游戏中的界面(HUD)：射击、换弹、上下马、冲刺、交互跟随按钮，地图、商店、任务、成就、角色、暂停按钮，以及金币、宝石、血量、子弹、任务描述和任务倒计时
public partial class UI_PlayingUI_Creator : MonoBehaviour, UIBase
{
	/// <summary>
	/// These fields are public, but Awake reassigns each one from a child found by name, so any
	/// value set beforehand is replaced.
	/// </summary>
	public UIButton buttonShoot;
	public UIButton buttonReload;
	public UIButton buttonHorse;
	public UIButton buttonSprint;
	public UIButton buttonFollow;
	public UIButton buttonMap;
	public UIButton buttonStore;
	public UIButton buttonReplay;
	public UIButton buttonAchievement;
	public UIButton buttonCharacter;
	public UIButton buttonPause;

	public UILabel labelGold;
	public UILabel labelGem;
	public UILabel labelBlood;
	public UILabel labelBloodHints;
	public UILabel labelBullets;
	public UILabel labelBuyBulletHints;
	public UILabel labelMissionDescribe;
	public UILabel labelMissionTime;
	public UILabel labelMissionScale;
	public UILabel labelFollow;
	public GameObject objectAimTarget;
	/// <summary>
	/// Refreshed only through UpdateState, which CheckBloodHints calls.
	/// </summary>
	UI_PlayingUI_BloodAdd uiBloodAdd;

	//单击按钮时，按住状态保持的时间
	const float ClickPressTime = 0.3f;
	/// <summary>
	/// Time.time at which a simulated click press is released, or -1 when nothing is pending. Shoot
	/// waits ClickPressTime (0.3 s); sprint waits five times that (1.5 s).
	/// </summary>
	float shootPressEndTime = -1f;
	float sprintPressEndTime = -1f;
	/// <summary>
	/// True while a finger is really down, so Update does not release the flag on its timer in the
	/// middle of a hold.
	/// </summary>
	bool shootHolding = false;
	bool sprintHolding = false;

	//交互跟随
	ColliderParam followParam;
	/// <summary>
	/// Cameras passed in with the follow target and used to project followParam.followPoint into UI
	/// space.
	/// </summary>
	Camera followUICamera;
	Camera followMainCamera;
	bool followActive = false;

	//准心跟随
	Transform aimFollowTarget;

	//任务倒计时
	bool missionTiming = false;
	/// <summary>
	/// Remaining seconds, decremented in Update only while missionTiming is true.
	/// </summary>
	float missionTimeLeft = 0f;

	//子弹
	int bulletsInClip = 0;
	/// <summary>
	/// Cached by UpdateGunBullets, so the bullets label and the ammo hint can be rebuilt without
	/// asking the player object.
	/// </summary>
	int bulletsLeft = 0;

	//教学
	bool isInTutorial = false;
	UIPlayingTutorialStep tutorialStep;

	/// <summary>
	/// Kept across Hide and Show so the HUD reopens with the same enabled state.
	/// </summary>
	bool buttonsEnabled = true;
	bool isShowing = false;

	void Awake()
	{
		buttonShoot = UIBuild.Button(transform, "HUD_Shoot", ButtonOnClicked);
		// Shoot and sprint also get a press handler so holds are tracked, not only clicks. The
		// handler is assigned, which replaces any earlier one.
		UIEventListener.Get(buttonShoot.gameObject).onPress = ButtonOnPressed;
		buttonReload = UIBuild.Button(transform, "HUD_Reload", ButtonOnClicked);
		buttonHorse = UIBuild.Button(transform, "HUD_Horse", ButtonOnClicked);
		buttonSprint = UIBuild.Button(transform, "HUD_Sprint", ButtonOnClicked);
		UIEventListener.Get(buttonSprint.gameObject).onPress = ButtonOnPressed;
		buttonFollow = UIBuild.Button(transform, "HUD_Follow", ButtonOnClicked);
		labelFollow = UIBuild.Label(buttonFollow.transform, "HUD_Follow_Label", "");
		buttonMap = UIBuild.Button(transform, "HUD_Map", ButtonOnClicked);
		buttonStore = UIBuild.Button(transform, "HUD_Store", ButtonOnClicked);
		buttonReplay = UIBuild.Button(transform, "HUD_Replay", ButtonOnClicked);
		buttonAchievement = UIBuild.Button(transform, "HUD_Achievement", ButtonOnClicked);
		buttonCharacter = UIBuild.Button(transform, "HUD_Character", ButtonOnClicked);
		buttonPause = UIBuild.Button(transform, "HUD_Pause", ButtonOnClicked);

		labelGold = UIBuild.Label(transform, "HUD_LabelGold", "");
		labelGem = UIBuild.Label(transform, "HUD_LabelGem", "");
		labelBlood = UIBuild.Label(transform, "HUD_LabelBlood", "");
		labelBloodHints = UIBuild.Label(transform, "HUD_LabelBloodHints", "");
		labelBullets = UIBuild.Label(transform, "HUD_LabelBullets", "");
		labelBuyBulletHints = UIBuild.Label(transform, "HUD_LabelBuyBulletHints", "");
		labelMissionDescribe = UIBuild.Label(transform, "HUD_LabelMissionDescribe", "");
		labelMissionTime = UIBuild.Label(transform, "HUD_LabelMissionTime", "");
		// The "!" badge sits under the replay button, and CheckButtonMissionScale toggles it.
		labelMissionScale = UIBuild.Label(buttonReplay.transform, "HUD_Replay_New", "!");
		objectAimTarget = UIBuild.Child(transform, "HUD_AimTarget");
		uiBloodAdd = UIBuild.Child<UI_PlayingUI_BloodAdd>(transform, "HUD_BloodAdd");

		// Starts hidden, and nothing appears until Show runs.
		gameObject.SetActiveRecursively(false);
	}

	//==========显示==========
	public void Show(object param)
	{
		isShowing = true;
		// Recursive activation turns on every child, so the following lines switch off elements
		// whose stored state says they are hidden.
		gameObject.SetActiveRecursively(true);

		objectAimTarget.SetActiveRecursively(aimFollowTarget != null);
		buttonFollow.gameObject.SetActiveRecursively(followActive);
		labelMissionTime.gameObject.SetActiveRecursively(missionTiming);

		// The refresh order matters: UpdateTutorialButtons runs after CheckShootAndReloadButton,
		// so a tutorial step can hide the shoot button that the check just showed.
		UpdateMoney();
		CheckBloodHints();
		CheckShootAndReloadButton();
		UpdateBulletsLabel();
		UpdateMissionDescribeState();
		CheckButtonMissionScale();
		UpdateTutorialButtons();
		ShowMiniMap();

		// Reapplies the enabled state after activation, whichever way it was left.
		if(buttonsEnabled){
			EnableButtons();
		}
		else{
			DisableButtons();
		}
	}

	public void Hide(object param)
	{
		isShowing = false;
		// Update stops on an inactive object, so a timed press would never be released. Input and
		// hold flags are cleared here so nothing stays latched while hidden.
		InputPool.ClearShootButton();
		InputPool.ClearHorseButtons();
		shootHolding = false;
		sprintHolding = false;
		gameObject.SetActiveRecursively(false);
		if(MiniMapCtrl.Instance != null){
			MiniMapCtrl.Instance.Hide();
		}
	}

	//小地图跟着游戏界面显示，跟随玩家
	void ShowMiniMap()
	{
		// Returns quietly when the minimap, game controller or player is missing, leaving the
		// minimap as it was.
		if(MiniMapCtrl.Instance == null || GameCtrl.GetInstance() == null || GameCtrl.GetInstance().myPlayer == null){
			return;
		}
		Camera mainCamera = GetMainCamera();
		// The camera transform is null when neither camera source exists.
		MiniMapCtrl.Instance.SetPlayerInfo(GameCtrl.GetInstance().myPlayer.Root, mainCamera != null ? mainCamera.transform : null);
		MiniMapCtrl.Instance.Show(MiniMapState.MiniMapWithHints);
	}

	public bool IsShowing()
	{
		return isShowing;
	}

	void Update()
	{
		//单击射击/冲刺时，保持一小段按住的状态
		if(shootPressEndTime > 0f && !shootHolding && Time.time >= shootPressEndTime){
			shootPressEndTime = -1f;
			InputPool.buttonShootPressing = false;
		}
		if(sprintPressEndTime > 0f && !sprintHolding && Time.time >= sprintPressEndTime){
			sprintPressEndTime = -1f;
			InputPool.buttonHorseSprint = false;
		}

		// Money is read every frame, so callers never need to announce changes to gold or gems.
		UpdateMoney();

		//任务倒计时
		if(missionTiming){
			// At zero the countdown stops through DisableMissitonTimeRegulator, which sets
			// missionTiming to false, so Mission_TimeFinished is dispatched only once per
			// countdown.
			missionTimeLeft -= Time.deltaTime;
			if(missionTimeLeft <= 0f){
				missionTimeLeft = 0f;
				DisableMissitonTimeRegulator();
				if(GameCtrl.GetInstance() != null){
					MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_TimeFinished);
				}
			}
			else{
				// The label is updated only while time remains, and the frame that reaches zero
				// clears it instead.
				labelMissionTime.text = FormatTime(missionTimeLeft);
			}
		}

		if(followActive && followParam != null && followParam.followPoint != null){
			buttonFollow.transform.position = WorldToUI(followParam.followPoint.position, followMainCamera, followUICamera);
		}
		if(aimFollowTarget != null){
			// The aim marker uses the current main camera and the UI manager's camera, while the
			// follow button uses the cameras given to SetUIFollowTarget.
			objectAimTarget.transform.position = WorldToUI(aimFollowTarget.position, GetMainCamera(), UI_Manage.GetInstance().uiCamera);
		}
	}

	static string FormatTime(float seconds)
	{
		// Partial seconds round up, and the "00" format pads without capping. For example, 61.2
		// becomes 62 and "01:02", 0.4 becomes "00:01", and 7500 seconds becomes "125:00".
		int total = Mathf.CeilToInt(seconds);
		int minute = total / 60;
		int second = total % 60;
		return minute.ToString("00") + ":" + second.ToString("00");
	}

	Camera GetMainCamera()
	{
		// Prefers the camera controller's camera and falls back to Camera.main, which may be null.
		if(GameCtrl.GetInstance() != null && GameCtrl.GetInstance().cameraCtrl != null){
			return GameCtrl.GetInstance().cameraCtrl.MainCamera;
		}
		return Camera.main;
	}

	//世界坐标换到界面摄像机下的坐标
	static Vector3 WorldToUI(Vector3 worldPos, Camera mainCamera, Camera uiCamera)
	{
		if(mainCamera == null || uiCamera == null){
			return worldPos;
		}
		Vector3 viewPos = mainCamera.WorldToViewportPoint(worldPos);
		Vector3 uiPos = uiCamera.ViewportToWorldPoint(viewPos);
		uiPos.z = 0f;
		return uiPos;
	}

	void UpdateMoney()
	{
		labelGold.text = GameDataSave.Gold.ToString();
		labelGem.text = GameDataSave.Gem.ToString();
	}

	void UpdateBulletsLabel()
	{
		labelBullets.text = bulletsInClip.ToString() + "/" + bulletsLeft.ToString();
	}

	//==========按钮==========
	void ButtonOnPressed(GameObject button, bool isPressed)
	{
		// Events are ignored while disabled, which is why DisableButtons clears the hold flags
		// itself.
		if(!buttonsEnabled){
			return;
		}
		if(button == buttonShoot.gameObject){
			shootHolding = isPressed;
			// Releasing clears the shoot flag at once. If a click follows the release,
			// ButtonOnClicked sets the flag again for ClickPressTime.
			InputPool.buttonShootPressing = isPressed;
			if(isPressed){
				InputPool.buttonShootClicked = true;
				InputPool.HasTouchedScreen = true;
			}
		}
		else if(button == buttonSprint.gameObject){
			sprintHolding = isPressed;
			InputPool.buttonHorseSprint = isPressed;
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		if(!buttonsEnabled){
			return;
		}

		if(button == buttonShoot.gameObject){
			InputPool.buttonShootClicked = true;
			InputPool.HasTouchedScreen = true;
			// A tap without a hold still produces a press lasting ClickPressTime. During a hold,
			// the hold governs the flag.
			if(!shootHolding){
				InputPool.buttonShootPressing = true;
				shootPressEndTime = Time.time + ClickPressTime;
			}
		}
		else if(button == buttonSprint.gameObject){
			if(!sprintHolding){
				InputPool.buttonHorseSprint = true;
				// A sprint tap holds sprint for 1.5 s unless the button is physically held.
				sprintPressEndTime = Time.time + ClickPressTime * 5f;
			}
		}
		else if(button == buttonReload.gameObject){
			InputPool.buttonBulletsReload = true;
		}
		else if(button == buttonHorse.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			InputPool.buttonOnHorse = true;
			// Tutorial progress messages are sent only before the tutorial has been completed.
			if(!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null){
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedRideHorse);
			}
		}
		else if(button == buttonFollow.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			FollowClicked();
		}
		else if(button == buttonMap.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Show, UIWindows.PlayingUI);
			if(!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null){
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedButtonMap);
			}
		}
		else if(button == buttonStore.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.PlayingUI));
			if(!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null){
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedButtonStore);
			}
		}
		else if(button == buttonReplay.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Show, UIWindows.PlayingUI);
		}
		else if(button == buttonAchievement.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Show, UIWindows.PlayingUI);
		}
		else if(button == buttonCharacter.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Character_Show, UIWindows.PlayingUI);
		}
		else if(button == buttonPause.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Show, UIWindows.PlayingUI);
		}
	}

	//交互按钮：按碰到的区域类型，接任务、进小游戏、换场景或和任务目标交互
	void FollowClicked()
	{
		// Collider types that are not listed below do nothing.
		if(followParam == null){
			return;
		}

		switch(followParam.collideType)
		{
			case ColliderType.MissionMainSender:
			case ColliderType.MissionBranchSender:
				{
					ColliderMissionParam cm = followParam.extraCollider as ColliderMissionParam;
					MissionUnlockType missionType = (followParam.collideType == ColliderType.MissionMainSender) ? MissionUnlockType.Main : MissionUnlockType.Branch;
					// missionID falls back to 0 when extraCollider is not a ColliderMissionParam.
					int missionID = (cm != null) ? cm.missionID : 0;
					// Any mission in progress opens the give-up window, whatever missionID is.
					if(MissionCtrl.IsInMission()){
						//正在做这个任务：打开放弃窗口
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,
							new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, missionType, missionID));
					}
					else{
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,
							new UIMissionRelatePara(MissionRelateWindows.MissionAccept, UIWindows.PlayingUI, missionType, missionID));
					}
				}
				break;
			case ColliderType.ShootingPractice:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ShootPractice_Show, new UISpPara(ShootPracticeWindows.Ready2Enter, UIWindows.PlayingUI));
				break;
			case ColliderType.QuickDraw:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Show, new UIQrPara(QuickDrawWindows.Ready2Enter, UIWindows.PlayingUI));
				break;
			case ColliderType.HorseRide:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_HorseRide_Show, new UIHrPara(HorseRideWindows.Ready2Enter, UIWindows.PlayingUI));
				break;
			case ColliderType.Dart:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Dart_Show, DartWindows.Ready2Enter);
				break;
			case ColliderType.TwentyOne:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_TwentyOne_Show, TwentyOneWindows.Ready2Enter);
				break;
			case ColliderType.SceneInOut_Bar:
				ChangeScene(GameScenes.Bar);
				break;
			case ColliderType.SceneInOut_Cell:
				ChangeScene(GameScenes.Cell);
				break;
			case ColliderType.SceneInOut_Canyon:
				ChangeScene(GameScenes.Canyon);
				break;
			case ColliderType.SceneInOut_Cemetery:
				ChangeScene(GameScenes.Cemetery);
				break;
			case ColliderType.SceneInOut_Forest:
				ChangeScene(GameScenes.Forest);
				break;
			case ColliderType.SceneInOut_Mine:
				ChangeScene(GameScenes.Mine);
				break;
			case ColliderType.SceneInOut_NoviceVillage:
				ChangeScene(GameScenes.NoviceVillage);
				break;
			case ColliderType.NearNpc:
			case ColliderType.NearAnimal:
				// The follow button is hidden first, which also clears followParam, before the
				// mission entity is notified.
				SetUIFollowActive(false);
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_ClickAnimalButton);
				break;
		}
	}

	void ChangeScene(GameScenes scene)
	{
		//任务中离开场景会失败：先确认放弃
		if(MissionCtrl.GetInstance() != null && MissionCtrl.IsInMission() && MissionCtrl.GetInstance().GameSceneExit(scene)){
			return;
		}
		// The follow state is cleared before leaving the scene.
		SetUIFollowActive(false);
		GameCtrl.GetInstance().Quit(scene, SceneState.ForFighting);
	}

	//==========外部接口==========
	public void EnableButtons()
	{
		buttonsEnabled = true;
		SetButtonsEnabled(true);
	}

	public void DisableButtons()
	{
		buttonsEnabled = false;
		// ButtonOnPressed drops events while disabled, so a later release would be lost. Held
		// shoot and sprint are released here instead.
		InputPool.ClearShootButton();
		InputPool.buttonHorseSprint = false;
		shootHolding = false;
		sprintHolding = false;
		SetButtonsEnabled(false);
	}

	void SetButtonsEnabled(bool enable)
	{
		buttonShoot.isEnabled = enable;
		buttonReload.isEnabled = enable;
		buttonHorse.isEnabled = enable;
		buttonSprint.isEnabled = enable;
		buttonFollow.isEnabled = enable;
		buttonMap.isEnabled = enable;
		buttonStore.isEnabled = enable;
		buttonReplay.isEnabled = enable;
		buttonAchievement.isEnabled = enable;
		buttonCharacter.isEnabled = enable;
		buttonPause.isEnabled = enable;
	}

	public void CheckBloodHints()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		if(data == null){
			return;
		}
		labelBlood.text = data.current_blood.ToString() + "/" + data.max_blood.ToString();
		// Low blood means current is below 30% of max (cur*10 < max*3) and at least one vial of
		// either kind is owned. With max 100, cur 29 gives 290 < 300 and counts as low, cur 30
		// does not, and max 0 never counts.
		bool lowBlood = data.max_blood > 0 && data.current_blood * 10 < data.max_blood * 3
			&& (GameDataSave.MinBloodCurNum > 0 || GameDataSave.MaxBloodCurNum > 0);
		// The hint stays hidden while the HUD is not showing, and Show calls this again.
		labelBloodHints.gameObject.active = isShowing && lowBlood;
		labelBloodHints.text = (isShowing && lowBlood) ? "Low blood! Use a blood vial" : "";
		uiBloodAdd.UpdateState();
	}

	//有每日任务可以领取时，任务按钮提示
	public void CheckButtonMissionScale()
	{
		bool canClaim = false;
		DailyMissionRealtimeData data = DailyMissionLoader.GetDailyMissionRealtimeData();
		if(data != null){
			for(int i = 0; i < data.curMissionID.Count; i++){
				// hasReward is read at the same index as curMissionID. The badge shows when any
				// current daily mission is finished but not yet rewarded.
				if(!data.hasReward[i] && DailyMissionLoader.IsDailyMissionFinished(data.curMissionID[i])){
					canClaim = true;
					break;
				}
			}
		}
		labelMissionScale.gameObject.active = isShowing && canClaim;
	}

	public void CheckBuyBulletHints(int gunID)
	{
		// Uses the cached clip and reserve counts, so it reflects the last UpdateGunBullets call.
		bool noBullets = isShowing && MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && bulletsInClip + bulletsLeft <= 0;
		labelBuyBulletHints.gameObject.active = noBullets;
		labelBuyBulletHints.text = noBullets ? "Out of ammo! Buy bullets in the store" : "";
	}

	public void CheckShootAndReloadButton()
	{
		bool canReload = false;
		if(GameCtrl.GetInstance() != null && GameCtrl.GetInstance().myPlayer != null){
			Player player = GameCtrl.GetInstance().myPlayer;
			// Reload appears only with a gun equipped, bullets of its type and a clip that is not
			// full.
			canReload = MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && player.HasBulletsGunType() && !player.IsBulletsClipFull();
		}
		buttonReload.gameObject.active = isShowing && canReload;
		// Shoot is always visible while showing, but UpdateTutorialButtons may hide it again
		// afterwards.
		buttonShoot.gameObject.active = isShowing;
	}

	public void UpdateGunBullets(int currentBullets, int leftBullets)
	{
		bulletsInClip = currentBullets;
		bulletsLeft = leftBullets;
		UpdateBulletsLabel();
	}

	public void UpdateMissionDescribeState()
	{
		if(!MissionCtrl.IsInMission()){
			labelMissionDescribe.text = "";
			return;
		}
		// The main or branch text is chosen by ReceivedCurMissionMain, and MissionTypeCurrentIndex
		// selects the current sub-step.
		if(GameDataSave.ReceivedCurMissionMain){
			labelMissionDescribe.text = MissionString.GetLittleMissionMainDescribe(GameDataSave.MissionMainID, GameDataSave.MissionTypeCurrentIndex);
		}
		else{
			labelMissionDescribe.text = MissionString.GetLittleMissionBranchDescribe(GameDataSave.MissionBranchID, GameDataSave.MissionTypeCurrentIndex);
		}
	}

	//任务倒计时
	public void SetMissionTimeRegulator(float seconds)
	{
		// Calling this again restarts the countdown with the new value.
		missionTimeLeft = seconds;
		missionTiming = true;
		labelMissionTime.text = FormatTime(seconds);
		// Hidden while the HUD is off. Show turns the label on later because missionTiming is
		// true.
		labelMissionTime.gameObject.active = isShowing;
	}

	public void DisableMissitonTimeRegulator()
	{
		missionTiming = false;
		labelMissionTime.text = "";
		labelMissionTime.gameObject.active = false;
	}

	//交互按钮
	public void SetUIFollowActive(bool active)
	{
		followActive = active;
		if(!active){
			// Clearing the parameter makes GetCurrentColliderType return Null and FollowClicked do
			// nothing.
			followParam = null;
		}
		buttonFollow.gameObject.SetActiveRecursively(isShowing && active);
	}

	public void SetUIFollowTarget(ColliderParam param, Camera uiCamera, Camera mainCamera)
	{
		// param is dereferenced below, so it must not be null. This does not turn the button on;
		// it appears only if followActive is already true.
		followParam = param;
		followUICamera = uiCamera;
		followMainCamera = mainCamera;
		labelFollow.text = GetFollowWords(param.collideType);
		buttonFollow.gameObject.SetActiveRecursively(isShowing && followActive);
	}

	public ColliderType GetCurrentColliderType()
	{
		if(followParam == null){
			return ColliderType.Null;
		}
		return followParam.collideType;
	}

	static string GetFollowWords(ColliderType type)
	{
		switch(type)
		{
			case ColliderType.MissionMainSender:
			case ColliderType.MissionBranchSender:
				return "Mission";
			case ColliderType.ShootingPractice:
				return "Shooting Practice";
			case ColliderType.QuickDraw:
				return "Quick Draw";
			case ColliderType.HorseRide:
				return "Horse Ride";
			case ColliderType.Dart:
				return "Dart";
			case ColliderType.TwentyOne:
				return "Blackjack";
			case ColliderType.SceneInOut_Bar:
				return "Enter the Bar";
			case ColliderType.SceneInOut_Cell:
				return "Go to the Jail";
			case ColliderType.SceneInOut_Canyon:
				return "Go to the Canyon";
			case ColliderType.SceneInOut_Cemetery:
				return "Go to the Cemetery";
			case ColliderType.SceneInOut_Forest:
				return "Go to the Forest";
			case ColliderType.SceneInOut_Mine:
				return "Go to the Mine";
			case ColliderType.SceneInOut_NoviceVillage:
				return "Go to the Town";
			case ColliderType.NearNpc:
				return "Talk";
			case ColliderType.NearAnimal:
				return "Take";
		}
		// Types that are not listed get an empty label.
		return "";
	}

	//准心跟随
	public void ShowAimFollowTagetUI()
	{
		// Only shows the marker. It moves only after SetAimFollowTarget provides a target.
		objectAimTarget.SetActiveRecursively(isShowing);
	}

	public void HideAimFollowTagetUI()
	{
		// The target is cleared so that a later Show keeps the marker hidden.
		aimFollowTarget = null;
		objectAimTarget.SetActiveRecursively(false);
	}

	public void SetAimFollowTarget(Transform target)
	{
		aimFollowTarget = target;
	}

	//==========教学==========
	public void SetTutorialStep(UIPlayingTutorialStep step)
	{
		isInTutorial = true;
		tutorialStep = step;
		//教学在游戏界面上进行：还没显示时显示出来（只显示这一步要用的按钮）
		if(!isShowing){
			Show(null);
			return;
		}
		UpdateTutorialButtons();
	}

	//教学中只显示这一步要用的按钮
	void UpdateTutorialButtons()
	{
		if(!isShowing){
			return;
		}
		// The reload and follow buttons are never touched here, so their own logic still decides
		// them.
		if(GameDataSave.HasPlayedTutorial || !isInTutorial){
			return;
		}

		// Every flag starts false. A step not in the switch, or Setp_MoveToDest, hides all nine
		// buttons set below, while Step_WalkingToTown shows them all.
		bool shoot = false, horse = false, sprint = false, store = false, map = false, others = false;
		switch(tutorialStep)
		{
			case UIPlayingTutorialStep.Setp_MoveToDest:
				break;
			case UIPlayingTutorialStep.Setp_ShootEnemy:
				shoot = true;
				break;
			case UIPlayingTutorialStep.Step_WaitingClickStore:
				store = true;
				break;
			case UIPlayingTutorialStep.Step_UseKnifeAttack:
			case UIPlayingTutorialStep.Step_EnemyDied:
			case UIPlayingTutorialStep.Step_GoPickDrops:
				shoot = true;
				break;
			case UIPlayingTutorialStep.Step_GetBlood:
				shoot = true;
				map = true;
				break;
			case UIPlayingTutorialStep.Step_CallHorse:
				shoot = true;
				horse = true;
				break;
			case UIPlayingTutorialStep.Step_RidingHorse:
				shoot = true;
				horse = true;
				sprint = true;
				break;
			case UIPlayingTutorialStep.Step_WalkingToTown:
				shoot = true;
				horse = true;
				sprint = true;
				store = true;
				map = true;
				others = true;
				break;
		}
		buttonShoot.gameObject.active = shoot;
		buttonHorse.gameObject.active = horse;
		buttonSprint.gameObject.active = sprint;
		buttonStore.gameObject.active = store;
		buttonMap.gameObject.active = map;
		buttonReplay.gameObject.active = others;
		buttonAchievement.gameObject.active = others;
		buttonCharacter.gameObject.active = others;
		buttonPause.gameObject.active = others;
	}
}
