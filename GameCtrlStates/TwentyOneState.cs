/*
 * Runs the twenty-one minigame as a sub-state machine held in m_dGCEdata.m_sCurTwentyOneState,
 * which Execute advances on each tick, while m_tTimeRegulator times the black-screen transitions.
 * Enter resets the sub-state to Null and stops mission path drawing. Exit clears InputPool and
 * turns path drawing back on. Going in takes 0.2 s of black, then enemies and scene effects are
 * disabled and the player is placed, then 1 s passes before Playing. Playing does nothing by
 * itself: only the GameTwentyOneLeave message in OnMessage moves it on, and 0.2 s later
 * FinishedGame restores the UI and effects and sends GameNormalMission to this entity.
 */
using UnityEngine;
using GameUI;

namespace GameCtrlStates
{
	/// <summary>
	/// 21点小游戏的流程: 进入(GameTwentyOneBegin)后把玩家交给MyCtrlPlayerStates.TwentyOne(MyCtrl_AcceptTwentyOneGame),
	/// 黑屏时把玩家放到桌前; 一局局由玩家状态和21点窗口进行; 离开(GameTwentyOneLeave)后回到正常游戏.
	/// </summary>
	class TwentyOneState : State<GameCtrlEntity>
	{
		/// <summary>
		/// Lazily created single instance; the private constructor leaves Instance as the only way
		/// to get one.
		/// </summary>
		private static TwentyOneState instance;
		private TwentyOneState() { }

		public static TwentyOneState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TwentyOneState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			// Null makes the first Execute start the entry sequence, including on re-entry after
			// an earlier game.
			entity.m_dGCEdata.m_sCurTwentyOneState = TwentyOnestates.Null;
			GameCtrl.GetInstance().SetMissionCanDrawPath(false);
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch (entity.m_dGCEdata.m_sCurTwentyOneState)
			{
				case TwentyOnestates.Null:
					MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_AcceptTwentyOneGame);
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
					entity.m_dGCEdata.m_sCurTwentyOneState = TwentyOnestates.PlayingBlack;
					break;
				case TwentyOnestates.PlayingBlack:
					// Disabling waits until the screen is fully black, so the removal of enemies
					// and effects is not seen.
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						entity.gameCtrl.m_pEnemyFactory.DisableEnemy();
						entity.gameCtrl.m_MissionCtrl.DisableEffect();
						SceneInOutPosCtrl.GetInstance().DisableEffect();
						MiniGameCtrl.GetInstance().DisableEffect();

						MessageDispatcher.Instance.DispatchMsg(-1, entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_IsBlackInitPlayer);

						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1f);
						entity.m_dGCEdata.m_sCurTwentyOneState = TwentyOnestates.WaitingCamFlying;
					}
					break;
				case TwentyOnestates.WaitingCamFlying:
					// This second wait gives 0.2 s plus 1 s from entry until Playing.
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						entity.m_dGCEdata.m_sCurTwentyOneState = TwentyOnestates.Playing;
					}
					break;
				// Playing stays as it is until OnMessage handles GameTwentyOneLeave.
				case TwentyOnestates.Playing:
					break;
				case TwentyOnestates.FinishedPlayingBlack:
					if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
					{
						entity.m_dGCEdata.m_sCurTwentyOneState = TwentyOnestates.FinishedGame;
					}
					break;
				case TwentyOnestates.FinishedGame:
					// FinishedGame never changes the sub-state, so these calls repeat on each
					// Execute for as long as the entity remains in this state.
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_TwentyOne_Hide, null);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);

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
			InputPool.ClearAll();
			GameCtrl.GetInstance().SetMissionCanDrawPath(true);
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.GameTwentyOneLeave:
					// The leave is forwarded to the controlled player with this entity as sender,
					// then the same 0.2 s black cover as on entry comes before FinishedGame.
					MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.GameTwentyOneLeave);
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
					entity.m_dGCEdata.m_sCurTwentyOneState = TwentyOnestates.FinishedPlayingBlack;
					return true;
			}
			// Any other message returns false and is left unhandled by this state.
			return false;
		}
	}
}
