/*
 * Runs the horse-ride minigame as one state of the GameCtrlEntity state machine. Enter resets the
 * ride sub-state kept in the entity's m_dGCEdata and turns off mission path drawing. Execute,
 * called repeatedly, switches on that sub-state; most phases advance only when m_tTimeRegulator
 * reports its period has ended, and each phase sets the next period before it moves on. OnMessage
 * lets the arrive, give-up and leave telegrams jump the sub-state from outside this timed flow.
 * The FinishedGame phase sends GameNormalMission to the entity to leave this state, and Exit
 * clears input and restores path drawing.
 */
using UnityEngine;
using GameUI;

namespace GameCtrlStates
{
	class HorseRideState : State<GameCtrlEntity> 
	{
		
		/// <summary>
		/// Single shared instance that holds no per-ride fields; all progress lives in the entity's
		/// m_dGCEdata.
		/// </summary>
		private static HorseRideState instance;
		private HorseRideState(){}
		
		/// <summary>
		/// Created lazily on first access; the private constructor keeps this the only instance.
		/// </summary>
		public static  HorseRideState Instance 
		{
			get{
				if(instance == null)
				{
					instance = new HorseRideState();
				}
				return instance;
			}
		}
		
        public override void Enter(GameCtrlEntity entity)
        {
            // Null makes the first Execute call start the ride setup; no period is set here
            // because the Null case does not check the timer.
            entity.m_dGCEdata.m_sCurHrState = HRstates.Null;
			
			GameCtrl.GetInstance().SetMissionCanDrawPath(false);

			MiniMapCtrl.Instance.ClearPath();
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.Hide();
        }
		
        public override void Execute(GameCtrlEntity entity)
        {
			switch(entity.m_dGCEdata.m_sCurHrState)
			{
			case HRstates.Null:
				// Starts the ride with the bet read from the ride UI, tells the controlled player
				// the ride was accepted, and begins a 0.2 s black fade.
				HorseRideCtrl.InitHR(UI_Manage.GetInstance().uiHorseRideCreator.GetBetNumber());
				
				MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_AcceptRideGame);
				entity.m_dGCEdata.m_sCurHrState = HRstates.PlayingBlack;
				
				UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
				// Timeline from here: 0.2 s black, 1 s setup, 1.5 s Ready and 0.1 s Go, so the
				// player receives MyCtrl_HorseRideGo about 0.2 + 1 + 1.5 + 0.1 = 2.8 s after
				// acceptance.
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );
				break;
			case HRstates.PlayingBlack:
				if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
				{
					
					// The 1 s period set first is the one Waiting2ShowReady waits on; while the
					// screen is black, enemies and the mission, scene-entry and minigame effects
					// are switched off, and the ride path is built before the player is told to
					// initialise.
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 1 );
					
					entity.gameCtrl.m_pEnemyFactory.DisableEnemy();
					entity.gameCtrl.m_MissionCtrl.DisableEffect();
					SceneInOutPosCtrl.GetInstance().DisableEffect();
					MiniGameCtrl.GetInstance().DisableEffect();

					HorseRidePosCtrl.GetInstance().Init();
					HorseRidePosCtrl.GetInstance().SetPathPoint();
					
					MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_IsBlackInitPlayer);


					entity.m_dGCEdata.m_sCurHrState = HRstates.Waiting2ShowReady;
				}
				break;
			case HRstates.Waiting2ShowReady:
				if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
				{


					// Refreshes the minimap path from the controlled player's position before
					// Ready shows; Runing repeats this refresh.
					HorseRidePosCtrl.GetInstance().UpdateMinMipPath( GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() );
					
					UI_Manage.GetInstance().uiHorseRideCreator.ShowReady();
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.5f);
					
					entity.m_dGCEdata.m_sCurHrState = HRstates.ShowingReady;
				}
				break;
			case HRstates.ShowingReady:
				if(entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					UI_Manage.GetInstance().uiHorseRideCreator.ShowGo();
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.1f);
					
					entity.m_dGCEdata.m_sCurHrState = HRstates.ShowingGo;
					AudioController.GetInstance().PlaySound(AudioName.game_draw, 1);
				}
				break;
			case HRstates.ShowingGo:
				if( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
				{
					MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_HorseRideGo);
					entity.m_dGCEdata.m_sCurHrState = HRstates.Runing;
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);

					UI_Manage.GetInstance().uiHorseRideCreator.StartRideTime();
				}
				break;
			case HRstates.Runing:
				if( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
				{
					// Every 0.5 s (the period set in ShowingGo) the regulator is re-enabled and
					// the minimap path follows the player; the ride stays here until OnMessage
					// changes the sub-state.
					entity.m_dGCEdata.m_tTimeRegulator.ReEnableRegulator();
					HorseRidePosCtrl.GetInstance().UpdateMinMipPath( GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() );
				}
				break;
			// Set only by OnMessage on GameHorseRideArrive; there is no timer check, so this runs
			// once and starts a 0.2 s fade before the game-over window.
			case HRstates.ArriveDes:
				MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ArriveDes);
				
				UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );
				
				entity.m_dGCEdata.m_sCurHrState = HRstates.Waiting2ShowGameOver;
				break;
			case HRstates.Waiting2ShowGameOver:
				if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
				{
					UI_Manage.GetInstance().uiHorseRideCreator.SetCurrentWindow(HorseRideWindows.GameOver, UIWindows.HorseRideUI);
					
					entity.m_dGCEdata.m_sCurHrState = HRstates.ShowingGameOver;
				}
				break;
			case HRstates.ShowingGameOver:
				// Idle until a GameHorseRideLeave telegram moves the ride to FinishedPlayingBlack.
				break;
			case HRstates.FinishedPlayingBlack:
				if ( entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd() )
				{
					entity.m_dGCEdata.m_sCurHrState = HRstates.FinishedGame;

					// Runs once, after the 0.2 s fade set by the leave telegram.
					HorseRidePosCtrl.GetInstance().FinishHorseRide();
				}
				
				break;
			case HRstates.FinishedGame:
				
				// Undoes the PlayingBlack step: hides the ride UI, shows the playing UI and
				// re-enables the effects switched off there. It then tells the player it left and
				// sends GameNormalMission to the entity.
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_HorseRide_Hide, null);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);

				
				entity.gameCtrl.m_pEnemyFactory.EnableEnemy();
				
				entity.gameCtrl.m_MissionCtrl.EnableEffect();
				SceneInOutPosCtrl.GetInstance().EnableEffect();
				MiniGameCtrl.GetInstance().EnableEffect();
				MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameHorseRideLeave);
				
				MessageDispatcher.Instance.DispatchMsg(-1, entity.ID(), FSMMessageType.GameNormalMission);
				break;
			}


        }

        public override void Exit(GameCtrlEntity entity)
        {
            // Clears buffered input so taps from the ride are not carried into the next state, and
            // re-enables the path drawing turned off in Enter.
            InputPool.ClearAll();
			GameCtrl.GetInstance().SetMissionCanDrawPath(true);
        }


        /// <summary>
        /// Each handled telegram only sets the sub-state, UI and timer; the timed steps themselves
        /// run in Execute. Returns false for every message.
        /// </summary>
        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.GameHorseRideArrive:
                    HorseRideCtrl.Calculate();

                    UI_Manage.GetInstance().uiHorseRideCreator.ArriveDestination();
                    
                    entity.m_dGCEdata.m_sCurHrState = HRstates.ArriveDes;
                    break;
                // Giving up skips ArriveDes but uses the same 0.2 s fade into
                // Waiting2ShowGameOver, scored with GiveUpCalculate instead of Calculate.
                case FSMMessageType.GameHorseRideGiveUp:
					HorseRideCtrl.GiveUpCalculate();
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );
					
					entity.m_dGCEdata.m_sCurHrState = HRstates.Waiting2ShowGameOver;
                    break;
				case FSMMessageType.GameHorseRideLeave:
					entity.m_dGCEdata.m_sCurHrState = HRstates.FinishedPlayingBlack;

					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime( 0.2f );

				    break;
            }
            return false;
        }
	};
}
