/*
 * Runs riding as one shared state instance. Execute first checks for a switch to horseback
 * shooting, then for the dismount button. Otherwise it runs an idle-animation cycle kept in
 * currentRunWithHorseStates. The horse moves under joystick control (RockCtrl). The cycle only
 * switches between idle clips, the running sub-state and the slow-down clip, based on whether the
 * horse is moving. m_tTimeRegulator times how long each idle clip lasts.
 */
namespace MyCtrlPlayerStates
{
	/// <summary>
	/// 骑马跑: 摇杆控制马, 按射击拔枪(ShootWithHorseState), 按马按钮下马.
	/// </summary>
	class RunWithHorseState : State<MyCtrlPlayer>
	{
		private static RunWithHorseState instance;

		private RunWithHorseState()
		{
		}

		public static RunWithHorseState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RunWithHorseState();
				}
				return instance;
			}
		}

		public override void Enter(MyCtrlPlayer player)
		{
			// Mounts the player directly when game control reports them as not on a horse, so
			// entering this state without the mount step still ends with a ridden horse.
			if (!GameCtrl.GetInstance().GetIsOnHorse())
			{
				player.SetPlayerOnHorse();
			}
			player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
			player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Null;
			GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1.0f);
		}

		public override void Execute(MyCtrlPlayer player)
		{
			// A shoot press, or a pending reload when the gun type has ammo, switches to horseback
			// shooting. The switch happens only if the realtime data says the gun is in use and
			// ammo remains. Otherwise control falls through, so with the knife selected a shoot
			// press does nothing here.
			if (InputPool.buttonShootPressing || (player.m_dMyCtrlPlayerData.ReadyToReloadBullets && player.ctrlPlayer.HasBulletsGunType()))
			{
				if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && player.ctrlPlayer.HasBulletsGunType())
				{
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_ShootWithHorse);
					return;
				}
			}

			// Checked after shooting, so when both buttons are pressed in the same tick, shooting
			// wins. The horse buttons are cleared so the press is not read again.
			if (InputPool.buttonOnHorse)
			{
				MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.GetOffHorse);
				InputPool.ClearHorseButtons();
				return;
			}

			player.PlayPlayHorseTurnAni(true);

			// Idle cycle while stopped: Null plays idle01 for 6 s, then idle02 plays for its own
			// length, then back to Null. Any movement jumps to Running. A stop plays the slow-down
			// clip once and returns to Null.
			switch (player.m_dMyCtrlPlayerData.currentRunWithHorseStates)
			{
				case RunWithHorseStates.Null:
					if (player.myHorse.IsMoving())
					{
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Running;
					}
					else
					{
						player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01, true);
						player.myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01_horse, true);
						player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(6.0f);
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Idle;
					}
					break;
				case RunWithHorseStates.Idle:
					if (player.myHorse.IsMoving())
					{
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Running;
					}
					else if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
					{
						player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle02, true);
						player.myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle02_horse, true);
						// The timer is set to the length of the idle02 clip, so
						// PlayingIdleAnimation ends when that clip ends.
						player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(player.ctrlPlayer.animationCtrl.GetAnimationTime(AnimationType.horseRideIdle02));
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.PlayingIdleAnimation;
					}
					break;
				case RunWithHorseStates.PlayingIdleAnimation:
					if (player.myHorse.IsMoving())
					{
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Running;
					}
					else if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
					{
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Null;
					}
					break;
				case RunWithHorseStates.Running:
					//跑的动作由马的移动状态(RockCtrl)按速度播放
					if (!player.myHorse.IsMoving())
					{
						player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Running2Idle;
					}
					break;
				case RunWithHorseStates.Running2Idle:
					// Running2Idle lasts one tick. The next tick in Null plays idle01, or returns
					// to Running if the horse moves again.
					player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseSpeedDown, true);
					player.myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseSpeedDown_horse, true);
					player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Null;
					break;
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{
		}

		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.NULL:
					return true;
				// Swaps to the gun only when the realtime data says the gun is in use. The message
				// is consumed either way and the state does not change.
				case FSMMessageType.MyCtrl_ChangedWeapon:
					if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun)
					{
						player.ctrlPlayer.DisableKnife();
						player.ctrlPlayer.EnableGun();
					}
					return true;
			}
			return false;
		}
	}
}
