/*
 * Runs a twenty-one card minigame as a sub-state machine in
 * player.m_dMyCtrlPlayerData.curTOStates. Execute moves it one step per call, and UI and game
 * messages steer it through OnMessage. Several sub-states do nothing in Execute and only move on
 * when a message arrives: WaitingBlackEffect, WaitingToStart, WaitingSetBet, WaitingInsurance,
 * WaitingHitStandDouble and ShowingResult. Timed sub-states use m_tTimeRegulator to space out
 * dealing and results. The play runs as: set up the table, reset cards, take a bet, deal four
 * cards, ask about insurance or hit, stand or double, let the dealer draw, compare and pay out,
 * show the result, then restore on-foot play. Card data and scoring come from the static
 * TwentyOneCtrl, table layout from TwentyOnePosCtrl, and windows from uiTwentyOneCreator.
 */
namespace MyCtrlPlayerStates
{
    class TwentyOne : State<MyCtrlPlayer>
    {
        private static TwentyOne instance = null;

        private TwentyOne()
        {
        }

        public static TwentyOne Instance
        {
            get {  if (instance == null)
                {
                    instance = new TwentyOne();
                }

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            // Starting from Null means the first Execute turns off hits and parks in
            // WaitingBlackEffect until MyCtrl_IsBlackInitPlayer arrives.
            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curTOStates)
            {
                case TwentyOneStates.Null:
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingBlackEffect;
                    break;
                case TwentyOneStates.WaitingBlackEffect:
   
                    break;
                // 1. 黑屏消失以后 , 玩家射击按钮关闭, 玩家射击ctrl关闭
                case TwentyOneStates.IsBlackInitPlayer: //类似于开始初始化
                    // Runs once after the black-screen message: prepares the player's dart, lays
                    // out the table, flies the camera there and parks in WaitingToStart.
                    player.InitPlayerDart();
                    // The timer is reset here; ResetPoker later waits on IsTimeEnd for whichever
                    // period was set last (-1 here or from BeginPlay, 0.2 from Retry).
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(-1f);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingToStart;
                    TwentyOnePosCtrl.GetInstance().InitTwentyOnePos();
                    TwentyOnePosCtrl.GetInstance().PlayCamFly2TwentyOne();
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_TwentyOne, 1f);
                    break;


                //  A. 等待开始游戏
                case TwentyOneStates.WaitingToStart:
                   break;
                // 2. 重置扑克
                case TwentyOneStates.ResetPoker:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Cards and table layout are reset, then the bet window opens and the game
                        // waits for MyCtrl_TwentyOneFinishBet.
                        TwentyOneCtrl.ResetPokers();
                        TwentyOnePosCtrl.GetInstance().InitTwentyOnePos();
                        UI_Manage.GetInstance().uiTwentyOneCreator.SetCurrentWindow(TwentyOneWindows.Playing_Bet, UIWindows.DartUI);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingSetBet;
                    }
                    break;
                
                //  A. 等玩家设置下注
                case TwentyOneStates.WaitingSetBet:
                    break;

                //  4. 发牌
                case TwentyOneStates.DealFirst4Card_Waiting:
                    // The four opening deals are chained through the timer. After the bet (0.5 s)
                    // the first card comes at about 0.5 s, then 1.3, 2.1 and 2.9 s, and the
                    // decision follows at about 3.7 s, each step counted on whole frames.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // The first bool alternates true, false, true, false across the four
                        // deals; only the fourth deal passes false as the second bool. Each deal
                        // is followed by a score refresh.
                        TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), true, true);
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.8f);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealFirst4Card_One;
                        UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                    }
                    break;
                case TwentyOneStates.DealFirst4Card_One:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), false, true);
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.8f);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealFirst4Card_Two;
                        UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                    }
                    break;
                     case TwentyOneStates.DealFirst4Card_Two:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), true, true);
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.8f);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealFirst4Card_Three;
                        UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                    }
                    break;
                     case TwentyOneStates.DealFirst4Card_Three:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), false, false);
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.8f);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealFirst4Card_Four;
                        UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                    }
                    break;

                // 2.4.1. 发牌结束-> 是否达成特定条件
                case TwentyOneStates.DealFirst4Card_Four:
                    // Checked in order: a player blackjack skips both insurance and
                    // hit/stand/double and goes to dealer play; otherwise the insurance prompt
                    // comes before the hit/stand/double window.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // 单抓特殊情况
                        if (TwentyOneCtrl.GetPlayerPokerIsBlackjack())
                        {
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealerJudge;
                        }
                        // 需要提示购买保险
                        else if (TwentyOneCtrl.NeedHintInsurance())
                        {
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowInsurance);
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingInsurance; 
                        }
                        else
                        {
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowHSD);
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingHitStandDouble;
                        }
                        UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                    }
                    break;

                //  A1. 询问是否购买保险
                case TwentyOneStates.WaitingInsurance:
                    // Left only through MyCtrl_TwentyOneInsuranceYes or
                    // MyCtrl_TwentyOneInsuranceNo.
                    break;


                //  A2. 等待玩家要牌或者停止, 如果勿牌
                case TwentyOneStates.WaitingHitStandDouble:
                    
                    // Left only through the Hit, Stand and Double messages handled in OnMessage.
                    break;

                //  A3. 等待玩家要牌或者停止, 如果勿牌
                // 3.1.1 点击Hit
                case TwentyOneStates.ClickedHit:

                    // Runs 0.5 s after a Hit deal. GetPlayerPokerPoints fills points0 and points1,
                    // and points1 only counts when the call returns true. For example, points0 =
                    // 23 busts straight to TwentyOneVS with no dealer draw. A 21 in either count
                    // leaves only the Stand window. Anything else returns to waiting for another
                    // choice.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        int points0 = 0;
                        int points1 = 0;
                        bool hasOne1 = TwentyOneCtrl.GetPlayerPokerPoints(ref points0, ref points1);
                        if (points0 > 21)
                        {
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideHSD);
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.TwentyOneVS;
                 
                        }
                        else if (points0 == 21 || (hasOne1 && points1 == 21))
                        {
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideHSD);
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowS);
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingHitStandDouble;
                        }
                        else
                        {
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingHitStandDouble;
                        }
                    }
                    break;
                //  A2.1. 点击double
                case TwentyOneStates.ClickedDouble:
                    // A double deals one card and then gives the player no further choice: after
                    // 0.8 s a points0 over 21 goes to the compare, anything else goes to dealer
                    // play.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        int points0 = 0;
                        int points1 = 0;
                        bool hasOne1 = TwentyOneCtrl.GetPlayerPokerPoints(ref points0, ref points1);
                        if (points0 > 21)
                        {
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideHSD);
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.TwentyOneVS;
                        }
                        else
                        {
                            UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideHSD);
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealerJudge;
                        }
                    }
                    break;

                // 3 庄家判断
                case TwentyOneStates.DealerJudge:
                    // Turns the dealer's card (argument 3) and waits 0.8 s before the dealer's
                    // draw loop.
                    TwentyOnePosCtrl.GetInstance().TurnDealerPoker(3);
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.8f);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealerTurnCard;
                    break;
                //  A. 输出下一张牌, 然后判断是否满足条件 ,
                case TwentyOneStates.DealerTurnCard:
                    // Dealer draw loop: each extra card resets the timer to 1 s and stays in
                    // DealerTurnCard until no draw condition holds.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        int points0 = 0;
                        int points1 = 0;
                        bool hasOne1 = TwentyOneCtrl.GetDealerPokerPoints(ref points0, ref points1);
                        

                        // A player blackjack ends dealer play at once without further draws.
                        if (TwentyOneCtrl.GetPlayerPokerIsBlackjack())
                        {
                            player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.TwentyOneVS;
                        }
                        else if (
                            (hasOne1 == false && points0 < 17) ||
                            (hasOne1 && points1 < 17) ||
                            (hasOne1 && points0 < 17 && points1 > 21)
                           )
                        {
                            // 3.2.1 庄家发出一张牌, 并从新回到庄家看牌
                            TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), false, true);
                            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1f);
                            UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                        }
                        else
                        {
                            // Both branches lead to TwentyOneVS; a dealer bust is not told apart
                            // here and is left to TwentyOneCtrl's compare.
                            if (points0 > 21)
                            {
                                player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.TwentyOneVS;
                            }
                            else
                            {
                                player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.TwentyOneVS;
                            }
                        }
                    }
                     break;

                case TwentyOneStates.TwentyOneVS:
                    // Runs once per hand: final score display, compare, payout, then a 2 s wait
                    // before the result window.
                    UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore(true);
                    TwentyOneCtrl.TwentyOneVS();
                    TwentyOneCtrl.CalculateGold();
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(2f);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.ReadyToShowResult;
                    // The banner depends on the result: all three blackjack outcomes show the
                    // blackjack banner, PlayerBust shows bust, and every other result shows none.
                    switch (TwentyOneCtrl.GetTwentyOneVSresult())
                    {
                        case TwentyOneVSresult.PlayerBlackJack:
                        case TwentyOneVSresult.DealerBlackJack_NoIns:
                        case TwentyOneVSresult.DealerBlackJack_BuyedIns:
                            UI_Manage.GetInstance().uiTwentyOneCreator.ShowBlackjack();
                            break;
                        case TwentyOneVSresult.PlayerBust:
                            UI_Manage.GetInstance().uiTwentyOneCreator.ShowBust();
                            break;
                        default:
                            break;
                    }
 

                    break;

                //  5. 显示游戏结果 ShowGameOverAni, WaitToEnd
                case TwentyOneStates.ReadyToShowResult:

                    // After the 2 s pause the game-over window opens; ShowingResult then waits for
                    // Retry or Leave.
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowGameOver);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.ShowingResult;
                    }
                    break;
                case TwentyOneStates.ShowingResult:
                    break;
                //  6. 游戏结束, 回到正常状态
                case TwentyOneStates.GameFinish:
                    // No next sub-state is set, so this block runs again on every Execute until
                    // MyCtrl_RunWithoutHorse switches the player's state.
                    TwentyOnePosCtrl.GetInstance().RecoverTwentyOnePos();
                    player.RecoverPlayerDart();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            // Only MyCtrl_IsBlackInitPlayer returns true; the other cases act on the state but
            // fall through to return false.
            switch (telegram.msg)
            {
                    // 1. 玩家穿越进来以后, 地点发生变化, 镜头转到指定位置 
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.IsBlackInitPlayer;
                    return true;
            
                // 2. 重置扑克的方向, 玩家可以下注了
                case FSMMessageType.MyCtrl_TwentyOneBeginPlay:
                    // Sets the camera and starts a new round through ResetPoker.
                    TwentyOnePosCtrl.GetInstance().InitCameraPos();
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(-1f);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.ResetPoker;
                    break;

                // 3. 下注完毕. Btn_Bet点击
                // 4. 玩家点击   2次
                case FSMMessageType.MyCtrl_TwentyOneFinishBet:
                        // Hides the bet window and starts the 0.5 s wait before the first deal.
                        UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideBetShowScore);
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.5f);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealFirst4Card_Waiting;
                    break;
                
                case FSMMessageType.MyCtrl_TwentyOneDouble:
                    // The guard only blocks a repeat while already in ClickedDouble, so a second
                    // Double message does not deal a second card.
                    if (player.m_dMyCtrlPlayerData.curTOStates != TwentyOneStates.ClickedDouble)
                    {
                        TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), true, true);
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.8f);
                        UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.ClickedDouble;
                    }
                    break;
                   
                  case FSMMessageType.MyCtrl_TwentyOneHit:
                      // Same guard for Hit; the window switches to ShowHS and the wait before
                      // evaluation is 0.5 s instead of 0.8 s.
                      if (player.m_dMyCtrlPlayerData.curTOStates != TwentyOneStates.ClickedHit)
                      {
                          UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowHS);
                          TwentyOnePosCtrl.GetInstance().DealCard(TwentyOneCtrl.GetDealPlusPlus(), true, true);
                          player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.5f);
                          UI_Manage.GetInstance().uiTwentyOneCreator.UpdateScore();
                          player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.ClickedHit;
                      }
                    break;

                case FSMMessageType.MyCtrl_TwentyOneStand:
                    // Stand skips any more player cards and goes straight to dealer play.
                    UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideHSD);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealerJudge;
                    break;

                //  6. 游戏结束, 回到正常状态

                case FSMMessageType.GameTwentyOneLeave:
                    // Leaving only sets GameFinish; the cleanup runs in the next Execute.
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.GameFinish;
                    break;


                case FSMMessageType.MyCtrl_TwentyOneInsuranceYes:
                    UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideInsurance);

                    // The insurance flag is set before checking the dealer, so TwentyOneCtrl can
                    // use it when working out the DealerBlackJack_BuyedIns result.
                    TwentyOneCtrl.buyedInsurance = true;
                    // A dealer blackjack ends the player's turn at once; otherwise the
                    // hit/stand/double window opens.
                    if (TwentyOneCtrl.GetDealerPokerIsBlackjack())
                    {
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealerJudge;
                    }
                    else
                    {
                        UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowHSD);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingHitStandDouble;
                    }

                    break;
                case FSMMessageType.MyCtrl_TwentyOneInsuranceNo:
                    UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.HideInsurance);

                    // Same branching as Yes, but buyedInsurance is left unchanged by this handler.
                    if (TwentyOneCtrl.GetDealerPokerIsBlackjack())
                    {
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.DealerJudge;
                    }
                    else
                    {
                        UI_Manage.GetInstance().uiTwentyOneCreator.SetWindowState(TwentyOneWindowState.ShowHSD);
                        player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.WaitingHitStandDouble;
                    }

                    break;

                case FSMMessageType.MyCtrl_TwentyOneRetry:

                    
                    // Retry covers the table change with a black-screen effect, then after 0.2 s
                    // ResetPoker deals a fresh round.
                    UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.2f);
                    player.m_dMyCtrlPlayerData.curTOStates = TwentyOneStates.ResetPoker;
                    break;

                default:
                     break;
            }
            return false;
        }
    }

}
