/*
 * Runs the dart minigame as a sub-state machine inside one GameCtrlEntity state. Execute advances
 * m_sCurDartState every frame, mostly waiting on the shared m_tTimeRegulator before it moves on.
 * OnMessage takes the next-round, finish and leave messages and resets the sub-state and the timer
 * to match. Shooting and ShowingGameOver do nothing and wait for those messages. FinishedGame
 * restores enemies, effects and the normal UI, then asks the entity to switch to normal mission
 * play.
 */
using UnityEngine;
using GameUI;

namespace GameCtrlStates
{
	/// <summary>
	/// 飞镖(301)小游戏的流程: 下注后进入(GameDartBegin), 黑屏时把玩家放到飞镖位置,
	/// 每一轮显示轮数后让玩家投(MyCtrl_DartBeginShoot), 结束时结算并显示结果, 离开(GameDartLeave)后回到正常游戏.
	/// </summary>
	class DartState : State<GameCtrlEntity>
	{
		/// <summary>
		/// All game progress lives in the entity's data, not in this single shared instance, so the
		/// instance holds no per-game state.
		/// </summary>
		private static DartState instance;
		private DartState() { }

		public static DartState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DartState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			// Restarting from Null on each entry means the next Execute sets up a fresh game.
			entity.m_dGCEdata.m_sCurDartState = Dartstates.Null;
			// Mission paths stay hidden while darts are played and are turned back on in Exit.
			GameCtrl.GetInstance().SetMissionCanDrawPath(false);
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch (entity.m_dGCEdata.m_sCurDartState)
			{
				case Dartstates.Null:
					// Null runs only once per entry: it starts the game with the bet from the dart
					// UI, fades to black and waits 0.2 s before moving the player.
					DartCtrl.InitDart(UI_Manage.GetInstance().uiDartCreator.GetBetNumber(), 1);
					UI_Manage.GetInstance().uiDartCreator.UpdateShootingScore();

					MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_AcceptDartGame);
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
					entity.m_dGCEdata.m_sCurDartState = Dartstates.PlayingBlack;
					break;
				case Dartstates.PlayingBlack:
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						// Once the screen is black, enemies and scene effects are switched off and
						// the player is placed while nothing is visible.
						entity.gameCtrl.m_pEnemyFactory.DisableEnemy();
						entity.gameCtrl.m_MissionCtrl.DisableEffect();
						SceneInOutPosCtrl.GetInstance().DisableEffect();
						MiniGameCtrl.GetInstance().DisableEffect();

						MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_IsBlackInitPlayer);

						// The first round runs 0.2 s of black, then a 1 s wait, then 1.5 s of
						// round display before shooting opens, about 2.7 s in total.
						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1f);
						entity.m_dGCEdata.m_sCurDartState = Dartstates.Waiting2Round;
					}
					break;
				case Dartstates.Waiting2Round:
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						UI_Manage.GetInstance().uiDartCreator.ShowRoundScore();
						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.5f);
						entity.m_dGCEdata.m_sCurDartState = Dartstates.ShowingRound;
					}
					break;
				case Dartstates.ShowingRound:
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_DartBeginShoot);
						entity.m_dGCEdata.m_sCurDartState = Dartstates.Shooting;
					}
					break;
				case Dartstates.Shooting:
					// The state stays here until GameDartNextRound or GameDartFinish arrives.
					break;
				case Dartstates.Waiting2ShowGameOver:
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						UI_Manage.GetInstance().uiDartCreator.SetCurrentWindow(DartWindows.GameOver, UIWindows.DartUI);
						entity.m_dGCEdata.m_sCurDartState = Dartstates.ShowingGameOver;
					}
					break;
				case Dartstates.ShowingGameOver:
					break;
				// This waits out the 0.2 s of black set by GameDartLeave before cleaning up.
				case Dartstates.FinishedPlayingBlack:
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						entity.m_dGCEdata.m_sCurDartState = Dartstates.FinishedGame;
					}
					break;
				case Dartstates.FinishedGame:
					// Cleanup reverses every switch made in PlayingBlack, then asks this entity to
					// move to the normal mission state.
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Dart_Hide, null);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);

					DartPosCtrl.GetInstance().SetCameraActive(false);

					entity.gameCtrl.m_pEnemyFactory.EnableEnemy();
					entity.gameCtrl.m_MissionCtrl.EnableEffect();
					SceneInOutPosCtrl.GetInstance().EnableEffect();
					MiniGameCtrl.GetInstance().EnableEffect();

					MessageDispatcher.Instance.DispatchMsg(-1, entity.ID(), FSMMessageType.GameNormalMission);
					break;
			}
		}

		public override void Exit(GameCtrlEntity entity)
		{
			// Queued input is cleared on the way out, so taps from the dart screen do not carry
			// into normal play.
			InputPool.ClearAll();
			GameCtrl.GetInstance().SetMissionCanDrawPath(true);
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.GameDartNextRound:
					// Later rounds skip the black screen and wait 0.5 s before the round display,
					// instead of 1 s.
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);
					entity.m_dGCEdata.m_sCurDartState = Dartstates.Waiting2Round;
					return true;
				case FSMMessageType.GameDartFinish:
					// Scoring happens as soon as the message arrives; the result window opens 1 s
					// later.
					DartCtrl.Calculate();
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1f);
					entity.m_dGCEdata.m_sCurDartState = Dartstates.Waiting2ShowGameOver;
					return true;
				case FSMMessageType.GameDartLeave:
					// The leave message is forwarded to the player controller with this entity as
					// the sender, so the player can leave the dart position too.
					MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameDartLeave);
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
					entity.m_dGCEdata.m_sCurDartState = Dartstates.FinishedPlayingBlack;
					return true;
			}
			// Any other message is reported as not handled.
			return false;
		}
	}
}
