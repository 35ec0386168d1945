/*
 * Drives the stage of a mission where an NPC follows the player back to a destination. One shared
 * singleton instance serves every MissionEntity, and all progress lives in the entity's
 * m_dMissiondata. Enter resets the sub-state to Init, and each Execute call then advances a switch
 * over m_sCurBringNpcBack. Init looks up the stage data and either waits on local enemies or moves
 * on. JudgeRunToDesOrScene picks an in-scene spot or a scene jump point and sets the minimap hint.
 * The run states refresh the minimap path and check the distance, and TransferNpcFinsh ends the
 * stage. OnMessage moves the sub-state when the last enemy dies or the NPC is reached. m_bTag
 * records whether the follow and run-to messages have already gone out, so they are sent once
 * after Init clears it.
 */
using UnityEngine;

namespace MissionStates
{
    class BringNpcBack : State<MissionEntity>
    {
        /// <summary>
        /// Holds no per-mission data, so one object can serve every entity.
        /// </summary>
        private static BringNpcBack instance;
        private BringNpcBack()
        {
        }

        /// <summary>
        /// Creates the instance on first access and returns that same object on every later access.
        /// </summary>
        public static BringNpcBack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BringNpcBack();
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs when the mission FSM switches into this state, so the next Execute call starts from
        /// Init and reads the stage data again.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.Init;
        }

        /// <summary>
        /// Called repeatedly by the owning FSM, and each call only does the work of the current
        /// sub-state. A sub-state set here takes effect on the following call.
        /// </summary>
        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurBringNpcBack)
            {
                case BringNpcBackStates.Init:
                    {
                        // Cleared so the follow and run-to messages can be sent again for this
                        // stage.
                        entity.m_dMissiondata.m_bTag = false;
                        int missionID = 0;
                        MissionBaseOriData missionBaseData = null;

                        // A mission is either main or branch, and the matching loader gives the
                        // base data. Its mission_IDs entry at MissionTypeCurrentIndex names the
                        // bring-back data for the current stage.
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionID = GameDataSave.ReadMissionMainID();
                            missionBaseData = MissionMainLoader.GetMissionOriData(missionID);
                        }
                        else
                        {
                            missionID = GameDataSave.ReadMissionBranchID();
                            missionBaseData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                        }

                        MissionBringBackOriData missionData = MissionBringBackLoader.GetMissionBringBackOriData(missionBaseData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                        // In the same scene the target is the configured spot. Otherwise it is the
                        // jump point from the current scene toward missionData.gameScene, so the
                        // NPC first heads for the scene exit.
                        if (missionData.gameScene == GameSceneCtrl.GetCurrentScene())
                        {
                            entity.SetTargetPos(ScenePosCtrl.GetInstance().GetScenePos(missionData.scenePosType).position);
                        }
                        else
                        {
                            entity.SetTargetPos(ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), missionData.gameScene).position);
                        }

                        // Enemies only hold the stage back when they are in the current scene. If
                        // they are elsewhere, the check below moves straight on to
                        // JudgeRunToDesOrScene.
                        if (missionData.hasEnemy)
                        {
                            MissionKillEnemyOriData missionKillEnemyData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.kill_enemy_id);

                            if (missionKillEnemyData.gameScene == GameSceneCtrl.GetCurrentScene())
                            {
                                entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.KillingEnemy;
                                // Starts the half-second wait that KillingEnemy checks before it
                                // retries sending the follow messages.
                                entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.5f);

                                var targetPlayer = entity.GetTargetPlayer();

                                // If the NPC already exists, the messages go out now and m_bTag is
                                // set. Otherwise KillingEnemy tries again after the timer.
                                if (targetPlayer != null)
                                {
                                    entity.m_dMissiondata.m_bTag = true;
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_FollowPlayer);
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_RunToDes, entity.m_dMissiondata.m_dTargetPos);
                                }
                            }
                        }

                        // Any path that did not enter KillingEnemy above goes straight to choosing
                        // the destination on the next call.
                        if (entity.m_dMissiondata.m_sCurBringNpcBack != BringNpcBackStates.KillingEnemy)
                            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.JudgeRunToDesOrScene;
                    }
                    break;
                // Reached from Init, or from OnMessage once the last enemy dies. The stage data is
                // looked up again here rather than kept from Init.
                case BringNpcBackStates.JudgeRunToDesOrScene:
                    {
                        int missionID = 0;
                        MissionBaseOriData missionBaseData = null;

                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionID = GameDataSave.ReadMissionMainID();
                            missionBaseData = MissionMainLoader.GetMissionOriData(missionID);
                        }
                        else
                        {
                            missionID = GameDataSave.ReadMissionBranchID();
                            missionBaseData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                        }

                        MissionBringBackOriData missionData = MissionBringBackLoader.GetMissionBringBackOriData(missionBaseData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                        if (missionData.gameScene == GameSceneCtrl.GetCurrentScene())
                        {
                            Vector3 targetPos = ScenePosCtrl.GetInstance().GetScenePos(missionData.scenePosType).position;
                            entity.SetTargetPos(targetPos);
                            // The old ArrivePos hint is removed before a new one is made at the
                            // target, so the hint moves rather than stacking.
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, targetPos));
                            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.RunToTargetDest;
                            // This timer paces the minimap path redraw in both run states.
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);        
                            entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.5f);
                            var targetPlayer = entity.GetTargetPlayer();

                            if (targetPlayer != null)
                            {
                                // Skipped when Init or KillingEnemy has already sent the messages.
                                if (!entity.m_dMissiondata.m_bTag)
                                {
                                    entity.m_dMissiondata.m_bTag = true;
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_FollowPlayer);
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_RunToDes, entity.m_dMissiondata.m_dTargetPos);
                                }
                            }
                        }
                        else
                        {
                            // In a different scene the stored target becomes the jump point toward
                            // the target scene, so the NPC's run and the minimap path both lead to
                            // the exit.
                            entity.SetTargetScene(missionData.gameScene);
                            entity.m_dMissiondata.m_dTargetPos = ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), entity.m_dMissiondata.m_dTargetScene).position;
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), missionData.gameScene).position));

                            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.RunToTargetScene;
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                            entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.5f);

                            var targetPlayer = entity.GetTargetPlayer();

                            if (targetPlayer != null)
                            {
                                if (!entity.m_dMissiondata.m_bTag)
                                {
                                    entity.m_dMissiondata.m_bTag = true;
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_FollowPlayer);
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_RunToDes, entity.m_dMissiondata.m_dTargetPos);
                                }
                            }
                        }

                        // Runs after either branch and overrides the 0.5 s set above. So the first
                        // distance check in RunToTargetDest comes after 0.1 s.
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                    }
                    break;
                // Stays here until OnMessage sees the enemy count reach zero. Meanwhile it polls
                // each timer period so the follow messages go out once the NPC exists.
                case BringNpcBackStates.KillingEnemy:
                    {
                        if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                        {
                            if (!entity.m_dMissiondata.m_bTag)
                            {
                                var targetPlayer = entity.GetTargetPlayer();

                                if (targetPlayer != null)
                                {
                                    entity.m_dMissiondata.m_bTag = true;
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_FollowPlayer);
                                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), targetPlayer.m_player.ID(), FSMMessageType.Mission_RunToDes, entity.m_dMissiondata.m_dTargetPos);
                                }
                                else
                                {
                                    // The NPC is not available yet, so the timer is re-enabled and
                                    // the check runs again next period.
                                    entity.m_dMissiondata.m_tTimeRegulator.ReEnableRegulator();
                                }
                            }
                            else
                            {
                                // The messages are already sent, so the timer is switched off and
                                // this case does nothing more until the sub-state changes.
                                entity.m_dMissiondata.m_tTimeRegulator.DisableRegulator();
                            }
                        }
                    }
                    break;
                case BringNpcBackStates.RunToTargetScene:
                    {
                        // Nothing happens until a target NPC exists, which also keeps
                        // GetTargetPlayer from being dereferenced while null below.
                        if (entity.GetTargetPlayer() == null)
                        {
                            return;
                        }

                        // Sends the follow messages if no earlier sub-state managed to.
                        if (!entity.m_dMissiondata.m_bTag)
                        {
                            entity.m_dMissiondata.m_bTag = true;
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.GetTargetPlayer().m_player.ID(), FSMMessageType.Mission_FollowPlayer);
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.GetTargetPlayer().m_player.ID(), FSMMessageType.Mission_RunToDes, entity.m_dMissiondata.m_dTargetPos);
                        }

                        // While path drawing is allowed, this redraws the minimap route from the
                        // player to the target each timer period. When NavMesh finds no path, the
                        // old route is cleared.
                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            if (GameCtrl.GetInstance().GetMissionCanDrawPath())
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
                        }
                    }
                    break;
                // Same messaging and path upkeep as RunToTargetScene, plus a check for arrival
                // near m_dMissionPlayer.
                case BringNpcBackStates.RunToTargetDest:
                    {
                        if (entity.GetTargetPlayer() == null)
                        {
                            return;
                        }

                        if (!entity.m_dMissiondata.m_bTag)
                        {
                            entity.m_dMissiondata.m_bTag = true;
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.GetTargetPlayer().m_player.ID(), FSMMessageType.Mission_FollowPlayer);
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.GetTargetPlayer().m_player.ID(), FSMMessageType.Mission_RunToDes, entity.m_dMissiondata.m_dTargetPos);
                        }

                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            if (GameCtrl.GetInstance().GetMissionCanDrawPath())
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
                        }

                        // The distance check ignores height because both y values are zeroed, and
                        // sqrMagnitude < 25 means within 5 units on the ground. For example, the
                        // player at (3, 0, 4) with m_dMissionPlayer at the origin gives 9 + 16 =
                        // 25, which is not below 25, so it keeps waiting.
                        if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                        {
                            if (entity.m_dMissiondata.m_dMissionPlayer != null)
                            {
                                Vector3 npcPos = entity.m_dMissiondata.m_dMissionPlayer.GetPosition();
                                Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                                npcPos.y = 0;
                                playerPos.y = 0;

                                if ((playerPos - npcPos).sqrMagnitude < 25.0f)
                                {
                                    entity.m_dMissiondata.m_dMissionPlayer.PlayTalkAni();
                                    // Leaving this sub-state stops the checks. The brought NPC is
                                    // sent to run to m_dMissionPlayer, and Mission_ReachMissionNPC
                                    // later moves the state to TransferNpcFinsh.
                                    entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.WaitingNpc2MissionPlayer;
                                    MessageDispatcher.Instance.DispatchMsg(-1, entity.GetTargetPlayer().m_player.ID(), FSMMessageType.Mission_RunToMissionNPC, entity.m_dMissiondata.m_dMissionPlayer);
                                }
                            }
                        }
                    }
                    break;
                // Does nothing until OnMessage receives Mission_ReachMissionNPC.
                case BringNpcBackStates.WaitingNpc2MissionPlayer:
                    {

                    }
                    break;
                // Clears the route and the arrival hint, then reports the stage finished to
                // MissionCtrl.
                case BringNpcBackStates.TransferNpcFinsh:
                    {
                        MiniMapCtrl.Instance.ClearPath();
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                        MissionCtrl.GetInstance().FinishedSmallStage();
                    }
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        /// <summary>
        /// Enemy kills return true. Mission_ReachMissionNPC changes the sub-state but then returns
        /// false, like any message not listed.
        /// </summary>
        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                    {
                        // extraInfo carries the killed PlayerBase, and the cast throws if it holds
                        // another type.
                        PlayerBase targetPlayer = (PlayerBase)telegram.extraInfo;

                        // Only enemies tracked by this entity count toward daily mission progress
                        // and refresh the mission button, but DeleteEnemy runs either way.
                        if (entity.ContainEnemy(targetPlayer))
                        {
                            DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(targetPlayer);
                            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
                        }

                        entity.DeleteEnemy(targetPlayer);

                        // Once no enemies remain, the next Execute picks the destination, whatever
                        // sub-state was current.
                        if (entity.GetEnemyLeft() <= 0)
                        {
                            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.JudgeRunToDesOrScene;
                        }
                    }
                    return true;
                case FSMMessageType.Mission_ReachMissionNPC:
                    {
                        entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.TransferNpcFinsh;
                    }
                    break;
            }
            return false;
        }
    }
}
