/*
 * Replays a stored mission offer using the mission ID and the main-or-branch flag saved in
 * GameDataSave. It looks up the scene where that mission is received. If that is another scene, it
 * quits into it. If already there, it fades to black, spawns the mission NPC, places the player
 * and camera, then shows the accept window. Progress is a substep in m_dGCEdata that Enter resets
 * to Init and each Execute advances, paced by the shared timer. Every path ends in Finished, which
 * requests GameNormalMission once the timer ends.
 */
using UnityEngine;

namespace GameCtrlStates
{
    class ReplayMissionState : State<GameCtrlEntity>
    {
        //this is a singleton
        private static ReplayMissionState instance;

        //constructor
        private ReplayMissionState() { }

        public static ReplayMissionState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ReplayMissionState();
                }
                return instance;
            }
        }

        public override void Enter(GameCtrlEntity entity)
        {
            entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.Init;
        }

        public override void Execute(GameCtrlEntity entity)
        {
            switch (entity.m_dGCEdata.m_sCurReplayState)
            {
                case ReplayMissionStates.Init:
                    {
                        // When no replay is pending, this asks for normal play straight away.
                        if (!GameDataSave.ShouldReplayMission)
                        {
                            MessageDispatcher.Instance.DispatchMsg(-1, entity.ID(), FSMMessageType.GameNormalMission);
                        }
                        else
                        {
                            MissionBaseOriData missionData = null;
                            // Main and branch missions come from different loaders keyed by the
                            // same ReplayMissionID. PlayingBlackEffect repeats this lookup because
                            // the result is not stored.
                            if (GameDataSave.IsReplayMissionMain)
                            {
                                missionData = MissionMainLoader.GetMissionOriData(GameDataSave.ReplayMissionID);
                            }
                            else
                            {
                                missionData = MissionBranchLoader.GetMissionBranchOriData(GameDataSave.ReplayMissionID);
                            }
                            if (missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
                            {
                                //如果任务是在本场景直接接受
                                //那么执行场景载入载出的特效//然后在特效播放过程中载入任务的人物。

                                UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                                entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                                entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.PlayingBlackEffect;
                            }
                            else
                            {
                                // ShouldReplayMission stays set on this path. A later GameStart
                                // handled by InitialState therefore sends GameReady2ReplayMission
                                // again, and in the new scene the receive scene matches, so the
                                // fade branch runs.
                                GameCtrl.GetInstance().Quit(missionData.missionReceiveScene, SceneState.ForFighting);
                                entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.Finished;
                            }
                        }
                        break;
                    }
                case ReplayMissionStates.PlayingBlackEffect:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            // The cast turns the main flag into MissionUnlockType value 0 and a
                            // branch mission into 1. The accept window below uses the same
                            // mapping.
                            MissionCtrl.GetInstance().GenerateAppointMissionNPC((MissionUnlockType)((GameDataSave.IsReplayMissionMain) ? 0 : 1), GameDataSave.ReplayMissionID);
                            
                            MissionBaseOriData missionData = null;
                            if (GameDataSave.IsReplayMissionMain)
                            {
                                missionData = MissionMainLoader.GetMissionOriData(GameDataSave.ReplayMissionID);
                            }
                            else
                            {
                                missionData = MissionBranchLoader.GetMissionBranchOriData(GameDataSave.ReplayMissionID);
                            }


                            // Both transforms are looked up from the same missionRecPosType, so
                            // the player and camera are placed together for that mission.
                            Transform playerPos = MissionPosCtrl.GetInstance().GetMissionPlayerPos(missionData.missionRecPosType);
                            Transform camPos = MissionPosCtrl.GetInstance().GetMissionCamPos(missionData.missionRecPosType);

                            GameCtrl.GetInstance().m_pCtrlPlayer.SetPosition(playerPos.position);
                            GameCtrl.GetInstance().m_pCtrlPlayer.SetRotation(playerPos.rotation);
                            GameCtrl.GetInstance().cameraCtrl.SetPosition(camPos.position);
                            GameCtrl.GetInstance().cameraCtrl.SetRotation(camPos.rotation);

                            
                            entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.Waitting2ShowMissionDis;
                            // The flag is cleared only after the NPC and positions are set, so a
                            // later GameStart no longer routes back into the replay.
                            GameDataSave.ShouldReplayMission = false;
                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.7f);
                        }
                        break;
                    }
                case ReplayMissionStates.Waitting2ShowMissionDis:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, 
                                new UIMissionRelatePara(MissionRelateWindows.MissionAccept, UIWindows.PlayingUI, (MissionUnlockType)((GameDataSave.IsReplayMissionMain) ? 0 : 1),
                                GameDataSave.ReplayMissionID));

                            entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.Finished;

                            // Finished checks IsTimeEnd on this same timer before it requests
                            // normal play.
                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(-1f);
                        }
                        break;
                    }
                case ReplayMissionStates.Finished:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            // This is sent to this same entity, so its own state machine handles
                            // it and GlobalPlayerState maps it to MissionState.
                            MessageDispatcher.Instance.DispatchMsg(-1, entity.ID(), FSMMessageType.GameNormalMission);
                            MissionCtrl.GetInstance().CheckMissionMainNav();
                        }
                        break;
                    }
            }
        }

        public override void Exit(GameCtrlEntity entity)
        {
        }

        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.GameAcceptedMission:
                    {
                        // Jumps to Finished from any substep and clears the replay flag. The timer
                        // is left untouched, so Finished waits for whatever period is already
                        // running.
                        entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.Finished;
                        GameDataSave.ShouldReplayMission = false;
                        return true;
                    }
            }
            return false;
        }
    }
}
