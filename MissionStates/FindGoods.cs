/*
 * Runs a mission stage where the player must hit a target collectable, using one shared singleton
 * with the progress kept in the entity's m_sCurFindGoodsStates. Init reads the stage data and goes
 * to KillingEnemy when the stage has enemies, or to FindngGoods otherwise. Both of those cases do
 * nothing in Execute, so progress comes only from OnMessage. The last enemy kill switches to
 * FindngGoods, and a bottle hit whose ID matches the target switches to Finish, which removes the
 * hint and completes the stage.
 */
using UnityEngine;

namespace MissionStates
{
    class FindGoods : State<MissionEntity>
    {
        /// <summary>
        /// Holds no per-mission data, so every entity shares this one object.
        /// </summary>
        private static FindGoods instance;
        private FindGoods()
        {
        }

        public static FindGoods Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FindGoods();
                }
                return instance;
            }
        }

        /// <summary>
        /// Restarting at Init makes the next Execute read the stage data again.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurFindGoodsStates)
            {
                case FindGoodsStates.Init:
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

                        // mission_IDs at MissionTypeCurrentIndex names the find-goods data for the
                        // current stage of a main or branch mission.
                        MissionFindGoodsOriData missionData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionBaseData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                        if (missionData.hasEnemy)
                        {
                            entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.KillingEnemy;
                        }
                        else
                        {
                            // Starts the same half-second timer that OnMessage sets after the last
                            // kill, so both routes into FindngGoods begin alike.
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                            entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.FindngGoods;
                        }
                    }
                    break;
                case FindGoodsStates.KillingEnemy:
                    {                       
                    }
                    break;
                case FindGoodsStates.FindngGoods:
                    { 
                    }
                    break;
                case FindGoodsStates.Finish:
                    {
                        // Reads m_dTargetGameObject's transform to find the hint, so that object
                        // must be set here. It is cleared before the stage is reported finished.
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetGameObject.transform, true);
                        entity.m_dMissiondata.m_dTargetGameObject = null;
                        MissionCtrl.GetInstance().FinishedSmallStage();
                    }
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        /// <summary>
        /// Both handled messages return true even when they leave the sub-state unchanged, and
        /// every other message returns false.
        /// </summary>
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

                        // Once the last enemy is gone the stage moves on to searching, whatever
                        // sub-state was current.
                        if (entity.GetEnemyLeft() <= 0)
                        {
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                            entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.FindngGoods;
                        }
                    }
                    return true;
                case FSMMessageType.Mission_HitCollectableBottle:
                    {                      
                        // extraInfo holds a boxed int, and unboxing throws if it holds any other
                        // type.
                        int bottleID = (int)telegram.extraInfo;

                        // Only the target bottle finishes the stage. Other bottle hits are
                        // consumed without effect.
                        if (bottleID == entity.GetTargetID())
                        {
                            entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.Finish;
                        }
                    }
                    return true;
            }

            return false;
        }
    }
}
