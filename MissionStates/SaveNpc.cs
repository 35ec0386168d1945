/*
 * Runs a mission stage where the player reaches an NPC and confirms the rescue, using one shared
 * singleton with its sub-state kept on the entity. Init picks KillingEnemy or FindngNpc from the
 * stage's hasEnemy flag. In both, the NPC turns to face the player each timer period. In
 * FindngNpc, coming close also plays a talk animation and a sound and shows a follow UI anchored
 * to the NPC's upper arm. OnMessage advances on the last enemy kill and on
 * Mission_ClickAnimalButton, which leads to Finish, while Mission_Giveuped tidies the UI. m_bTag
 * tracks whether that follow UI is showing.
 */
using UnityEngine;

namespace MissionStates
{
    class SaveNpc : State<MissionEntity>
    {
        /// <summary>
        /// Holds no per-mission data, so every entity shares this one object.
        /// </summary>
        private static SaveNpc instance;
        private SaveNpc()
        {
        }

        public static SaveNpc Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SaveNpc();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Restarting at Init makes the next Execute read the stage data and clear m_bTag.
            entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurSaveNpcStates)
            {
                case SaveNpcStates.Init:
                    {
                        entity.m_dMissiondata.m_bTag = false;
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

                        MissionFindGoodsOriData missionData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionBaseData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                        if (missionData.hasEnemy)
                        {
                            // Both branches start a 0.1 s timer, so the NPC begins facing the
                            // player almost at once.
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.1f);
                            entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.KillingEnemy;
                        }
                        else
                        {
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.1f);
                            entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.FindngNpc;
                        }
                    }
                    break;
                case SaveNpcStates.KillingEnemy:
                    {
                        // Waits until the target NPC exists before turning it.
                        if (entity.m_dMissiondata.m_dTargetPlayer == null)
                        {
                            return;
                        }

                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            // Re-enabled first so the turn repeats each period rather than
                            // stopping after one.
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();

                            Vector3 targetPos = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                            Vector3 myPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                            // Heights are zeroed, so the direction given to RotateToDir lies flat
                            // on the ground.
                            targetPos.y = 0;
                            myPos.y = 0;

                            entity.m_dMissiondata.m_dTargetPlayer.RotateToDir(myPos - targetPos);
                        }
                    }
                    break;
                case SaveNpcStates.FindngNpc:
                    {
                        if (entity.m_dMissiondata.m_dTargetPlayer == null)
                        {
                            return;
                        }

                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();

                            Vector3 targetPos = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                            Vector3 myPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                            targetPos.y = 0;
                            myPos.y = 0;

                            entity.m_dMissiondata.m_dTargetPlayer.RotateToDir(myPos - targetPos);

                            // sqrMagnitude 4.5 is about 2.12 units on the ground. For example, an
                            // offset of (1.5, 0, 1.5) gives 2.25 + 2.25 = 4.5 and counts as near.
                            // m_bTag makes each branch fire once per crossing instead of every
                            // period.
                            if ((targetPos - myPos).sqrMagnitude <= 4.5f && !entity.m_dMissiondata.m_bTag)
                            {
                                entity.m_dMissiondata.m_bTag = true;

                                entity.m_dMissiondata.m_dTargetPlayer.PlayTalkAni();

                                AudioController.GetInstance().PlaySound(AudioName.npc_man_talk, 1.0f);

                                // The follow UI tracks UpperArm and is positioned using both the
                                // UI camera and the main camera.
                                ColliderParam missionPosData = new ColliderParam();
                                missionPosData.collideType = ColliderType.NearNpc;
                                missionPosData.followPoint = entity.m_dMissiondata.m_dTargetPlayer.UpperArm;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(missionPosData, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                            }
                            else if ((targetPos - myPos).sqrMagnitude > 4.5f && entity.m_dMissiondata.m_bTag)
                            {
                                // Moving back out hides the UI and clears m_bTag, so the next
                                // approach shows it again.
                                entity.m_dMissiondata.m_bTag = false;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                            }
                        }
                    }
                    break;
                case SaveNpcStates.Finish:
                    {
                        // Reads Root from GetTargetPlayer without a null check, so the NPC must
                        // exist when Finish runs.
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.GetTargetPlayer().Root, true);
                        UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                        MissionCtrl.GetInstance().FinishedSmallStage();
                    }
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                    {
                        PlayerBase targetPlayer = (PlayerBase)telegram.extraInfo;

                        if (entity.ContainEnemy(targetPlayer))
                        {
                            DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(targetPlayer);
                            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
                        }

                        entity.DeleteEnemy(targetPlayer);

                        if (entity.GetEnemyLeft() <= 0)
                        {
                            // After the last kill, the first facing and distance check in
                            // FindngNpc comes after 0.5 s.
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                            entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.FindngNpc;
                        }

                        return true;
                    }
                // The confirm button sets Finish whatever the current sub-state is, and the next
                // Execute completes the stage.
                case FSMMessageType.Mission_ClickAnimalButton:
                    {
                        entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.Finish;
                        return true;
                    }
                case FSMMessageType.Mission_Giveuped:
                    {
                        // The follow UI is hidden only if it was shown, and the NPC hint is
                        // removed only when the NPC exists. The message still returns false.
                        if (entity.m_dMissiondata.m_bTag)
                        {
                            UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                        }

                        if (entity.GetTargetPlayer() != null)
                        {
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.GetTargetPlayer().Root, true);
                        }
                    }
                    break;
            }

            return false;
        }
    }
}
