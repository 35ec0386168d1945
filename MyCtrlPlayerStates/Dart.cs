/*
 * Runs the controlled player through the dart mini-game as a sub-state machine stored in
 * player.m_dMyCtrlPlayerData.curDartStates. Execute does one step per tick. The waiting states do
 * nothing and are moved on by OnMessage telegrams, and the timed states poll the shared
 * m_tTimeRegulator. After each throw, the score state read from DartCtrl decides what comes next:
 * another throw, a camera flight to the board and back, the next round, or a game-end report to
 * the game controller entity. GameFinish restores the player, re-enables hits and sends
 * MyCtrl_RunWithoutHorse to the player itself.
 */
using UnityEngine;


namespace MyCtrlPlayerStates
{
    class Dart : State<MyCtrlPlayer>
    {
        /// <summary>
        /// The class has no per-player fields, so one lazily created instance serves every player,
        /// and all progress lives in the player's data.
        /// </summary>
        private static Dart instance;
        private Dart() { }

        public static Dart Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Dart();
                }
                return instance;
            }
        }

        /// <summary>
        /// Starting from Null on every entry makes the first Execute tick run the setup step,
        /// whatever value a previous game left in curDartStates.
        /// </summary>
        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curDartStates = DartStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curDartStates)
            {
                case DartStates.Null:

                    // Hits on the player are turned off for the whole mini-game and turned back on
                    // only in GameFinish.
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingBlackEffect;
                    break;

                // This state waits until a MyCtrl_IsBlackInitPlayer telegram sets
                // IsBlackInitPlayer.
                case DartStates.WaitingBlackEffect:
                    break;

                case DartStates.IsBlackInitPlayer:

                    // The player, the dart camera and the orbit camera target are set up while the
                    // screen is black. WaitingToStart then waits for MyCtrl_DartBeginShoot.
                    player.InitPlayerDart();

                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingToStart;
                    DartPosCtrl.GetInstance().SetCameraActive(true);

                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_Dart, 1);
                    break;

                case DartStates.WaitingToStart:
                    break;

                case DartStates.Waiting2StartTouch:
                    // Dart-screen input is cleared before WaitingTouchScreen is set, because that
                    // state reads InputPool.IsTouchBegin on the very next tick.
                    InputPool.ClearDartScreen();

                    DartPosCtrl.GetInstance().SetCurrentHint();

                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingTouchScreen;

                    // The move hint is shown on every throw until HasPlayedDartTutorial is set,
                    // which happens only after a red round or bust finish.
                    if(!GameDataSave.HasPlayedDartTutorial)
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Dart_MoveTop);

                    }

                    break;

                case DartStates.WaitingTouchScreen:
                                        
                    // The touch start position goes to DartCtrl. TouchingScreen then waits for a
                    // MyCtrl_DartFlying or MyCtrl_DartShootFailed telegram.
                    if (InputPool.IsTouchBegin)
                    {
                        player.m_dMyCtrlPlayerData.curDartStates = DartStates.TouchingScreen;
                        
                        DartCtrl.SetDartBegin(InputPool.TouchScreenPos);
                    }

                    break;

                case DartStates.TouchingScreen:
                    break;

                case DartStates.DartFlying:

                    // The regulator period here is the 0.5 s set in OnMessage for
                    // MyCtrl_DartFlying. Scoring and the score UI wait until that flight time
                    // ends.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        DartCtrl.CalculateScore();
                        DartPosCtrl.GetInstance().ClearTargetHintPlane();

                        UI_Manage.GetInstance().uiDartCreator.ShowCurrentScore();
                        UI_Manage.GetInstance().uiDartCreator.UpdateShootingScore();
                        // A continue result goes straight back to another throw. Any round, game
                        // or bust finish starts the camera flight with a 1 s timer. For example, a
                        // round finish runs 0.5 s of flight, 1 s of flying out, 1.5 s holding on
                        // the round score and 1 s flying back, which is 4 s in all.
                        switch (DartCtrl.currentScoreState)
                        {
                            case DartScoreState.red_Continue:
                            case DartScoreState.blue_Continue:
                                player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                                break;
                            case DartScoreState.red_Round_Finish:
                            case DartScoreState.red_Game_Finish:
                            case DartScoreState.red_Bust_Finish:
                            case DartScoreState.blue_Round_Finish:
                            case DartScoreState.blue_Game_Finish:
                            case DartScoreState.blue_Bust_Finish:
                                player.m_dMyCtrlPlayerData.curDartStates = DartStates.CameraFly2Target;
                                DartPosCtrl.GetInstance().PlayCamFly2Target();
                                player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1f);
                                break;
                        }

                    }

                    break;

                case DartStates.CameraFly2Target:
                    // When the flight to the target ends, the round score is shown and held for
                    // 1.5 s.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        UI_Manage.GetInstance().uiDartCreator.ShowRoundScore();
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1.5f);
                        player.m_dMyCtrlPlayerData.curDartStates = DartStates.CameraReachTarget;
                    }
                    break;

                case DartStates.CameraReachTarget:
                    // After the hold, the camera is sent back and given 1 s before the round
                    // outcome is applied.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {

                        DartPosCtrl.GetInstance().PlayCamBack2Normal();
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1f);
                        player.m_dMyCtrlPlayerData.curDartStates = DartStates.CameraBackToNormal;
                    }
                    break;

                case DartStates.CameraBackToNormal:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // After a red round or bust, a two-player game goes directly to the next
                        // throw, while a single-player game waits in WaitingToStart and tells the
                        // game controller GameDartNextRound. After a blue round or bust, the game
                        // always hands back to the controller. After a game finish, the state
                        // parks in WaitingGameFinish until a GameDartLeave telegram sets
                        // GameFinish.
                        switch (DartCtrl.currentScoreState)
                        {
                            case DartScoreState.red_Round_Finish:
                            case DartScoreState.red_Bust_Finish:

                                if(!GameDataSave.HasPlayedDartTutorial)
                                {
                                    // The flag is set before the tutorial is closed, so the hint
                                    // at Waiting2StartTouch stops appearing from the next round
                                    // on.
                                    GameDataSave.HasPlayedDartTutorial = true;
                                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                                }
                                
                                DartCtrl.SetLeftScore();
                                DartCtrl.SetNextDartRound();

                                if (DartCtrl.IsDoublePlayer())
                                {
                                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                                }
                                else
                                {
                                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingToStart;
                                    MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameDartNextRound);
                                }

                                break;
                            case DartScoreState.blue_Round_Finish:
                            case DartScoreState.blue_Bust_Finish:

                                DartCtrl.SetLeftScore();
                                DartCtrl.SetNextDartRound();
                                player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingToStart;
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameDartNextRound);
                                break;

                            case DartScoreState.red_Game_Finish:
                            case DartScoreState.blue_Game_Finish:

                                player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingGameFinish;
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameDartFinish);
                                break;
                        }

                        // The prefab reset and score refresh run after every branch of the switch
                        // above, including game finish.
                        DartPosCtrl.GetInstance().ResetDartPrefab();
                        UI_Manage.GetInstance().uiDartCreator.UpdateShootingScore();
                    }
                    break;

                case DartStates.WaitingGameFinish:
                    break;
                // curDartStates is not changed here, so this block runs again on every tick spent
                // in this state.
                case DartStates.GameFinish:

                    DartPosCtrl.GetInstance().ResetDartPrefab();

                    player.RecoverPlayerDart();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1);

                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {

        }

        /// <summary>
        /// A true return means the telegram was handled here, and false means it was not.
        /// </summary>
        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.IsBlackInitPlayer;

                    return true;
                case FSMMessageType.MyCtrl_DartBeginShoot:

                    // Rock-button input is cleared when shooting begins, and the next tick clears
                    // dart-screen input in Waiting2StartTouch.
                    InputPool.ClearRockButton();

                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                    return true;

                case FSMMessageType.MyCtrl_DartFlying:

                    // The tutorial is closed once a dart is thrown, but the played flag itself is
                    // only saved at the end of a red round.
                    if(!GameDataSave.HasPlayedDartTutorial)
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                    }
                    

                    AudioController.GetInstance().PlaySound(AudioName.game_dart_shoot);

                    // The hit sound is delayed by 0.3 s, so it lands inside the 0.5 s flight
                    // before scoring runs.
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.5f);
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.DartFlying;
                    AudioController.GetInstance().PlaySoundDelay(AudioName.game_dart_hit, 0.3f);
                    return true;

                case FSMMessageType.MyCtrl_DartShootFailed:
                    // A failed shot resets the current dart and returns to Waiting2StartTouch,
                    // which clears input and shows the hint again, so the same throw is retried.
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                    DartCtrl.ResetCurrentDart();
                    return true;

                case FSMMessageType.GameDartLeave:
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.GameFinish;
                    return true;
            }
            return false;
        }
    }
}
