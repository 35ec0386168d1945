/*
 * Guides the player toward the exit that leads to the mission's target scene. On the first Execute
 * it compares the current scene with m_dTargetScene. When they differ, it stores the jump point
 * between the two scenes as m_dTargetPos, places an ArrivePos marker on the minimap, and then
 * redraws a NavMesh path there every half second. When they already match, it goes straight to
 * Finished, which does nothing. OnMessage handles no telegram, and Exit clears the path and
 * markers.
 */
using UnityEngine;

namespace MissionStates
{
    class RunToSceneState : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every entity.
        /// </summary>
        private static RunToSceneState instance = null;

        private RunToSceneState() { }

        public static RunToSceneState Instance
        {
            get 
            { 
                if (null == instance)
                {
                    instance = new RunToSceneState();
                }

                return instance; 
            }
        }

        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurRunToSceneState = RunToSceneStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurRunToSceneState)
            {
                case RunToSceneStates.Init:
                    {
                        if (GameSceneCtrl.GetCurrentScene() != entity.m_dMissiondata.m_dTargetScene)
                        {
							// Writes the jump position into m_dTargetPos, the same field
							// RunToDestinationState navigates to.
							entity.m_dMissiondata.m_dTargetPos = ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), entity.m_dMissiondata.m_dTargetScene).position;

                            entity.m_dMissiondata.m_sCurRunToSceneState = RunToSceneStates.RunToScene;

                            // Marks the jump position on the minimap; Exit removes ArrivePos
                            // markers again.
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetPos, -1));

							// The first path is drawn half a second after Init.
							entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        }
                        else
                        {
                            entity.m_dMissiondata.m_sCurRunToSceneState = RunToSceneStates.Finished;
                        }
                    }
                    break;

                case RunToSceneStates.RunToScene:
                    {
                        // Each time the half-second regulator ends and drawing is allowed, the
                        // regulator is re-enabled and the path recomputed from the player's
                        // current position.
                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            if (GameCtrl.GetInstance().GetMissionCanDrawPath() == true)
                            {
                                entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                                var curNavPath = new NavMeshPath();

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
                    }
                    break;

                case RunToSceneStates.Finished:
                    {
                        
                    }
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {
            MiniMapCtrl.Instance.ClearPath();
            // Clearing on exit keeps this state's path and marker from staying on the minimap
            // afterwards.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            return false;
        }
    }
}
