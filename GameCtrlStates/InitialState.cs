/*
 * On GameStart, decides how play begins and passes that choice on as further messages instead of
 * changing state itself. If the tutorial has not been played, the tutorial starts. If a revival is
 * pending in the Bar, the player is woken. Otherwise the camera, playing UI and player movement
 * are set for riding or walking, and either a mission replay or normal play is requested. Every
 * GameStart branch returns true; any other message returns false.
 */
namespace GameCtrlStates
{
    class InitialState : State<GameCtrlEntity>
    {
        //this is a singleton
        private static InitialState instance;

        //constructor
        private InitialState() { }

        public static InitialState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InitialState();
                }
                return instance;
            }
        }

        public override void Enter(GameCtrlEntity entity)
        { }

        public override void Execute(GameCtrlEntity entity)
        { }

        public override void Exit(GameCtrlEntity entity)
        { }

        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.GameStart:
                {
                    //如果还没有看过教学.播放教学。
                    if (!GameDataSave.HasPlayedTutorial)
                    {
                        // GameTutorial is addressed to the game control entity itself, and
                        // GlobalPlayerState maps it to TutorialState.
                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameTutorial);
                    }
                    else if (GameDataSave.ShouldRevival && GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
                    {
                        // The flag is cleared before dispatching, so a later GameStart falls
                        // through to the other branches. This branch also skips the camera and
                        // playing UI setup done in the last branch.
                        GameDataSave.ShouldRevival = false;

                        //唤醒player
                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_WakeUp);

                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameNormalMission);
                    }
                    else
                    {
                        // The horse check picks both the camera orbit target and the matching run
                        // message for the player, so the two agree.
                        if (GameCtrl.GetInstance().GetIsOnHorse())
                        {
                            GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1.0f);
                            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show,null);
                            MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_RunWithHorse);
                        }
                        else
                        {
                            GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
                            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show,null);
                            MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                        }

                        // This check comes after the player's run message is dispatched. The two
                        // outcomes become ReplayMissionState or MissionState through
                        // GlobalPlayerState.
                        if (GameDataSave.ShouldReplayMission)
                        {
                            MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameReady2ReplayMission);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameNormalMission);
                        }
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
