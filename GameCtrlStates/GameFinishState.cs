/*
 * Runs the end-of-game sequence as a chain of substeps. Progress is kept in the entity's
 * m_dGCEdata, not in this one shared state object. Enter resets the substep to Init, and each
 * Execute call advances it. First it hides the playing UI and idles the mission entity under a
 * black screen effect. After the timer it sends the player walking out, clears input and shows the
 * credits, then waits. Only the GameFinish_CreditSkip message moves it past Walking, to a single
 * Quit to NoviceVillage.
 */
using UnityEngine;

namespace GameCtrlStates
{
    class GameFinishState : State<GameCtrlEntity>
    {
        //this is a singleton
        private static GameFinishState instance;

        //constructor
        private GameFinishState() { }

        /// <summary>
        /// The instance is created on first access and then reused, so every ChangeState and
        /// IsInState call sees the same object.
        /// </summary>
        public static GameFinishState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameFinishState();
                }
                return instance;
            }
        }

        public override void Enter(GameCtrlEntity entity)
        {
            entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.Init;
        }

        public override void Execute(GameCtrlEntity entity)
        {
            switch (entity.m_dGCEdata.m_sCurFinishState)
            {
                case GameFinishStates.Init:
                    {
                        //首先把playing的UI关闭。
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);

                        //让player的移动控制失效.
                        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Idle);

                        //播放特效
                        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                        // PlayingEffect checks this same timer, so the credits start only after
                        // this period ends.
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.PlayingEffect;
                        break;
                    }
                case GameFinishStates.PlayingEffect:
                    {
                        // Until the timer ends this case does nothing, so Execute comes back here
                        // on each update.
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_GameFinishWalkOutTown);
                            //先停止一切的输入
                            InputPool.ClearAll();
                            
                            AudioController.GetInstance().PlaySound(AudioName.music_main, 1);
                            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Credits_Show, UIWindows.PlayingUI);
                            

                            // Walking never reads this timer, so leaving Walking depends on
                            // OnMessage alone.
                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(3.0f);
                            entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.Walking;
                        }
                        break;
                    }
                case GameFinishStates.Walking://移动中
                    {

                        break;
                    }
                case GameFinishStates.Ready2Exit:
                    {
                        // Moving to Exiting right after the call makes Quit run only once, because
                        // Exiting does nothing on later updates.
                        GameCtrl.GetInstance().Quit(GameScenes.NoviceVillage, SceneState.ForUI);
                        entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.Exiting;
                        break;
                    }
                case GameFinishStates.Exiting:
                    {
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
                case FSMMessageType.GameFinish_CreditSkip:
                    {
                        // This replaces whichever substep is current, so the next Execute runs the
                        // Ready2Exit case. Returning true keeps the telegram from reaching the
                        // global state.
                        entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.Ready2Exit;
                        return true;
                    }
            }
            return false;
        }
    }
}
