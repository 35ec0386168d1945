/*
 * Four singleton states for the mission state machine, each run against a MissionEntity. Every
 * state keeps its own sub-step enum inside entity.m_dMissiondata: Enter resets it to Init, Execute
 * advances it once per tick, and OnMessage jumps between sub-steps when telegrams arrive. The
 * states share the fields of m_dMissiondata: the sub-step values, the two time regulators, the
 * m_bTag flag, the target horse or NPC, and the target position and scene. Most of them look up
 * the current mission the same way: main or branch mission data, indexed by
 * GameDataSave.MissionTypeCurrentIndex. Finishing is reported to MissionCtrl, through
 * WinOneSmallGame or FinishedSmallStage.
 */
using UnityEngine;

namespace MissionStates
{
    /// <summary>
    /// 小游戏玩耍状态
    /// </summary>
    class PlaySmallGameState : State<MissionEntity>
    {
        /// <summary>
        /// One instance is shared by every entity that uses this state, so it holds no progress of
        /// its own; all progress lives in entity.m_dMissiondata.
        /// </summary>
        private static PlaySmallGameState instance = null;

        /// <summary>
        /// The constructor is private, so the only way to get this state is through Instance.
        /// </summary>
        private PlaySmallGameState()
        {
        }

        public static PlaySmallGameState Instance
        {

            get
            {
                // The instance is created on the first read and the same object is returned after
                // that.
                if (instance == null)
                {
                    instance = new PlaySmallGameState();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Resetting to Init means every entry into this state places the mini-map hint again,
            // even after an earlier visit.
            entity.m_dMissiondata.m_sCurSmallGameState = SmallGameStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            // Init does its work once and moves to Playing. Playing does nothing per tick, so
            // leaving this state depends on OnMessage and on whoever changes the machine's state.
            switch (entity.m_dMissiondata.m_sCurSmallGameState)
            {
                case SmallGameStates.Init:
                    {
                        int missionId = 0;
                        MissionBaseOriData missionOriData = null;
                        // ReceivedCurMissionMain picks the main-mission table; otherwise the
                        // branch table is used. Both tables return a MissionBaseOriData whose
                        // mission_IDs list holds one entry per stage.
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionId = GameDataSave.ReadMissionMainID();
                            missionOriData = MissionMainLoader.GetMissionOriData(missionId);
                        }
                        else
                        {
                            missionId = GameDataSave.ReadMissionBranchID();
                            missionOriData = MissionBranchLoader.GetMissionBranchOriData(missionId);
                        }
                        // MissionTypeCurrentIndex picks the current stage's entry. For example,
                        // with mission_IDs = [a, b, c] and index 1, the small-game config for b is
                        // loaded.
                        MissionSmallGameOriData missionSmallGameOriData = MissionSmallGameLoader.GetMissionSmallGameOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                        // targetPos is only filled in through the ref argument. A hint is created
                        // only when the position controller exists and its getter returns true.
                        Vector3 targetPos = Vector3.zero;
                        // A miniGameType not listed in this switch places no hint, but the code
                        // still moves on to Playing.
                        switch (missionSmallGameOriData.miniGameType)
                        {
                            case MiniGameType.Dart:
                                // GetInstance is called twice, once for the null check and once
                                // for the position lookup.
                                if (DartPosCtrl.GetInstance() != null && DartPosCtrl.GetInstance().GetMissionReceivePos(ref targetPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                                }
                                break;
                            case MiniGameType.HorseRide:
                                if (HorseRidePosCtrl.GetInstance() != null && HorseRidePosCtrl.GetInstance().GetMissionReceivePos(ref targetPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                                }
                                break;
                            case MiniGameType.QuickDraw:
                                if (QuickDrawPosCtrl.GetInstance() != null && QuickDrawPosCtrl.GetInstance().GetMissionReceivePos(ref targetPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                                }
                                break;
                            case MiniGameType.ShootPractice:
                                // Shooting practice reads its position with GetSpMissionPos,
                                // unlike the other games, which use GetMissionReceivePos.
                                if (ShootPracticePosCtrl.GetInstance() != null && ShootPracticePosCtrl.GetInstance().GetSpMissionPos(ref targetPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                                }
                                break;
                            case MiniGameType.TwentyOne:
                                if (TwentyOnePosCtrl.GetInstance() != null && TwentyOnePosCtrl.GetInstance().GetMissionReceivePos(ref targetPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                                }
                                break;
                        }
                        // This runs whether or not a hint was placed, so Init is never repeated
                        // while the state stays active.
                        entity.m_dMissiondata.m_sCurSmallGameState = SmallGameStates.Playing;
                    }
                    break;
                case SmallGameStates.Playing:
                    break;
            }

        }

        public override void Exit(MissionEntity entity)
        {
            // Removes the ArrivePos hint that Init may have created, so it does not stay on the
            // mini-map after leaving.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            // Returning true reports the telegram as handled by this state.
            FSMMessageType msg = telegram.msg;
            switch (msg)
            {
                case FSMMessageType.Mission_SmallGameWin:
                    {
                        // extraInfo is converted to int and then to MiniGameType, telling the
                        // mission controller which game was won.
                        GameCtrl.GetInstance().m_MissionCtrl.WinOneSmallGame((MiniGameType)(int)telegram.extraInfo);
                        return true;
                    }
            }
            // Any other message is reported as not handled.
            return false;
        }


    }

    /// <summary>
    /// 找马任务
    /// </summary>
    class FindHorseState : State<MissionEntity>
    {
        /// <summary>
        /// Shared singleton, like the other states; all horse-finding progress is stored on the
        /// entity.
        /// </summary>
        private static FindHorseState instance = null;

        private FindHorseState()
        {
        }

        public static FindHorseState Instance
        {

            get
            {
                if (instance == null)
                {
                    instance = new FindHorseState();
                }
                return instance;
            }
        }

        /// <summary>
        /// Clears any horse-button presses made earlier, so an old press does not count as soon as
        /// the state starts.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.Init;
            InputPool.ClearHorseButtons();
        }

        public override void Execute(MissionEntity entity)
        {

            // Sub-steps run Init, then FindingAnimal, then ReadyToGetOn, then GettingOnHorse;
            // Finished is set only by the Mission_FinishedGetOnHorse message.
            switch (entity.m_dMissiondata.m_sCurFindHorseState)
            {
                case FindHorseStates.Init:
                    // When no target was assigned beforehand, the player's own horse becomes the
                    // target.
                    if (entity.m_dMissiondata.m_dTargetPlayer == null)
                    {
                        entity.m_dMissiondata.m_dTargetPlayer = GameCtrl.GetInstance().myHorse;
                    }
                    // Clears the buttons a second time, so a press made between Enter and the
                    // first Execute is also dropped.
                    InputPool.ClearHorseButtons();
                    // The distance check that shows the floating button runs every 0.3 s. m_bTag
                    // records whether that button is shown now and starts out false.
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.3f);
                    entity.m_dMissiondata.m_bTag = false;
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.FindingAnimal;
                    break;
                case FindHorseStates.FindingAnimal:
                    // A button press is checked on every tick, while the proximity UI only updates
                    // when the regulator fires.
                    if (InputPool.buttonOnHorse)
                    {
                        InputPool.ClearHorseButtons();
                        Vector3 targetPostion = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                        Vector3 playerPosition = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        // Heights are zeroed so only the ground-plane (XZ) distance counts.
                        targetPostion.y = 0;
                        playerPosition.y = 0;
                        float multiDistance = (targetPostion - playerPosition).sqrMagnitude;
                        // The threshold is on the squared distance, so 5 means a radius of about
                        // 2.24 units. For example, dx=2, dz=1 gives 5 and mounting starts; dx=2,
                        // dz=1.1 gives 5.21 and the can't-ride hint is shown.
                        if (multiDistance <= 5)
                        {
                            entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.ReadyToGetOn;
                        }
                        else
                        {
                            // When the player is too far, a fading hint is shown and the sub-step
                            // stays FindingAnimal, so the player can press again.
                            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionFindHorseCanNotRide);
                        }
                    }
                    else if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Rearms the regulator, so this proximity check repeats every period
                        // rather than once.
                        entity.m_dMissiondata.m_tTimeRegulator.ReEnableRegulator();
                        if (entity.m_dMissiondata.m_dTargetPlayer != null)
                        {
                            Vector3 targetPostion = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                            Vector3 playerPosition = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                            targetPostion.y = 0;
                            playerPosition.y = 0;
                            float multiDistance = (targetPostion - playerPosition).sqrMagnitude;
                            // m_bTag turns the check into edge detection: the button is shown once
                            // when the player enters range and hidden once on leaving, not on
                            // every check.
                            if (multiDistance <= 5 && entity.m_dMissiondata.m_bTag == false)
                            {
                                entity.m_dMissiondata.m_bTag = true;
                                entity.m_dMissiondata.m_dTargetPlayer.PlayIdleAdd();
                                // The floating button is typed NearAnimal and anchored to the
                                // horse's UpperArm. It is placed on screen using both the UI
                                // camera and the main camera.
                                ColliderParam clickCarcaseParam = new ColliderParam();
                                clickCarcaseParam.collideType = ColliderType.NearAnimal;
                                clickCarcaseParam.followPoint = entity.m_dMissiondata.m_dTargetPlayer.UpperArm;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(clickCarcaseParam, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                            }
                            else if (multiDistance > 5 && entity.m_dMissiondata.m_bTag == true)
                            {
                                entity.m_dMissiondata.m_bTag = false;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                            }
                        }
                    }
                    break;
                case FindHorseStates.ReadyToGetOn:
                    // Hides the floating button and removes the hint attached to the horse's root
                    // before the mount begins.
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetPlayer.Root);
                    // Asks the controlled player's own state machine to mount. GettingOnHorse then
                    // waits for Mission_FinishedGetOnHorse.
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_GetOnHorse);
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.GettingOnHorse;
                    break;
                // GettingOnHorse and Finished do nothing per tick; they only wait for messages.
                case FindHorseStates.GettingOnHorse:
                    break;
                case FindHorseStates.Finished:
                    break;
            }
        }

        /// <summary>
        /// Nothing to clean up here: the floating button and the hint were already removed in
        /// ReadyToGetOn.
        /// </summary>
        public override void Exit(MissionEntity entity)
        {
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            FSMMessageType msg = telegram.msg;
            switch (msg)
            {
                // Clicking the floating button goes straight to mounting, skipping the distance
                // test, because the button is only shown while the player is in range.
                case FSMMessageType.Mission_ClickAnimalButton:
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.ReadyToGetOn;
                    return true;
                case FSMMessageType.Mission_FinishedGetOnHorse:
                    // Marks the sub-step Finished and reports the stage done. The break means this
                    // handled message still returns false.
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.Finished;
                    MissionCtrl.GetInstance().FinishedSmallStage();
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// 和马匹玩耍状态（带回马匹）
    /// </summary>
    class BringHorseBack : State<MissionEntity>
    {
        /// <summary>
        /// Shared singleton; the delivery progress and the two completion flags are kept on the
        /// entity.
        /// </summary>
        private static BringHorseBack instance = null;

        private BringHorseBack()
        {
        }

        public static BringHorseBack Instance
        {

            get
            {
                if (instance == null)
                {
                    instance = new BringHorseBack();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Every entry starts at Init, which works out where the horse must be taken.
            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            // Main path: Init, then RunToTargetScene or RunToTargetDest, then ReadyToGetOffHorse,
            // then GettingOffHorse, then PlayingBlackEffect, then IsTouchingHorse, then
            // PlayingBlackEffect2Finsih, then TransferHorseFinsh. Dismounting on the way detours
            // through FindingAnimal, ReadyToGetOn and GettingOnHorse, then back to Init.
            switch (entity.m_dMissiondata.m_sCurBringHorseBack)
            {
                case BringHorseBackStates.Init:
                    {
                        int missionId = 0;
                        MissionBaseOriData missionOriData = null;
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionId = GameDataSave.ReadMissionMainID();
                            missionOriData = MissionMainLoader.GetMissionOriData(missionId);
                        }
                        else
                        {
                            missionId = GameDataSave.ReadMissionBranchID();
                            missionOriData = MissionBranchLoader.GetMissionBranchOriData(missionId);
                        }
                        // Loads the arrive-destination config for the current stage, looked up the
                        // same way as in PlaySmallGameState.
                        MissionArriveDesOriData missionArriveDesOriData = MissionArriveDesLoader.GetMissionArriveDesOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                      
                        //判断是否是在当前场景，如果是，直接设置目标点
                        if (missionArriveDesOriData.gameScene == GameSceneCtrl.GetCurrentScene())
                        {
                            // The destination is in the loaded scene, so its scene position
                            // becomes both the entity target and the mini-map hint.
                            Vector3 targetPos = ScenePosCtrl.GetInstance().GetScenePos(missionArriveDesOriData.scenePosType).position;
                            entity.SetTargetPos(targetPos);//设置场景内目标点
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.RunToTargetDest;
                            //起点非场景点的时候，开局时间为0，所以需要设置延迟才能进行寻路
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        }
                        else
                        {
                            // SetTargetScene has to run first, because the next line reads
                            // m_dTargetScene to find the jump point from the current scene.
                            entity.SetTargetScene(missionArriveDesOriData.gameScene);
                            // In another scene, the target becomes the jump point that leads
                            // there, so the path and hint guide the player to the scene exit.
                            entity.m_dMissiondata.m_dTargetPos = ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), entity.m_dMissiondata.m_dTargetScene).position;
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), missionArriveDesOriData.gameScene).position));
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.RunToTargetScene;
                            //起点非场景点的时候，开局时间为0，所以需要设置延迟才能进行寻路
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        }

                        // The near-NPC check in RunToTargetDest waits on this 0.1 s regulator.
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.1f);

                        // Both completion flags are cleared so the final handoff waits for fresh
                        // Mission_TouchAniFinish and Mission_GetOffFinish messages.
                        entity.m_dMissiondata.FinishedTouchHorse = false;
                        entity.m_dMissiondata.FinishedGetOffHorse = false;
                        entity.m_dMissiondata.m_bTag = false;

                    }
                    break;
                case BringHorseBackStates.FindingAnimal:
                    // This is the same mounting logic as FindHorseState.FindingAnimal, reached
                    // only after a GetOffHorse message during delivery.
                    if (InputPool.buttonOnHorse)
                    {
                        InputPool.ClearHorseButtons();
                        Vector3 targetPostion = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                        Vector3 playerPosition = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        targetPostion.y = 0;
                        playerPosition.y = 0;
                        float multiDistance = (targetPostion - playerPosition).sqrMagnitude;
                        // Squared XZ distance of 5 or less (radius about 2.24) lets the player
                        // remount.
                        if (multiDistance <= 5)
                        {
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.ReadyToGetOn;
                        }
                        else
                        {
                            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionFindHorseCanNotRide);
                        }
                    }
                    else if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dMissiondata.m_tTimeRegulator.ReEnableRegulator();
                        if (entity.m_dMissiondata.m_dTargetPlayer != null)
                        {
                            Vector3 targetPostion = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                            Vector3 playerPosition = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                            targetPostion.y = 0;
                            playerPosition.y = 0;
                            float multiDistance = (targetPostion - playerPosition).sqrMagnitude;
                            // m_bTag shows the floating button once when the player enters range
                            // and hides it once on leaving.
                            if (multiDistance <= 5 && entity.m_dMissiondata.m_bTag == false)
                            {
                                entity.m_dMissiondata.m_bTag = true;
                                entity.m_dMissiondata.m_dTargetPlayer.PlayIdleAdd();
                                ColliderParam clickCarcaseParam = new ColliderParam();
                                clickCarcaseParam.collideType = ColliderType.NearAnimal;
                                clickCarcaseParam.followPoint = entity.m_dMissiondata.m_dTargetPlayer.UpperArm;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(clickCarcaseParam, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                            }
                            else if (multiDistance > 5 && entity.m_dMissiondata.m_bTag == true)
                            {
                                entity.m_dMissiondata.m_bTag = false;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                            }
                        }
                    }
                    break;
                case BringHorseBackStates.ReadyToGetOn:
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                    // Removes the hint attached to the horse's root; the mount itself is requested
                    // next.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetPlayer.Root);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_GetOnHorse);
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.GettingOnHorse;
                    break;
                // Waits for Mission_FinishedGetOnHorse, which sends the state back to Init to
                // compute the route again.
                case BringHorseBackStates.GettingOnHorse:
                    break;
                case BringHorseBackStates.RunToTargetScene:
                    // The path is redrawn only after the first regulator fires and GameCtrl allows
                    // drawing. The regulator is rearmed each time, so the route is refreshed
                    // periodically.
                    if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd() && GameCtrl.GetInstance().GetMissionCanDrawPath())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        NavMeshPath path = new NavMeshPath();
                        // NavMesh.CalculatePath returns false when no path is found; the old line
                        // is then cleared, not left stale. This sub-step never changes the
                        // sub-step itself.
                        if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, path))
                        {
                            MiniMapCtrl.Instance.DrawPath(path.corners);
                        }
                        else
                        {
                            MiniMapCtrl.Instance.ClearPath();
                        }
                    }
                    break;
                case BringHorseBackStates.RunToTargetDest:
                    // Same periodic path refresh as RunToTargetScene, aimed at the in-scene
                    // destination.
                    if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd() && GameCtrl.GetInstance().GetMissionCanDrawPath())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        NavMeshPath path = new NavMeshPath();
                        if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, path))
                        {
                            MiniMapCtrl.Instance.DrawPath(path.corners);
                        }
                        else
                        {
                            MiniMapCtrl.Instance.ClearPath();
                        }
                    }
                    // Arrival counts only after the 0.1 s regulator has fired, while a mission NPC
                    // exists and the player is still mounted.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd() && entity.m_dMissiondata.m_dMissionPlayer != null && GameCtrl.GetInstance().GetIsOnHorse())
                    {
                        Vector3 npcPosition = entity.m_dMissiondata.m_dMissionPlayer.GetPosition();
                        Vector3 playerPosition = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        npcPosition.y = 0;
                        playerPosition.y = 0;
                        // A squared distance under 16 means within 4 units on the ground plane.
                        // For example, dx=3, dz=2 gives 13, so the handoff starts.
                        if ((playerPosition - npcPosition).sqrMagnitude < 16.0f)
                        {
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.ReadyToGetOffHorse;
                        }
                    }
                    break;
 

                case BringHorseBackStates.ReadyToGetOffHorse:    //提炼马信息，触发摸马动画，触发摸头动画
                    // Clears the route and the destination hint, since the destination has been
                    // reached.
                    MiniMapCtrl.Instance.ClearPath();
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
                    // Mission_TransferHorse is sent to both the controlled player and the NPC's
                    // player. The sub-step then waits in GettingOffHorse for Mission_ArrivePos.
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_TransferHorse);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.m_dMissiondata.m_dMissionPlayer.m_player.ID(), FSMMessageType.Mission_TransferHorse);
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.GettingOffHorse;
                    break;
                case BringHorseBackStates.GettingOffHorse:
                    break;
                case BringHorseBackStates.PlayingBlackEffect:
                    // After the regulator set by Mission_ArrivePos fires, the NPC is told to play
                    // its touch animation. The state then waits in IsTouchingHorse.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        //触发摸马动画
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.m_dMissiondata.m_dMissionPlayer.m_player.ID(), FSMMessageType.Mission_PlayTouchAni);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.IsTouchingHorse;
                    }
                    break;
                case BringHorseBackStates.IsTouchingHorse:
                    break;
                case BringHorseBackStates.PlayingBlackEffect2Finsih:
                    // Starts 0.2 s after both the touch animation and the dismount have finished.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        //结束动作，提炼马信息，触发摸马动画，触发摸头动画
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_BringHorseFinished);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.m_dMissiondata.m_dMissionPlayer.m_player.ID(), FSMMessageType.Mission_BringHorseFinished);
                        //场景中创建马匹
                        entity.GenerateNewHorse(GameCtrl.GetInstance().myHorse);

                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.TransferHorseFinsh;
                    }
                    break;
                case BringHorseBackStates.TransferHorseFinsh:
                    // Calls FinishedSmallStage on every tick spent in this sub-step, since no
                    // later sub-step is set here.
                    MissionCtrl.GetInstance().FinishedSmallStage();
                    break;
            }
        }

        /// <summary>
        /// Exit removes nothing; the route and hint are cleared in ReadyToGetOffHorse.
        /// </summary>
        public override void Exit(MissionEntity entity)
        {

        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            FSMMessageType msg = telegram.msg;
            switch (msg)
            {
                case FSMMessageType.Mission_DestinationArrive:
                    // A destination-arrive message is swallowed as handled, because arrival is
                    // detected by the distance check instead.
                    return true; //目的地过时，不用处理
                case FSMMessageType.GetOffHorse:
                    // Dismounting during delivery shows the must-ride hint and resets the button
                    // presses, the 0.3 s regulator and m_bTag. This restarts the mounting search
                    // from scratch.
                    UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionFindHorseMustRide);
                    InputPool.ClearHorseButtons();
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.3f);
                    entity.m_dMissiondata.m_bTag = false;
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.FindingAnimal;
                    return true;
                case FSMMessageType.Mission_ClickAnimalButton:
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.ReadyToGetOn;
                    return true;
                case FSMMessageType.Mission_FinishedGetOnHorse:
                    // Going back to Init recomputes the target and restarts the path regulators
                    // after remounting. The break makes the return value false.
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.Init;
                    break;
                case FSMMessageType.Mission_ArrivePos:
                    // Rearms the regulator with a period of -1 before PlayingBlackEffect, which
                    // waits on IsTimeEnd.
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(-1f);
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.PlayingBlackEffect;
                    return true;
                case FSMMessageType.Mission_TouchAniFinish:
                    // The two finish messages can arrive in either order. Whichever comes second
                    // sees the other flag already set and starts the 0.2 s wait; for example,
                    // GetOffFinish first only sets its flag, then TouchAniFinish advances the
                    // state.
                    entity.m_dMissiondata.FinishedTouchHorse = true;
                    if (entity.m_dMissiondata.FinishedGetOffHorse)
                    {
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.PlayingBlackEffect2Finsih;
                    }
                    break;
                case FSMMessageType.Mission_GetOffFinish:
                    // Mirror of the touch-finished case, so the handoff waits for both events
                    // whatever their order.
                    entity.m_dMissiondata.FinishedGetOffHorse = true;
                    if (entity.m_dMissiondata.FinishedTouchHorse)
                    {
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.PlayingBlackEffect2Finsih;
                    }
                    break;


            }
            // Every case that ends with break, not return true, also reaches this false.
            return false;

        }
    }

    /// <summary>
    /// 找码装备任务
    /// </summary>
    class BringBootyBack : State<MissionEntity>
    {
        /// <summary>
        /// Shared singleton; the carried item is tracked only through the entity's target position
        /// and NPC.
        /// </summary>
        private static BringBootyBack instance = null;

        private BringBootyBack()
        {
        }

        public static BringBootyBack Instance
        {

            get
            {
                if (instance == null)
                {
                    instance = new BringBootyBack();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Each entry starts at Init, which finds the delivery point.
            entity.m_dMissiondata.m_sCurBringBootyBack = BringBootyBackStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurBringBootyBack)
            {
                // Flow is Init, then RunToTargetDest, then TransferBootyFinsh; no message changes
                // it.
                case BringBootyBackStates.Init:
                    {
                        //玩家就相当于这个物体，就像玩家背着马匹回去一样

                        MissionUnlockType missionType = MissionUnlockType.Branch;
                        int missionId = 0;
                        MissionBaseOriData missionOriData = null;
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionId = GameDataSave.ReadMissionMainID();
                            missionOriData = MissionMainLoader.GetMissionOriData(missionId);
                            missionType = MissionUnlockType.Main;
                        }
                        else
                        {
                            missionId = GameDataSave.ReadMissionBranchID();
                            missionOriData = MissionBranchLoader.GetMissionBranchOriData(missionId);
                            missionType = MissionUnlockType.Branch;
                        }
                        // The bring-back config is read for the current stage, and its
                        // scenePosType is looked up in the current scene only, with no
                        // scene-change step.
                        MissionBringBackOriData misssionBringBackOriData = MissionBringBackLoader.GetMissionBringBackOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                        Vector3 targetPos = ScenePosCtrl.GetInstance().GetScenePos(misssionBringBackOriData.scenePosType).position;
                        entity.SetTargetPos(targetPos);//设置场景内目标点
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                        // The first regulator delays and repeats the route drawing. The 0.1 s
                        // regulator is also rearmed here.
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                        entity.m_dMissiondata.m_sCurBringBootyBack = BringBootyBackStates.RunToTargetDest;
                    }
                    break;
                case BringBootyBackStates.RunToTargetDest:
                    // Same periodic route redraw as in BringHorseBack, clearing the line when no
                    // NavMesh path is found.
                    if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd() && GameCtrl.GetInstance().GetMissionCanDrawPath())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        NavMeshPath path = new NavMeshPath();
                        if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, path))
                        {
                            MiniMapCtrl.Instance.DrawPath(path.corners);
                        }
                        else
                        {
                            MiniMapCtrl.Instance.ClearPath();
                        }
                    }

                    // Unlike horse delivery, this check runs on every tick and does not require
                    // riding.
                    if (entity.m_dMissiondata.m_dMissionPlayer != null)
                    {
                        Vector3 npcPosition = entity.m_dMissiondata.m_dMissionPlayer.GetPosition();
                        Vector3 playerPosition = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        npcPosition.y = 0;
                        playerPosition.y = 0;
                        // A squared distance under 9 means within 3 units on the ground plane. For
                        // example, dx=2, dz=2 gives 8, which completes the delivery.
                        if ((playerPosition - npcPosition).sqrMagnitude < 9.0f)
                        {
                            entity.m_dMissiondata.m_sCurBringBootyBack = BringBootyBackStates.TransferBootyFinsh;
                        }
                    }
                    break;

                case BringBootyBackStates.TransferBootyFinsh:
                    // Clears the route and the destination hint, then reports the stage finished
                    // on every tick spent in this sub-step.
                    MiniMapCtrl.Instance.ClearPath();
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
                    MissionCtrl.GetInstance().FinishedSmallStage();
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            // This state reacts to no telegrams; its progress depends only on distance.
            return false;
        }
    }
}
