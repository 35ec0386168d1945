/*
 * Runs a kill-the-enemies mission stage for a MissionEntity. On the first Execute it loads the
 * current mission's kill data from the main or branch tables, starts a UI countdown when a time
 * limit is set, and then plays a monster ambience every 4 to 6 seconds. OnMessage does the
 * bookkeeping: each killed enemy that belongs to the entity is removed, a required drop is added
 * to a pending list with a minimap marker, and picking that drop up removes it again. The stage
 * finishes once no enemies and no pending drops are left, and a time-out telegram opens the
 * failed/retry window.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MissionStates
{
    class KillEnemyState : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every entity; stage data lives
        /// in m_dMissiondata.
        /// </summary>
        private static KillEnemyState instance = null;

        private KillEnemyState() { }

        public static KillEnemyState Instance
        {
            get 
            { 
                if (null == instance)
                {
                    instance = new KillEnemyState();
                }

                return instance; 
            }
        }

        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurKillEnemyState = KillEnemyStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurKillEnemyState)
            {
                case KillEnemyStates.Init:
                    {
                        int missionIndex = 0;
                        MissionBaseOriData missionBaseOriData = null;
                        // ReceivedCurMissionMain picks the source: main missions read their ID and
                        // data through MissionMainLoader, and otherwise branch data comes from
                        // MissionBranchLoader.
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionIndex = GameDataSave.ReadMissionMainID();
                            missionBaseOriData = MissionMainLoader.GetMissionOriData(missionIndex);
                        }
                        else
                        {
                            missionIndex = GameDataSave.ReadMissionBranchID();
                            missionBaseOriData = MissionBranchLoader.GetMissionBranchOriData(missionIndex);
                        }
                        // mission_IDs is indexed by MissionTypeCurrentIndex, which picks the
                        // kill-enemy data ID at the current position in the mission's ID list.
                        MissionKillEnemyOriData mission3OriData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionBaseOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                        // A limit of zero or below means no countdown is set.
                        if (mission3OriData.mission_limited_time > 0)
                        {
                            UI_Manage.GetInstance().uiPlayingUICreator.SetMissionTimeRegulator(mission3OriData.mission_limited_time);
                        }
                        entity.m_dMissiondata.m_sCurKillEnemyState = KillEnemyStates.Killing;
                        // The first ambience check comes after one second.
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(1f);
                    }
                    break;

                case KillEnemyStates.Killing:
                    {
                        if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                        {
                            entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(4f, 6f));
                            // Zombies take priority: when both kinds are present, only the zombie
                            // background plays.
                            if (entity.ContainZombies())
                            {
                                AudioController.GetInstance().PlaySound(AudioName.zombie_bg, 0.7f);
                            }
                            else if (entity.ContainOgre())
                            {
                                AudioController.GetInstance().PlaySound(AudioName.monster_bg, 0.7f);
                            }
                        }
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
                        // extraInfo must carry the killed PlayerBase. The block below runs only
                        // for enemies this entity tracks; other kills are ignored but still return
                        // true.
                        var player = (PlayerBase)telegram.extraInfo;

                        if (entity.ContainEnemy(player))
                        {
                            //播毕任务统计
                            DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(player);
                            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();

                            // Only drops marked both present and mandatory hold up completion.
                            if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem == true && player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem == true)
                            {
                                var curDropItemID = -1;
                                var curDropItemCount = 0;
                                // GetDropGoods fills the ID and count through ref, and the ID is
                                // kept as pending until it is picked up.
                                if (MissionCtrl.GetInstance().GetDropGoods(player.m_dPlayerBaseData.m_dAIdata.dropItemID, ref curDropItemID, ref curDropItemCount))
                                {
                                    entity.m_dMissiondata.m_dDropThingsList.Add(curDropItemID);

                                    // The minimap marker needs the enemy's world position, so it
                                    // is skipped when m_dPlayer is null; the pending entry has
                                    // already been added.
                                    if (player.m_dPlayer != null)
                                    {
                                        var enemyPos = player.m_dPlayer.GetPosition();
                                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.DropItem, enemyPos, player.ID()));                                        
                                    }
                                }
                            }

                            // The enemy is removed before the count check, so this kill already
                            // counts. Example: the last enemy with a mandatory drop leaves 0
                            // enemies and 1 pending drop, so completion waits for the pickup.
                            entity.DeleteEnemy(player);
                            if (entity.GetEnemyLeft() <= 0 && entity.m_dMissiondata.m_dDropThingsList.Count <= 0)
                            {
                                GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                            }
                        }

                        
                    }
                    return true;
                case FSMMessageType.Mission_PickedSkin:
                    {
                        // extraInfo must be the picked DropItemCtrl. List.Remove takes out one
                        // matching entry from the pending list, and DestroyHint is given the
                        // drop's own ID.
                        DropItemCtrl tempPja = (DropItemCtrl)telegram.extraInfo;

                        entity.m_dMissiondata.m_dDropThingsList.Remove(tempPja.GoodIDs);
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.DropItem, tempPja.ID);
                        // This is the same completion test as on a kill, so whichever comes last,
                        // the final kill or the final pickup, finishes the stage.
                        if (entity.GetEnemyLeft() <= 0 && entity.m_dMissiondata.m_dDropThingsList.Count <= 0)
                        {
                            GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                        }
                    }
                    break;
                case FSMMessageType.Mission_TimeFinished:
                    {
                        // Opens the MissionFailed_Retry window over the playing UI; this case and
                        // the pickup case both return false.
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionFailed_Retry, UIWindows.PlayingUI));
                    }
                    break;
            }
 
            return false;
        }
    }
}
