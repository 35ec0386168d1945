/*
 * Runs the shooting practice minigame as substeps stored in m_dGCEdata.m_sCurSpState, paced by the
 * shared timer and by messages. Execute fades to black and sets up the practice area. It then
 * loops through rounds: show the round banner, then wait, raise, hold and score targets until the
 * round time is over or the score reaches the next round. Rounds continue while CalculateSPRound
 * returns true; otherwise the win is calculated. The game over window then waits for a leave
 * message, after which the world is restored and normal play is requested.
 */
using UnityEngine;

namespace GameCtrlStates
{
    class ShootPracticeState : State<GameCtrlEntity>
    {
        private static ShootPracticeState instance;

        private ShootPracticeState() 
        { 
        }

        public static ShootPracticeState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ShootPracticeState();
                }
                return instance;
            }
        }

        public override void Enter(GameCtrlEntity entity)
        {
            entity.m_dGCEdata.m_sCurSpState = SPstates.Null;
        }

        public override void Execute(GameCtrlEntity entity)
        {
            switch (entity.m_dGCEdata.m_sCurSpState)
            {
                case SPstates.Null:
                    {
                        // The bet chosen in the practice UI goes into InitSP before the player
                        // receives AcceptShootGame.
                        ShootPracticeCtrl.InitSP(UI_Manage.GetInstance().uiShootPracticeCreator.GetBetNumber());

                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_AcceptShootGame);

                        entity.m_dGCEdata.m_sCurSpState = SPstates.PlayingBlack;

                        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);

                        break;
                    }
                case SPstates.PlayingBlack:
                    {
						// Setup waits for the 0.2 period armed in Null, while the screen is black.
						if(entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
						{

                            ShootPracticePosCtrl.GetInstance().InitShootPos();
                            //关掉所有怪物的AI
                            entity.gameCtrl.m_pEnemyFactory.DisableEnemy();
                            //将所有小游戏设置为无效
                            MiniGameCtrl.GetInstance().DisableEffect();
                            //将所有中转场景设置为无效
                            SceneInOutPosCtrl.GetInstance().DisableEffect();


                            // This 1.0 period delays the first round banner shown by
                            // Waiting2ShowRound.
                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);

                            MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_IsBlackInitPlayer);
							entity.m_dGCEdata.m_sCurSpState = SPstates.Waiting2ShowRound;
						}
                        break;
                    }
                case SPstates.Waiting2ShowRound:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            UI_Manage.GetInstance().uiShootPracticeCreator.UpdateScore();
                            UI_Manage.GetInstance().uiShootPracticeCreator.ShowShootingRound();

                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.5f);
                            entity.m_dGCEdata.m_sCurSpState = SPstates.ShowRounding;

                            // The UI round countdown restarts from GetRoundTime while the banner
                            // shows for 1.5.
                            UI_Manage.GetInstance().uiShootPracticeCreator.ResetRoundTimeLeft(ShootPracticeCtrl.GetRoundTime());
                        }
                        break;
                    }
                case SPstates.ShowRounding:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            // The round starts here: the round UI is enabled and the round-over
                            // flag is cleared. ShowingTarget later reads that flag to end the
                            // round.
                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(-1f);
                            
                            UI_Manage.GetInstance().uiShootPracticeCreator.SetRoundEnable(true);
                            entity.gameCtrl.SetRoundTimeOver(false);

                            entity.m_dGCEdata.m_sCurSpState = SPstates.Waiting2StartFirstTarget;
                        }
                        break;
                    }
                case SPstates.Waiting2StartFirstTarget:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            // ShowingTarget returns here before each later target, so this case
                            // sets the pause before every target. The pause is 0.5 while
                            // IsFirstTarget is true and GetWaitingTime after that.
                            entity.m_dGCEdata.m_sCurSpState = SPstates.Waiting2ShowTarget;

                            if (!ShootPracticeCtrl.IsFirstTarget())
                            {
                                entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(ShootPracticeCtrl.GetWaitingTime());
                            }
                            else
                            {
                                entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);
                            }
                        }
                        break;
                    }
                case SPstates.Waiting2ShowTarget:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            ShootPracticeCtrl.GenerateShootTarget();
                            // The target stays up for GetHoldingTime unless OnMessage replaces
                            // this period on GameShootPracticeHitSuccess.
                            entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(ShootPracticeCtrl.GetHoldingTime());
                            entity.m_dGCEdata.m_sCurSpState = SPstates.ShowingTarget;
                        }
                        break;
                    }
                case SPstates.ShowingTarget:
                    {
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            // This flag is cleared once a target ends, so later passes through
                            // Waiting2StartFirstTarget use GetWaitingTime.
                            ShootPracticeCtrl.SetIsFirstTarget(false);

                            //固定时间到，枪靶并且检查是否命中，
                            ShootPracticeCtrl.DownShootTarget();
                            // HitCalculate runs before the round-end check below, which then asks
                            // ScoreReachNextRound.
                            ShootPracticeCtrl.HitCalculate();

                            //检查如果到时间没有打到,或者打到那么多的速度的话
                            if (entity.gameCtrl.GetRoundTimeOver() || ShootPracticeCtrl.ScoreReachNextRound())
                            {
                                
                                // Either the round clock or the score can end a round. When
                                // CalculateSPRound returns true, the loop goes back to the round
                                // banner after a 1 period.
                                if (ShootPracticeCtrl.CalculateSPRound())
                                {
                                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1f);
                                    
                                    entity.m_dGCEdata.m_sCurSpState = SPstates.Waiting2ShowRound;
                                }
                                else
                                {
                                    //如果计算了一轮之后是最后一轮了，那么直接就跳过去
                                    ShootPracticeCtrl.CalculateWin();
                                    entity.m_dGCEdata.m_sCurSpState = SPstates.ShowFinishUI;
                                }
                            }
                            else
                            {
                                // Neither condition is met, so the next target follows in the same
                                // round, going through Waiting2StartFirstTarget.
                                entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(-1f);
                                entity.m_dGCEdata.m_sCurSpState = SPstates.Waiting2StartFirstTarget;
                            }
                        }
                        break;
                    }
                case SPstates.ShowFinishUI:
                    {
                        // Moving to WaitingClickFinish right away means the game over window is
                        // set only once.
                        UI_Manage.GetInstance().uiShootPracticeCreator.SetCurrentWindow(ShootPracticeWindows.GameOver, UIWindows.ShootPracticeUI);
                        entity.m_dGCEdata.m_sCurSpState = SPstates.WaitingClickFinish;
                        break;
                    }
                case SPstates.WaitingClickFinish:
                    {
                        // The state stays here until OnMessage receives GameShootPracticeLeave.
                        break;
                    }
                case SPstates.FinishedPlayingBlack:
                    {
                        // Waits for the 0.2 black effect started by the GameShootPracticeLeave
                        // handler before restoring the world.
                        if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                        {
                            entity.m_dGCEdata.m_sCurSpState = SPstates.FinshedSP;
                        }
                        break;
                    }
                case SPstates.FinshedSP:
                    {
                        // Undoes the PlayingBlack setup: the UI, practice positions, enemies,
                        // scene transitions and minigames are all switched back.
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ShootPractice_Hide, null);
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);

                        ShootPracticePosCtrl.GetInstance().FinishShootPractice();
                        //开启所有怪物的AI
                        entity.gameCtrl.m_pEnemyFactory.EnableEnemy();
                        //将所有中转场景设置为有效
                        SceneInOutPosCtrl.GetInstance().EnableEffect();
                        //将所有小游戏设置为有效
                        MiniGameCtrl.GetInstance().EnableEffect();

                        // The leave message goes to the player. GameNormalMission goes to this
                        // entity, so GlobalPlayerState can move it to MissionState, which runs
                        // Exit below.
                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameShootPracticeLeave);
                        MessageDispatcher.Instance.DispatchMsg(-1, entity.ID(), FSMMessageType.GameNormalMission);
                        break;
                    }
            }
        }

        /// <summary>
        /// ChangeState calls this whenever it leaves this state, whichever path led there.
        /// </summary>
        public override void Exit(GameCtrlEntity entity)
        {
            //防止人去做射击后，多跳了一帧拉弓的动作
            InputPool.ClearAll();
        }

        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.GameShootPracticeHitSuccess:
					{
						// Replaces the holding period with -1 while staying in ShowingTarget, so
						// the lower-and-score step no longer waits for GetHoldingTime.
						entity.m_dGCEdata.m_sCurSpState = SPstates.ShowingTarget ;
						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(-1f) ;
                        return true;
					}
                case FSMMessageType.GameShootPracticeGiveUp:
					{
                        // This can arrive in any substep and ends the game without finishing the
                        // round.
                        ShootPracticeCtrl.CalculateWin();
                        entity.m_dGCEdata.m_sCurSpState = SPstates.ShowFinishUI;
                        return true;
                    }
                case FSMMessageType.GameShootPracticeLeave:
                    {
                        // Starts the exit fade; FinishedPlayingBlack waits for its 0.2 period.
                        entity.m_dGCEdata.m_sCurSpState = SPstates.FinishedPlayingBlack;
                        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);

                        return true;
                    }
            }
            return false;
        }
    }
}
