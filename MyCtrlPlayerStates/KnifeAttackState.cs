/*
 * Runs knife mode as one shared state instance. It keeps a sub-state in
 * data.currentKnifeAttackStates and advances it once per Execute tick. The path runs from idle to
 * a swing, then two hit checks at fixed points of the knifeAttack clip, back to idle and finally
 * the pull-in. The timer m_tTimeRegulator, shared through MyCtrlPlayerData, gives a 2-second idle
 * window after each swing. Enter equips the knife in the right hand. Exit disables it and plays
 * Idle_01.
 */
namespace MyCtrlPlayerStates
{
	/// <summary>
	/// 用刀: 拿刀, 砍(两次出刀时刻判定打中), 一会儿不砍就收刀回到RunWithoutHorseState.
	/// </summary>
	class KnifeAttackState : State<MyCtrlPlayer>
	{
		private static KnifeAttackState instance;

		private KnifeAttackState()
		{
		}

		public static KnifeAttackState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new KnifeAttackState();
				}
				return instance;
			}
		}

		public override void Enter(MyCtrlPlayer player)
		{
			player.m_dMyCtrlPlayerData.currentKnifeAttackStates = KnifeAttackStates.Null;
			// The body moves under joystick control (RockCtrl) while the knife is out.
			player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
			player.ctrlPlayer.MountGunToFoot();
			player.ctrlPlayer.EnableKnife();
			player.ctrlPlayer.MountKnifeToRightHand();
		}

		public override void Execute(MyCtrlPlayer player)
		{
			// The horse button is checked before any swing logic, so it ends knife mode even in
			// the middle of a swing.
			if (InputPool.buttonOnHorse)
			{
				MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
				return;
			}

			MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
			switch (data.currentKnifeAttackStates)
			{
				case KnifeAttackStates.Null:
				case KnifeAttackStates.KnifeOnHandsIdle:
					// A shoot press starts a swing from either Null or idle. If the player is
					// standing still, they first turn to face the camera direction.
					if (InputPool.buttonShootPressing)
					{
						if (!player.ctrlPlayer.IsMoving())
						{
							player.ctrlPlayer.RotateToCameraDir();
						}
						player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.knifeAttack, true);
						AudioController.GetInstance().PlaySound(AudioName.player_knife_swing, 1);
						data.currentKnifeAttackStates = KnifeAttackStates.KnifeBeforeHit1;
					}
					else if (data.currentKnifeAttackStates == KnifeAttackStates.Null)
					{
						player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.knifeTakeIdle, true);
						data.m_tTimeRegulator.ResetPeriodTime(2.0f);
						data.currentKnifeAttackStates = KnifeAttackStates.KnifeOnHandsIdle;
					}
					else if (data.m_tTimeRegulator.IsTimeEnd())
					{
						data.currentKnifeAttackStates = KnifeAttackStates.KnifePullIn;
					}
					break;
				case KnifeAttackStates.KnifeBeforeHit1:
					// Each hit point runs KnifeHit once. The stab sound plays only when it returns
					// true, but the state advances either way, so one swing tests for at most two
					// hits.
					if (player.ctrlPlayer.animationCtrl.IsAnimationFinish(AnimationType.knifeAttack, AnimationCtrl.KnifeHitTime1))
					{
						if (player.KnifeHit())
						{
							AudioController.GetInstance().PlaySound(AudioName.player_knife_stab, 1);
						}
						data.currentKnifeAttackStates = KnifeAttackStates.KnifeBeforeHit2;
					}
					break;
				case KnifeAttackStates.KnifeBeforeHit2:
					if (player.ctrlPlayer.animationCtrl.IsAnimationFinish(AnimationType.knifeAttack, AnimationCtrl.KnifeHitTime2))
					{
						if (player.KnifeHit())
						{
							AudioController.GetInstance().PlaySound(AudioName.player_knife_stab, 1);
						}
						data.currentKnifeAttackStates = KnifeAttackStates.KnifeAfterHit;
					}
					break;
				case KnifeAttackStates.KnifeAfterHit:
					// At 0.95 of the clip the swing counts as over. The 2 s idle countdown
					// restarts, so every swing re-arms the pull-in delay.
					if (player.ctrlPlayer.animationCtrl.IsAnimationFinish(AnimationType.knifeAttack, 0.95f))
					{
						player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.knifeTakeIdle, true);
						data.m_tTimeRegulator.ResetPeriodTime(2.0f);
						data.currentKnifeAttackStates = KnifeAttackStates.KnifeOnHandsIdle;
					}
					break;
				case KnifeAttackStates.KnifePullIn:
					// The sub-state stays KnifePullIn, so this message is sent again on each tick
					// that this state keeps running.
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
					break;
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{
			player.ctrlPlayer.DisableKnife();
			player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
		}

		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.NULL:
					return true;
				case FSMMessageType.MyCtrl_KnifeAttack:
					return true;
				// A weapon change while the knife is out sends the player back to running on foot.
				case FSMMessageType.MyCtrl_ChangedWeapon:
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
					return true;
			}
			return false;
		}
	}
}
