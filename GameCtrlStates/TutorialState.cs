/*
 * Runs the game controller's tutorial as a sub-state machine kept in
 * entity.m_dGCEdata.m_sCurTutorialState. Enter resets that field to Init, and each Execute call
 * acts on the current value and may move it on. Execute handles the timed and position-based
 * steps: walk to the first target, wait for the tutorial enemy, shoot until the pistol is empty,
 * ride to the second target, play the closing word screens, then finish. OnMessage handles the
 * button and game events between those steps, whatever the current sub-state, updating tutorial
 * overlays and UI steps. Its ClickedMapBack case moves the machine from the message-only
 * WaitingClickButton step into NavRunningToDes. The timers m_tTimeRegulator, m_tTimeRegulator2 and
 * m_tTimeFirstRegulator on the shared data pace the polling, and Exit hides the fence that Init
 * shows.
 */
using UnityEngine;
using GameCtrlStates;
namespace GameCtrlStates
{
    class TutorialState : State<GameCtrlEntity>
    {
        /// <summary>
        /// Lazily created single instance. The constructor is private, so every caller shares this
        /// one object, and all per-run progress must live on the entity's data rather than in
        /// fields here.
        /// </summary>
        static TutorialState instance = null;
        TutorialState()
        { }
        public static TutorialState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TutorialState();
                }
                return instance;
            }
        }
        /// <summary>
        /// Resetting to Init means every entry into this state restarts the tutorial from its first
        /// step, even if an earlier run stopped partway.
        /// </summary>
        public override void Enter(GameCtrlEntity entity)
        {
            entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.Init;
        }
        public override void Execute(GameCtrlEntity entity)
        {
            switch (entity.m_dGCEdata.m_sCurTutorialState)
            {
                // Init runs for one Execute call only. It shows the fence, asks MissionCtrl to
                // generate the enemy, and aims the player at the NV_TutorialMoveTarget1 scene
                // point with a destination effect and swipe hint. It then switches the player's
                // movement to RockCtrl before moving on to RuningToDest.
                case TutorialStates.Init:
                    NoviceVillageSceneReference.GetInstance().objectFenceForTutorial.SetActiveRecursively(true);
                    MissionCtrl.GetInstance().GenerateTutorialEnemy();
                    entity.m_dGCEdata.Destination = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_TutorialMoveTarget1).position;
                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect, new EffectParam(entity.m_dGCEdata.Destination), null);  //特效
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Setp_MoveToDest);
                    GameCtrl.GetInstance().myPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                    
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.SwipeMoveToDes);
                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2);
                    // The 0.2-second period on the second regulator sets how often RuningToDest
                    // checks the player's distance, instead of checking on every frame.
                    entity.m_dGCEdata.m_tTimeRegulator2.ResetPeriodTime(0.2f);
                    entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.RuningToDest;
                    break;
                case TutorialStates.RuningToDest:
                    // The check runs only when the period has ended. ReEnableRegulator then starts
                    // the next 0.2-second period, so bullets are also updated at that same rate.
                    if (entity.m_dGCEdata.m_tTimeRegulator2.IsTimeEnd())
                    {
                        GameCtrl.GetInstance().myPlayer.UpdateBullets();
                        entity.m_dGCEdata.m_tTimeRegulator2.ReEnableRegulator();
                        Vector3 offset = GameCtrl.GetInstance().myPlayer.GetPosition();
                        Vector3 targetPos = entity.m_dGCEdata.Destination;
                        // Zeroing both heights makes only the horizontal distance count, so a
                        // height difference between the player and the marker cannot block
                        // arrival.
                        offset.y = 0; targetPos.y = 0;
                        // 2.25 is 1.5 squared, so arrival means being within 1.5 units
                        // horizontally without taking a square root. For example, a player at (1,
                        // y, 1) against a target at (0, y, 0) gives 2, which counts as arrived,
                        // while (1.2, y, 1) gives 2.44, which does not.
                        if ((offset - targetPos).sqrMagnitude <= 2.25f)  //到达
                        {
                            entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ArriveDest1;
                            AudioController.GetInstance().PlaySound(AudioName.game_ride, 1);
                            // The move-to-target analytics event is sent only when the saved data
                            // says the tutorial has not been played before.
                            if (!GameDataSave.HasPlayedTutorial)
                                 AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_4_move_to_target, 1);
                        }
                    }
                    break;
                // ArriveDest1 lasts one call: it removes the destination effect and hint, then
                // waits for the enemy.
                case TutorialStates.ArriveDest1:
                    GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect, 0);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.Hide();
                    entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.GeneratingEnemy;
                    break;
                case TutorialStates.GeneratingEnemy:
                    // Returning early keeps the machine in GeneratingEnemy until MissionCtrl
                    // exposes a tutorial enemy. This also guards the enemy dereferences in
                    // ReadyToShootEnemy.
                    if (MissionCtrl.GetInstance().TutorialEnemyPlayer == null) return;
                    entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ReadyToShootEnemy;
                    break;
                case TutorialStates.ReadyToShootEnemy:
                    // The enemy is rotated along the vector from its own position to the player,
                    // so it faces the player before it is shown.
                    MissionCtrl.GetInstance().TutorialEnemyPlayer.SetRotation(GameCtrl.GetInstance().myPlayer.GetPosition() - MissionCtrl.GetInstance().TutorialEnemyPlayer.GetPosition());
                    MissionCtrl.GetInstance().TutorialEnemyPlayer.SetActive(true);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Setp_ShootEnemy);
                    // Both the player's aim target and the camera's target point at the enemy's
                    // UpperArm, and the aim-follow UI is tied to the same target.
                    GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer = MissionCtrl.GetInstance().TutorialEnemyPlayer.UpperArm;
                    GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetForCamera = MissionCtrl.GetInstance().TutorialEnemyPlayer.UpperArm;
                    UI_Manage.GetInstance().uiPlayingUICreator.ShowAimFollowTagetUI();
                    UI_Manage.GetInstance().uiPlayingUICreator.SetAimFollowTarget(GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer);  //准心跟随上半身
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShootTheEnemy);
                    // Sends EnemyAttack from this entity to the enemy's own FSM, using the enemy's
                    // m_player ID as receiver.
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), MissionCtrl.GetInstance().TutorialEnemyPlayer.m_player.ID(), FSMMessageType.EnemyAttack);
                    entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShootingEnemy;
                    break;
                case TutorialStates.ShootingEnemy:
                    // The aim target is reapplied on every call while the enemy reference exists.
                    // Once it is null, the last assigned target stays until the Die message clears
                    // it.
                    if (MissionCtrl.GetInstance().TutorialEnemyPlayer != null)  //持续指向当前目标
                        GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer = MissionCtrl.GetInstance().TutorialEnemyPlayer.UpperArm;
                    if (!GameCtrl.GetInstance().myPlayer.CanReloadBullets()) UI_Manage.GetInstance().uiCommon.uiTutorial.HideWords(TutorialWords.Reload);
                    // SaveFlurryBulletFirstShoot makes the first-shot event fire once: the first
                    // call that sees five or fewer pistol bullets sets the flag, and later calls
                    // skip the block.
                    if ((GameDataSave.PistolBullet <= 5) && (!entity.m_dGCEdata.SaveFlurryBulletFirstShoot))   //Save FLurry BulletFisrt Shoot
                    {
                        entity.m_dGCEdata.SaveFlurryBulletFirstShoot = true;
                        AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_5_first_shoot, 1);
                    }
                    // Once the pistol count reaches zero, the tutorial sends the player to the
                    // store. It turns off hits on the player and parks the machine in
                    // WaitingClickButton. InputPool.ClearAll drops input already gathered, so held
                    // or queued presses do not carry into the store step.
                    if (GameDataSave.PistolBullet <= 0)
                    {
                        UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_WaitingClickStore);
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ClickStore);
                        GameCtrl.GetInstance().SetCanHitPlayer(false);
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.WaitingClickButton;
                        InputPool.ClearAll();
                    }
                    break;
                // Execute does nothing here. The store, weapon, kill, pickup and map steps are
                // driven by OnMessage until ClickedMapBack sets NavRunningToDes.
                case TutorialStates.WaitingClickButton:
                    break;
                case TutorialStates.NavRunningToDes:
                    {
                        // The horse-sprint hint is shown once, on the first call where the player
                        // is on the horse. The flag stops it from being shown again.
                        if (!entity.m_dGCEdata.tutorialHasShowHorseSprint && GameCtrl.GetInstance().GetIsOnHorse())
                        {
                            UI_Manage.GetInstance().uiCommon.uiTutorial.HintsSprintHorse();
                            entity.m_dGCEdata.tutorialHasShowHorseSprint = true;
                        }

                        // After the hint is shown, the finger is hidden once: either when the
                        // player is no longer on the horse, or when the sprint button is pressed
                        // while riding. ClickedMapBack clears tutorialHasPressHorseSprint before
                        // this state starts.
                        if (!entity.m_dGCEdata.tutorialHasPressHorseSprint && entity.m_dGCEdata.tutorialHasShowHorseSprint)
                        {
                            if (!GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                UI_Manage.GetInstance().uiCommon.uiTutorial.HideFinger();  //如果玩家没骑
                                entity.m_dGCEdata.tutorialHasPressHorseSprint = true;
                            }
                            else
                            {
                                if (InputPool.buttonHorseSprint)
                                {
                                    UI_Manage.GetInstance().uiCommon.uiTutorial.HideFinger();
                                    entity.m_dGCEdata.tutorialHasPressHorseSprint = true;
                                }
                            }

                        }

                        // The minimap path is recomputed each time m_tTimeFirstRegulator's period
                        // ends, which is 0.2 seconds as set in ClickedMapBack, and only while the
                        // mission allows path drawing. It searches the nav mesh from the
                        // controlled player to the destination using NavMeshAllMask. The path's
                        // corners are drawn when a path is found; otherwise the path is cleared,
                        // so an old one does not stay on the map.
                        if (entity.m_dGCEdata.m_tTimeFirstRegulator.IsTimeEnd() && GameCtrl.GetInstance().GetMissionCanDrawPath())
                        {
                            entity.m_dGCEdata.m_tTimeFirstRegulator.ReEnableRegulator();
                            NavMeshPath path = new NavMeshPath();
                            if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), entity.m_dGCEdata.Destination, GameCtrl.NavMeshAllMask, path))
                            {
                                MiniMapCtrl.Instance.DrawPath(path.corners);
                            }
                            else
                            {
                                MiniMapCtrl.Instance.ClearPath();
                            }
                        }
                        // Arrival is checked each time m_tTimeRegulator's 0.1-second period ends,
                        // that period also being set in ClickedMapBack. This check measures from
                        // m_pCtrlPlayer, while the first walk measured from myPlayer.
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            entity.m_dGCEdata.m_tTimeRegulator.ReEnableRegulator();
                            Vector3 offset = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                            Vector3 targetPos = entity.m_dGCEdata.Destination;
                            offset.y = 0; targetPos.y = 0;
                            // The limit 9 is 3 squared, a 3-unit horizontal radius. For example,
                            // an offset of (2, 2) gives 8 and counts as arrived, while (3, 1)
                            // gives 10 and does not.
                            if ((offset - targetPos).sqrMagnitude <= 9)  //到达目的，这个距离设置为9
                            {
                                // On arrival the black screen effect starts, with a 0.2-second
                                // wait. The destination effect, the ArrivePos minimap hint and the
                                // drawn path are all removed, so none remain after this step.
                                entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ArriveTownPlayingBlackEffect;
                                entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                                GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect, 0);
                                UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                                MiniMapCtrl.Instance.ClearPath();
                                AudioController.GetInstance().PlaySound(AudioName.game_ride, 1);
                                AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_17_move_to_village, 1);
                            }
                        }
                        break;
                    }
                // After the 0.2-second black effect, the controlled player's FSM gets
                // MyCtrl_TutorialWalkToTown, and a 0.1-second pause comes before the first word
                // screen.
                case TutorialStates.ArriveTownPlayingBlackEffect:
                    if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_WalkingToTown);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_TutorialWalkToTown);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.WaitingToShowWords;
                    }
                    break;
                case TutorialStates.WaitingToShowWords:
                    if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Starts a chain of four word screens. Each one gets a 2-second period and
                        // moves to the next.
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsThisIsWest;
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsThisWest);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
                    }
                    break;
                case TutorialStates.ShowWordsThisIsWest:
                    // A word screen advances on either a touch at index 0 that has just begun or
                    // the end of its 2-second period, whichever comes first. A finger that is
                    // already held down does not count, because only TouchPhase.Began is tested.
                    if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsYouNotNew;
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsYouNotNew);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
                    }
                    break;
                case TutorialStates.ShowWordsYouNotNew:
                    if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsButDoYou;
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsButDoYou);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
                    }
                    break;
                case TutorialStates.ShowWordsButDoYou:
                    if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsAndWhat;
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsAndWhat);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
                    }
                    break;
                case TutorialStates.ShowWordsAndWhat:
                    if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // The last screen hands over to the disappear step with a shorter
                        // 0.2-second wait.
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsDisappear;
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_DisappearWords);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                    }
                    break;
                case TutorialStates.ShowWordsDisappear:
                    if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Shows the FinishedAll overlay and a second black effect, then waits
                        // another 0.2 seconds before finishing.
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.PlayingBlackEffect;
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                    }
                    break;
                case TutorialStates.PlayingBlackEffect:
                    if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.TutorialFinished;
                    break;
                // TutorialFinished runs for one call. It equips the pistol ID from the player's
                // saved realtime data and tells the controlled player the tutorial is done. It
                // restores hits on the player and calls GameCtrl.FinishedTutorial. It also shows
                // the playing UI and mission hints and sets up non-permanent NPCs, plus the mini
                // game when its controller exists.
                case TutorialStates.TutorialFinished:
                    MyPlayerRealtimeData _data = MyPlayerLoader.GetMyPlayerRealtimeData();
                    GameCtrl.GetInstance().ChangedWeapon(_data.pistol_ID, true);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_TutorialFinished);
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                      GameCtrl.FinishedTutorial();
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show,null);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.SetHintsActive(MiniMapHintsType.MissionMainPos, null, true);
                    GameCtrl.GetInstance().m_MissionCtrl.InitNoPermanentNpc();
                    if (MiniGameCtrl.GetInstance() != null) MiniGameCtrl.GetInstance().InitMiniGame();
                    // Clearing input stops taps made during the closing screens from reaching
                    // normal play, and the 0.5-second period delays the seven-day panel.
                    InputPool.ClearAll();
                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);
                    entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.Waiting2Show7Day;
                    break;
                case TutorialStates.Waiting2Show7Day:
                    // The sub-state is not changed here, so this block runs again on any later
                    // call once the timer has ended. GameNormalMission is sent with sender -1 to
                    // the controller entity's own ID.
                    if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SevenDaily_Show, null);
                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameNormalMission);
                        GameCtrl.GetInstance().m_MissionCtrl.CheckMissionMainNav();
                    }
                    break;
            }
        }
        /// <summary>
        /// Hides the fence that the Init step turned on. ClickedRideHorse also hides it earlier.
        /// </summary>
        public override void Exit(GameCtrlEntity entity)
        {
            NoviceVillageSceneReference.GetInstance().objectFenceForTutorial.SetActiveRecursively(false);
        }
        /// <summary>
        /// Returns true for each message type listed below and false for all others. No case checks
        /// m_sCurTutorialState, so a message is handled whenever it arrives while this state is
        /// active.
        /// </summary>
        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                // A store click moves the overlay and the shop UI to the step where a weapon must
                // be clicked, and hides the shoot-the-enemy words.
                case FSMMessageType.ClickedButtonStore:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_6_click_store, 1);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopClickWeapon);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.HideWords(TutorialWords.ShootTheEnemy);
                    UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_WaitingClickWeapon);
                    return true;
                case FSMMessageType.ClickedButtonWeapon:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_7_click_weapon, 1);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopScrollWeapon);
                    UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_ScrollWeapon);
                    return true;
                // Reaching the knife in the weapon list only changes the overlay to the buy prompt
                // and sends no analytics event.
                case FSMMessageType.WeaponlistKnifeReached:
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopWaitingClickBuy);
                    return true;
                // After equipping, the shop waits for its back button, and input is cleared so the
                // equip tap is not also read as gameplay input.
                case FSMMessageType.ClickedButtonEquiped:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_9_equip_shotgun, 1);
                    UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_WaitingClickBack);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopWaitingClickBack);
                    InputPool.ClearAll();
                    return true;
                // Leaving the shop saves TutorialStoreFinshed through GameDataSave and prompts a
                // knife attack on the enemy.
                case FSMMessageType.ClickedShopBack:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_10_click_back, 1);
                    UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_Recover);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.UseKnifeAttack);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_UseKnifeAttack);
                    GameDataSave.TutorialStoreFinshed = true;
                    return true;
                // When the enemy dies, both aim targets are cleared and the aim UI hidden, which
                // ends the per-call reapplication in ShootingEnemy.
                case FSMMessageType.Die:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_11_kill_enemy, 1);
                    GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer = null;
                    GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetForCamera = null;
                    UI_Manage.GetInstance().uiPlayingUICreator.HideAimFollowTagetUI();
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.EnmeyDied);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_EnemyDied);
                    return true;
                case FSMMessageType.DropItem:  
                    // extraInfo is unboxed as a Vector3 drop position. A payload of any other type
                    // would throw an InvalidCastException here.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, (Vector3)telegram.extraInfo));
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.GoPickDrops);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_GoPickDrops);
                    return true;
                case FSMMessageType.PickItem:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_12_get_drop, 1);
                    // Picking up the drop removes the ArrivePos marker that DropItem created.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.PickdedBlood);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_GetBlood);
                    return true;
                // Map clicks walk through three steps: open map, use blood, go back.
                case FSMMessageType.ClickedButtonMap:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_13_click_map, 1);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapClickUse);
                    UI_Manage.GetInstance().uiMapCreator.SetTutorialStep(UIMapTutorialStep.Step_ClickUseBlood);
                    return true;
                case FSMMessageType.ClickedMapUseBlood:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_14_click_use_blood, 1);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapClickBack);
                    UI_Manage.GetInstance().uiMapCreator.SetTutorialStep(UIMapTutorialStep.Step_ClickBack);
                    return true;
                case FSMMessageType.ClickedMapBack:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_15_click_back, 1);
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.CallHorse);
                    UI_Manage.GetInstance().uiMapCreator.SetTutorialStep(UIMapTutorialStep.Step_Recoiver);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_CallHorse);
                    // Going back from the map sets the second destination at NV_TutorialRunTarget2
                    // and marks it with an effect and a minimap hint. It starts the 0.2-second
                    // path timer and the 0.1-second arrival timer, then enters NavRunningToDes. It
                    // also saves TutorialMapFinshed.
                    entity.m_dGCEdata.Destination = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_TutorialRunTarget2).position;
                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect, new EffectParam(entity.m_dGCEdata.Destination), null);  //特效
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, entity.m_dGCEdata.Destination));
                    entity.m_dGCEdata.m_tTimeFirstRegulator.ResetPeriodTime(0.2f);
                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                    entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.NavRunningToDes;
                    entity.m_dGCEdata.tutorialHasPressHorseSprint = false;  
                    GameDataSave.TutorialMapFinshed = true;
                    return true;
                case FSMMessageType.ClickedRideHorse:
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_16_click_horse, 1);
                    // The fence is hidden on every ride click. The saved TutorialHasRideHorse flag
                    // then limits the overlay and UI changes to the first ride only.
                    NoviceVillageSceneReference.GetInstance().objectFenceForTutorial.SetActiveRecursively(false);
                    if (GameDataSave.TutorialHasRideHorse == true) return true;
                    GameDataSave.TutorialHasRideHorse = true;
                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.RidingHorse);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_RidingHorse);
                    return true;
            }
            return false;
        }
    }
}
