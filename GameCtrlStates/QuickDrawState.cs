/*
 * Runs the quick-draw duel minigame as a GameCtrlEntity state, round by round against a generated
 * enemy player. Execute switches on m_sCurQdState in the entity's m_dGCEdata through setup, the
 * entry animation, enemy regeneration, the round banner, a move phase that polls whether the enemy
 * can be shot, and a randomised wait before the fire cue. OnMessage handles the steps driven from
 * outside: GameQuickDrawCanFire starts the Ready countdown, and the fire telegrams record the
 * round and lead to AfterGunFire, which either ends the game or loops back to Ready2Blacking.
 * Leaving fades out and restores the normal game.
 */
using UnityEngine;
using System;
using GameUI;

namespace GameCtrlStates
{
	class QuickDrawState : State<GameCtrlEntity> 
	{

		/// <summary>
		/// Single shared instance that holds no per-duel fields; all progress lives in the entity's
		/// m_dGCEdata.
		/// </summary>
		private static QuickDrawState instance;
		private  QuickDrawState(){}
		
		public static  QuickDrawState Instance 
		{
			get{
				if(instance == null)
				{
					instance = new QuickDrawState();
				}
				return instance;
			}
		}

        public override void Enter(GameCtrlEntity entity)
        {
            // Only the sub-state is reset; the Null case neither waits on the timer nor needs a
            // period.
            entity.m_dGCEdata.m_sCurQdState = QDstates.Null;
        }

        public override void Execute(GameCtrlEntity entity)
        {
            switch(entity.m_dGCEdata.m_sCurQdState)
            {
                case QDstates.Null:
                    // Starts the duel with the bet read from the quick-draw UI, tells the
                    // controlled player it accepted, and begins a 0.2 s black fade.
                    QuickDrawCtrl.InitQD(UI_Manage.GetInstance().uiQuickDrawCreator.GetBetNumber());
                    
                    MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_AcceptDrawGame);
                    entity.m_dGCEdata.m_sCurQdState = QDstates.PlayingBlack;

                    UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );
                    break;
                case QDstates.PlayingBlack:
                    if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        // While the screen is black: set up positions, request the enemy for
                        // QuickDrawCtrl.currentRound, switch off the world's enemies and effects,
                        // initialise the player, and move the camera to the duel orbit with the
                        // entry camera and entry animation running.
                        QuickDrawPosCtrl.GetInstance().Init();

                        GameCtrl.GetInstance().GenerateDrawEnemy( QuickDrawCtrl.currentRound );

                        entity.gameCtrl.m_pEnemyFactory.DisableEnemy();
                        entity.gameCtrl.m_MissionCtrl.DisableEffect();
                        SceneInOutPosCtrl.GetInstance().DisableEffect();
                        MiniGameCtrl.GetInstance().DisableEffect();

                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_IsBlackInitPlayer);

                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_QuickDraw, 1);
                        QuickDrawPosCtrl.GetInstance().SetEnterCamEnable(true);

                        QuickDrawPosCtrl.GetInstance().PlayEnterAni();

                        entity.m_dGCEdata.m_sCurQdState = QDstates.GenerateAi;
					}
                    break;
                case QDstates.GenerateAi:
                    // Polled every tick until the enemy requested in PlayingBlack is ready,
                    // because the telegram below reads GetQdEnemyPlayer; then both players start
                    // their entry animations for a 2.8 s window.
                    if( entity.gameCtrl.GetGenerateEnemySuccess() )
						{
							MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawPlayEnterAni);
							MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.GetQdEnemyPlayer().m_player.ID(), FSMMessageType.GameQuickDrawPlayEnterAni);

							entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 2.8f );
                            entity.m_dGCEdata.m_sCurQdState = QDstates.PlayingEnterAni;

							// Cleared here so that only a touch made during the entry animation
							// can cut the 2.8 s short.
							InputPool.HasTouchedScreen = false;

							AudioController.GetInstance().PlaySound(AudioName.game_draw_bgm, 1);
						}
                    break;
                case QDstates.PlayingEnterAni:
                    // A touch or the end of 2.8 s, whichever comes first, starts the 0.2 s fade.
                    if ( InputPool.HasTouchedScreen ||  entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        entity.m_dGCEdata.m_sCurQdState = QDstates.Ready2Blacking;
					}
                    break;
                case QDstates.Ready2Blacking:
                    // Reached from PlayingEnterAni for the first round and from ResetPlayerState
                    // for later ones.
                    if( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        AudioController.GetInstance().PlaySound(AudioName.game_draw_bgm, 1);

						entity.m_dGCEdata.m_sCurQdState = QDstates.GeneratingAI;

                        // A new enemy is requested only when GetGenerateEnemySuccess reports
                        // false; ResetPlayerState calls DestroyQdEnemyPlayer before later rounds
                        // reach this point.
                        if (!entity.gameCtrl.GetGenerateEnemySuccess())
                        {
                            GameCtrl.GetInstance().GenerateDrawEnemy(QuickDrawCtrl.currentRound);
                        }
					}
                    break;
                case QDstates.GeneratingAI:

                    // Waits for the enemy, then ends both entry animations, swaps the entry camera
                    // for the draw camera and starts the draw animation; the round banner follows
                    // after 1 s.
                    if (entity.gameCtrl.GetGenerateEnemySuccess())
					{
                        entity.m_dGCEdata.m_sCurQdState = QDstates.Waiting2ShowRound;
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1f);

                        MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawFinishEnterAni);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.GetQdEnemyPlayer().m_player.ID(), FSMMessageType.GameQuickDrawFinishEnterAni);

                        QuickDrawPosCtrl.GetInstance().SetEnterCamEnable(false);
                        QuickDrawPosCtrl.GetInstance().SetDrawCamEnable(true);

                        QuickDrawPosCtrl.GetInstance().PlayDrawAni();
                    }
                    break;
                case QDstates.Waiting2ShowRound:
                    if(entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
                        // Shows the round banner for 1.5 s and enables the joystick; InputPool's
                        // rock-button input is cleared at the same moment, so the round starts
                        // without it.
                        UI_Manage.GetInstance().uiQuickDrawCreator.UpdateShowingState();
                        UI_Manage.GetInstance().uiQuickDrawCreator.ShowShootingRound();
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.5f);

                        entity.m_dGCEdata.m_sCurQdState = QDstates.ShowRounding;

                        UI_Manage.GetInstance().uiQuickDrawCreator.SetMyJoystickEnable(true);

                        InputPool.ClearRockButton();
					}
                    break;
                case QDstates.ShowRounding:
                    if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Both players get GameQuickDrawMove, and the can-shoot marker is placed
                        // over the enemy's UpperArm through the UI and draw cameras, starting in
                        // its shootable look with canShootAI set to true.
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawMove);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.GetQdEnemyPlayer().m_player.ID(), FSMMessageType.GameQuickDrawMove);

                        entity.m_dGCEdata.m_sCurQdState = QDstates.AIMove;

                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiTarget(entity.gameCtrl.GetQdEnemyPlayer().UpperArm, UI_Manage.GetInstance().uiCamera, QuickDrawPosCtrl.GetInstance().CamDraw);
                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiActive(true);
                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiCanShoot(true);
                        
                        QuickDrawPosCtrl.GetInstance().canShootAI = true;

                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);

                        // Tutorial text is shown only while HasPlayedQuickDrawTutorial is false.
                        if (!GameDataSave.HasPlayedQuickDrawTutorial)
                        {
                            UI_Manage.GetInstance().uiCommon.uiTutorial.ShowWords(TutorialWords.MiniTapTheRightTime);
                        }
                    }
                    break;
                case QDstates.AIMove:
                    if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        // Every 0.5 s the regulator is re-enabled and canShootAI is recomputed
                        // from both positions, with true as the last argument, then mirrored on
                        // the marker. AIMove lasts until GameQuickDrawCanFire in OnMessage moves
                        // to ShowReady.
                        entity.m_dGCEdata.m_tTimeRegulator.ReEnableRegulator();
                        
                        QuickDrawPosCtrl.GetInstance().UpdateCanShootAi(entity.gameCtrl.GetQdEnemyPlayer().GetPosition(), entity.gameCtrl.m_pCtrlPlayer.ctrlPlayer.GetPosition(), true); 

                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiCanShoot(QuickDrawPosCtrl.GetInstance().canShootAI);
					}
                    break;
                case QDstates.ShowReady:
                    // Two timers run here: m_tTimeRegulator2 (0.1 s, set in OnMessage) repeats the
                    // can-shoot check with false as the last argument, while m_tTimeRegulator (0.5
                    // s) ends the Ready display.
                    if (entity.m_dGCEdata.m_tTimeRegulator2.IsTimeEnd())
                    {
                        entity.m_dGCEdata.m_tTimeRegulator2.ReEnableRegulator();
                        
                        QuickDrawPosCtrl.GetInstance().UpdateCanShootAi(entity.gameCtrl.GetQdEnemyPlayer().GetPosition(), entity.gameCtrl.m_pCtrlPlayer.ctrlPlayer.GetPosition(), false);
                    
                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiCanShoot(QuickDrawPosCtrl.GetInstance().canShootAI);
                    }

                    if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        // Random delay before the fire cue; a roll of 1.2 s, for example, makes
                        // the cue appear 0.5 + 1.2 = 1.7 s after GameQuickDrawCanFire arrived, and
                        // any roll gives 1.0 to 2.5 s.
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(0.5f, 2f));

                        entity.m_dGCEdata.m_sCurQdState = QDstates.WaitingToShowFire;
					}
                    break;
                case QDstates.WaitingToShowFire:
                    // The same 0.1 s can-shoot polling as in ShowReady continues through the
                    // random wait.
                    if (entity.m_dGCEdata.m_tTimeRegulator2.IsTimeEnd())
                    {
                        entity.m_dGCEdata.m_tTimeRegulator2.ReEnableRegulator();
                        
                        QuickDrawPosCtrl.GetInstance().UpdateCanShootAi(entity.gameCtrl.GetQdEnemyPlayer().GetPosition(), entity.gameCtrl.m_pCtrlPlayer.ctrlPlayer.GetPosition(), false);
                    
                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiCanShoot(QuickDrawPosCtrl.GetInstance().canShootAI);
                    }

                    if(entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						// The fire cue shows and the can-shoot marker hides; 0.1 s later ShowFire
						// plays the draw sound and tells both players they may fire.
						UI_Manage.GetInstance().uiQuickDrawCreator.ShowShootingFire();
						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.1f);

                        entity.m_dGCEdata.m_sCurQdState = QDstates.ShowFire;

                        UI_Manage.GetInstance().uiQuickDrawCreator.SetCanShootUiActive(false);
					}
                    break;
                case QDstates.ShowFire:
                    if( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
						AudioController.GetInstance().PlaySound(AudioName.game_draw, 1);

                        entity.m_dGCEdata.m_sCurQdState = QDstates.WaitingGunFire;
                        
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawCanFire);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.GetQdEnemyPlayer().m_player.ID(), FSMMessageType.GameQuickDrawCanFire);

                        // The tap tutorial step is shown only while the tutorial is not recorded
                        // as played and currentRound is at most 2.
                        if (!GameDataSave.HasPlayedQuickDrawTutorial && QuickDrawCtrl.currentRound <= 2)
                        {
                            UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.QuickDrawTap);
                            UI_Manage.GetInstance().uiCommon.uiTutorial.ShowWords(TutorialWords.MiniTapTheRightTime);
                        }
					}
                    break;
                case QDstates.WaitingGunFire:
                    // Idle until GameQuickDrawMyFire or GameQuickDrawAIFire in OnMessage sets
                    // AfterGunFire.
                    break;
                case QDstates.AfterGunFire:
                    // After the 3.5 s set by the fire telegram, IsGameFinished decides: a finished
                    // game is scored and shown; otherwise a 0.2 s fade leads to resetting the
                    // players for another round.
                    if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
						if( QuickDrawCtrl.IsGameFinished() )
						{
							QuickDrawCtrl.Calculate();

							entity.m_dGCEdata.m_sCurQdState = QDstates.ShowFinishUI;
						}
						else
						{
							UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
							entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );
							entity.m_dGCEdata.m_sCurQdState = QDstates.ResetPlayerState;
						}
					}
                    break;
                case QDstates.ResetPlayerState:
                    if( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        // Both players get GameQuickDrawResetState while the enemy still exists,
                        // since its ID comes from GetQdEnemyPlayer, and only then is it destroyed;
                        // Ready2Blacking then requests a new one.
                        entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( -1 );
                        entity.m_dGCEdata.m_sCurQdState = QDstates.Ready2Blacking;
						
						MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawResetState);
						MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.GetQdEnemyPlayer().m_player.ID(), FSMMessageType.GameQuickDrawResetState);
						
						GameCtrl.GetInstance().DestroyQdEnemyPlayer();
					}
                    break;
                case QDstates.ShowFinishUI:
                    // Runs once: opens the game-over window, then waits in WaitingClickFinish.
                    UI_Manage.GetInstance().uiQuickDrawCreator.SetCurrentWindow(QuickDrawWindows.GameOver, UIWindows.QuickDrawUI);

                    entity.m_dGCEdata.m_sCurQdState = QDstates.WaitingClickFinish;
                    break;
                case QDstates.WaitingClickFinish:
                    // Idle until a telegram such as GameQuickDrawLeave changes the sub-state.
                    break;
                case QDstates.FinishedPlayingBlack:
                    if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
					{
                        entity.m_dGCEdata.m_sCurQdState = QDstates.FinishedGame;
					}
                    break;
                case QDstates.FinishedGame:

                    // Hides the duel UI, puts the camera back on the running orbit, destroys the
                    // enemy and re-enables everything PlayingBlack switched off, then hands
                    // control back with GameNormalMission.
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Hide, null);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);

                    QuickDrawPosCtrl.GetInstance().FinishGame();
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                    GameCtrl.GetInstance().DestroyQdEnemyPlayer();


                    entity.gameCtrl.m_pEnemyFactory.EnableEnemy();

                    entity.gameCtrl.m_MissionCtrl.EnableEffect();
                    SceneInOutPosCtrl.GetInstance().EnableEffect();
                    MiniGameCtrl.GetInstance().EnableEffect();
                    MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawLeave);

                    MessageDispatcher.Instance.DispatchMsg(-1, entity.ID(), FSMMessageType.GameNormalMission);
                    break;
            }
        }

        public override void Exit(GameCtrlEntity entity)
        {
            // Exit repeats the enemy destroy and stops the duel music whichever way the state is
            // left; the tutorial step is closed only if the tutorial is not yet recorded as
            // played.
            GameCtrl.GetInstance().DestroyQdEnemyPlayer();
            AudioController.GetInstance().ClearMusic(AudioName.game_draw_bgm);

            InputPool.ClearAll();

            if (!GameDataSave.HasPlayedQuickDrawTutorial)
            {
                UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
            }
        }


        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.GameQuickDrawCanFire:
                    // Starts the Ready countdown with both timers: 0.5 s for the Ready display and
                    // 0.1 s for can-shoot polling.
                    UI_Manage.GetInstance().uiQuickDrawCreator.ShowReady();
                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);
                    entity.m_dGCEdata.m_tTimeRegulator2.ResetPeriodTime(0.1f);

                    entity.m_dGCEdata.m_sCurQdState = QDstates.ShowReady;

                    if (!GameDataSave.HasPlayedQuickDrawTutorial)
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                        UI_Manage.GetInstance().uiCommon.uiTutorial.ShowWords(TutorialWords.MiniTapTheRightTime);
                    }
                    break;
                case FSMMessageType.GameQuickDrawMyFire:
                    if (!GameDataSave.HasPlayedQuickDrawTutorial)
                    {
                        // A won shot marks the tutorial played once currentRound is 5 or more;
                        // this check comes before SetNextRound advances the round.
                        if (QuickDrawCtrl.currentRound >= 5)
                        {
                            GameDataSave.HasPlayedQuickDrawTutorial = true;
                        }
                        
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                    }
                    
                    UI_Manage.GetInstance().uiQuickDrawCreator.SetMyJoystickEnable(false);

                    // Only this branch calls SetNextRound. The round is then recorded as won, the
                    // AI death animation plays on the draw camera, AfterGunFire decides what
                    // follows after 3.5 s, and the enemy receives GameQuickDrawMyFire.
                    QuickDrawCtrl.SetNextRound();
                    QuickDrawCtrl.SetCurRoundMyWin(true);

                    entity.m_dGCEdata.m_sCurQdState = QDstates.AfterGunFire;

					QuickDrawPosCtrl.GetInstance().SetEnterCamEnable(false);
					QuickDrawPosCtrl.GetInstance().SetDrawCamEnable(true);
					QuickDrawPosCtrl.GetInstance().PlayAIDieAni();

                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(3.5f);

                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.GetQdEnemyPlayer().m_player.ID(), FSMMessageType.GameQuickDrawMyFire);

                    break;
                case FSMMessageType.GameQuickDrawAIFire:
                    if (!GameDataSave.HasPlayedQuickDrawTutorial)
                    {
                        // Here a lost shot already marks the tutorial played when currentRound is
                        // above 1, for example a loss with currentRound at 2.
                        if (QuickDrawCtrl.currentRound > 1)
                        {
                            GameDataSave.HasPlayedQuickDrawTutorial = true;
                        }
                        
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                    }

                    UI_Manage.GetInstance().uiQuickDrawCreator.SetMyJoystickEnable(false);

                    // The round is recorded as lost without calling SetNextRound; the player's
                    // death animation runs for the same 3.5 s, and the controlled player receives
                    // GameQuickDrawAIFire.
                    QuickDrawCtrl.SetCurRoundMyWin(false);

                    entity.m_dGCEdata.m_sCurQdState = QDstates.AfterGunFire;

					QuickDrawPosCtrl.GetInstance().SetEnterCamEnable(false);
					QuickDrawPosCtrl.GetInstance().SetDrawCamEnable(true);
					QuickDrawPosCtrl.GetInstance().PlayPlayerDieAni();

                    entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(3.5f);

                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameQuickDrawAIFire);

                    break;
                case FSMMessageType.GameQuickDrawGiveUp:
                    // Giving up scores the game at once and jumps to the game-over window.
                    QuickDrawCtrl.Calculate();

               entity.m_dGCEdata.m_sCurQdState = QDstates.ShowFinishUI;
                    break;
                case FSMMessageType.GameQuickDrawRetry:
                    // Retry shows the Ready2Enter window and idles in WaitingClickFinish.
                    UI_Manage.GetInstance().uiQuickDrawCreator.SetCurrentWindow(QuickDrawWindows.Ready2Enter, UIWindows.QuickDrawUI);
                    entity.m_dGCEdata.m_sCurQdState = QDstates.WaitingClickFinish;
                    break;
                case FSMMessageType.GameQuickDrawLeave:
                    // Leaving fades to black for 0.2 s; FinishedPlayingBlack then moves to
                    // FinishedGame, which restores the normal game.
                    entity.m_dGCEdata.m_sCurQdState = QDstates.FinishedPlayingBlack;

					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );
					
                    break;
            }
            return false;
        }
	};
}
