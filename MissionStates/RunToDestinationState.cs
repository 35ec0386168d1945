/*
 * Guides the player to the mission's m_dTargetPos. After entry it waits half a second, then
 * repeatedly computes a NavMesh path from the controlled player to the target and draws it on the
 * minimap, clearing the path when none exists. Arrival is not measured here; the stage finishes
 * when a Mission_DestinationArrive telegram comes in. Exit removes the drawn path and the
 * arrival-point markers.
 */
using UnityEngine;


namespace MissionStates
{
    class RunToDestinationState : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every entity.
        /// </summary>
        private static RunToDestinationState instance = null;

        private RunToDestinationState() { }

        public static RunToDestinationState Instance
        {
            get 
            { 
                if (null == instance)
                {
                    instance = new RunToDestinationState();
                }

                return instance; 
            }
        }

        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurRunToDestState = RunToDestinationStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurRunToDestState)
            {
                case RunToDestinationStates.Init:
                    {
                        {
                            entity.m_dMissiondata.m_sCurRunToDestState = RunToDestinationStates.RunToDes;
                        }
                        // The first path is drawn 0.5 seconds after entry, and the same regulator
                        // is re-enabled after each draw to time the next one.
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        break;
                    }

                case RunToDestinationStates.RunToDes:
                    {
                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            // Path work happens only while GameCtrl allows it; otherwise the
                            // minimap path is neither redrawn nor cleared.
                            if (GameCtrl.GetInstance().GetMissionCanDrawPath() == true)
                            {
                                entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                                var curNavPath = new NavMeshPath();

                                // On success, corners holds the path's points from the player to
                                // the target, and DrawPath receives them.
                                if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, curNavPath) == true)
                                {
                                    MiniMapCtrl.Instance.DrawPath(curNavPath.corners);
                                }
                                else
                                {
                                    MiniMapCtrl.Instance.ClearPath();
                                }
                            }
                        }
                        break;
                    }

                case RunToDestinationStates.Finished:
                    {
                        break;
                    }
            }
        }

        public override void Exit(MissionEntity entity)
        {
            MiniMapCtrl.Instance.ClearPath();
            // Also removes ArrivePos markers, such as the one RunToSceneState places.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_DestinationArrive:
                    {
                        // Reports the stage as done and marks the telegram as handled.
                        GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                         
                        return true;                        
                    }
            }

            return false;
        }
    }
}
