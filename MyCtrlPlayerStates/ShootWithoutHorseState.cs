/*
 * Runs on-foot gun mode as one shared state instance. Sub-states are kept in
 * currentShootWithoutHorseStates: draw, aim, shoot (one or two shots), reload and holster. Three
 * timers in MyCtrlPlayerData take part: m_tTimeRegulator is the holster-on-idle countdown,
 * m_tTimeShootRegulator is the gap between shots, and m_tTimeUpdateAimTarget is reset on entry.
 * Draw and holster each take two steps: first the gun is attached at the clip's mount point, then
 * the clip is allowed to finish. Exit undoes the holding, shooting and aim flags, whichever
 * sub-state was active.
 */
namespace MyCtrlPlayerStates
{
	/// <summary>
	/// 不骑马时开枪: 拔枪, 瞄准, 射击, 换弹, 一会儿不射就收枪回到RunWithoutHorseState.
	/// </summary>
	class ShootWithoutHorseState : State<MyCtrlPlayer>
	{
		private static ShootWithoutHorseState instance;

		private ShootWithoutHorseState()
		{
		}

		public static ShootWithoutHorseState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ShootWithoutHorseState();
				}
				return instance;
			}
		}

		public override void Enter(MyCtrlPlayer player)
		{
			player.m_dMyCtrlPlayerData.currentShootWithoutHorseStates = ShootWithoutHorseStates.Null;
			// Sets all three timers to a zero period, so none keeps a period left over from an
			// earlier visit.
			player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.0f);
			player.m_dMyCtrlPlayerData.m_tTimeShootRegulator.ResetPeriodTime(0.0f);
			player.m_dMyCtrlPlayerData.m_tTimeUpdateAimTarget.ResetPeriodTime(0.0f);
			player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
			// Paired with SetIsHoldingGun(false) in Exit.
			GameCtrl.GetInstance().SetIsHoldingGun(true);
		}

		public override void Execute(MyCtrlPlayer player)
		{
			if (InputPool.buttonOnHorse)
			{
				string failText = string.Empty;
				// Mounting is allowed unless the mount type is OutFromBack and CanRideHorse fails.
				// CanRideHorse runs only for OutFromBack and fills failText, which is then shown
				// for 4 s. The horse buttons are cleared in both cases.
				if (player.JudgePlayerGetOnHorseType() != GetOnHorseType.OutFromBack || player.CanRideHorse(ref failText))
				{
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.GetOnHorse);
				}
				else
				{
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(failText, 4.0f);
				}
				InputPool.ClearHorseButtons();
				return;
			}

			MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
			switch (data.currentShootWithoutHorseStates)
			{
				case ShootWithoutHorseStates.Null:
				case ShootWithoutHorseStates.NoGunOnHands:
					// If a gun is already in hand, aiming starts at once. A shoot press or a
					// pending reload draws the gun. With neither, there is nothing to do and the
					// player goes back to running.
					if (player.ctrlPlayer.IsHoldingGun())
					{
						player.ctrlPlayer.PlayGunHoldingAim_Player();
						// Holster countdown of PullInGunFromIdle × 6. For example, a value of 0.5
						// gives 3 s without a shot or reload before the gun is put away.
						data.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromIdle * 6f);
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnHandsAimed;
					}
					else if (InputPool.buttonShootPressing || data.ReadyToReloadBullets)
					{
						player.ctrlPlayer.EnableGun();
						player.ctrlPlayer.PlayTakingGun_Player();
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.IsTakingGuns_BeforeMount;
					}
					else
					{
						MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
					}
					break;
				case ShootWithoutHorseStates.IsTakingGuns_BeforeMount:
					// First draw step: the gun moves to the hands only when the take-gun clip
					// reaches its mount point. It then waits for 0.9 of that clip before aiming.
					if (player.ctrlPlayer.CanMountGunsOut_Player())
					{
						player.ctrlPlayer.MountGunToHands();
						player.ctrlPlayer.EnableLook(LookType.gun_look, 0.3f);
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.IsTakingGuns_AfterMount;
					}
					break;
				case ShootWithoutHorseStates.IsTakingGuns_AfterMount:
					if (player.ctrlPlayer.IsTakingGunFinished_Player(0.9f))
					{
						player.ctrlPlayer.PlayGunHoldingAim_Player();
						data.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromIdle * 6f);
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnHandsAimed;
					}
					break;
				case ShootWithoutHorseStates.GunOnHandsIdle:
				case ShootWithoutHorseStates.GunOnHandsAimed:
					player.UpdateAimTarget();
					// Order for a press: if the clip has bullets, fire, but only once the shot gap
					// has ended. If the clip is empty but the gun type still has ammo, reload.
					// With no ammo at all, holster.
					if (InputPool.buttonShootPressing)
					{
						if (player.ctrlPlayer.HasBulletsClip())
						{
							if (data.m_tTimeShootRegulator.IsTimeEnd())
							{
								GameCtrl.GetInstance().SetIsShooting(true);
								player.ctrlPlayer.PlayShootingAni_Player();
								data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnReadToShoot_BeforeShoot1;
							}
						}
						else if (player.ctrlPlayer.HasBulletsGunType())
						{
							player.ctrlPlayer.DisableLook(LookType.gun_look, 0.4f);
							player.ctrlPlayer.PlayReloadBullet_Player();
							data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunBulletReload;
						}
						else
						{
							//没子弹了, 收枪
							player.ctrlPlayer.PlayPullInGunsFromIdle();
							data.currentShootWithoutHorseStates = ShootWithoutHorseStates.IsPullInGuns_BeforeMount;
						}
						// Runs on every press, even one held back by the shot gap, so holding fire
						// keeps the gun out.
						data.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromIdle * 6f);
					}
					else if ((data.ReadyToReloadBullets && player.ctrlPlayer.CanReloadBullets()) || (!player.ctrlPlayer.HasBulletsClip() && player.ctrlPlayer.HasBulletsGunType()))
					{
						player.ctrlPlayer.DisableLook(LookType.gun_look, 0.4f);
						player.ctrlPlayer.PlayReloadBullet_Player();
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunBulletReload;
					}
					else if (data.m_tTimeRegulator.IsTimeEnd())
					{
						player.SetAimState(MyCtrlPlayer.AimTargetState.Nobody, null, false);
						player.ctrlPlayer.DisableLook(LookType.gun_look, 0.3f);
						player.ctrlPlayer.PlayPullInGunsFromIdle();
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.IsPullInGuns_BeforeMount;
					}
					else if (!player.ctrlPlayer.IsMoving())
					{
						player.ctrlPlayer.RotateToCameraDir();
					}
					break;
				case ShootWithoutHorseStates.GunBulletReload:
					if (player.ctrlPlayer.IsReloadBulletFinish_Player(0.8f))
					{
						// The request flag is cleared before refilling, so a completed reload does
						// not start again on the next aim tick.
						data.ReadyToReloadBullets = false;
						player.ctrlPlayer.ReloadBullets();
						player.ctrlPlayer.PlayGunHoldingAim_Player();
						player.ctrlPlayer.EnableLook(LookType.gun_look, 0.3f);
						data.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromIdle * 6f);
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnHandsAimed;
					}
					break;
				case ShootWithoutHorseStates.GunOnReadToShoot_BeforeShoot1:
					player.UpdateAimTarget();
					if (!player.ctrlPlayer.IsMoving())
					{
						player.ctrlPlayer.RotateToCameraDir();
					}
					else
					{
						player.ctrlPlayer.JudgeRunBackFront();
					}
					// At the first shot point one bullet is fired and removed. A DoubleGun that
					// still has bullets goes on to a second shot. Example: 2 in clip, shot 1
					// leaves 1, then Shoot2 leaves 0. With 1 in clip, shot 1 leaves 0 and the
					// sequence ends after one shot.
					if (player.ctrlPlayer.IsAniReachShoot1_Player())
					{
						player.MyGunShootHit(player.ctrlPlayer.GetPosition(), false);
						player.ctrlPlayer.SubBullets(1);
						if (player.ctrlPlayer.GetCurrentGunType() == GunType.DoubleGun && player.ctrlPlayer.HasBulletsClip())
						{
							data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnReadToShoot_BeforeShoot2;
						}
						else
						{
							data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnReadToShoot_AfterShoot;
						}
					}
					break;
				case ShootWithoutHorseStates.GunOnReadToShoot_BeforeShoot2:
					player.UpdateAimTarget();
					if (player.ctrlPlayer.IsAniReachShoot2_Player())
					{
						// The second shot passes true where the first passed false.
						player.MyGunShootHit(player.ctrlPlayer.GetPosition(), true);
						player.ctrlPlayer.SubBullets(1);
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnReadToShoot_AfterShoot;
					}
					break;
				case ShootWithoutHorseStates.GunOnReadToShoot_AfterShoot:
					if (player.ctrlPlayer.IsShootAniFinish_Player(0.99f))
					{
						GameCtrl.GetInstance().SetIsShooting(false);
						// Sets the gap that the next press must wait out before the shot check can
						// pass.
						data.m_tTimeShootRegulator.ResetPeriodTime(player.GetShootWaitTime());
						player.ctrlPlayer.PlayGunHoldingAim_Player();
						data.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromIdle * 6f);
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunOnHandsAimed;
					}
					break;
				case ShootWithoutHorseStates.IsPullInGuns_BeforeMount:
					// First holster step: the gun returns to the foot at the clip's mount point.
					// The state then waits for 0.9 of the pull-in clip.
					if (player.ctrlPlayer.CanMountGunsIn())
					{
						player.ctrlPlayer.MountGunToFoot();
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.IsPullInGuns_AfterMount;
					}
					break;
				case ShootWithoutHorseStates.IsPullInGuns_AfterMount:
					if (player.ctrlPlayer.IsPullInGunFinishedFromIdle(0.9f))
					{
						data.currentShootWithoutHorseStates = ShootWithoutHorseStates.GunMountInFinished;
					}
					break;
				case ShootWithoutHorseStates.GunMountInFinished:
					// The sub-state stays GunMountInFinished, so this message is sent again on
					// each tick that this state keeps running.
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
					break;
			}
		}

		public override void Exit(MyCtrlPlayer player)
		{
			GameCtrl.GetInstance().SetIsShooting(false);
			GameCtrl.GetInstance().SetIsHoldingGun(false);
			player.SetAimState(MyCtrlPlayer.AimTargetState.Nobody, null, false);
			player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
			// The gun is moved back only when it is still in hand, which covers leaving mid-draw,
			// mid-shot or mid-reload.
			if (player.ctrlPlayer.IsHoldingGun())
			{
				player.ctrlPlayer.MountGunToFoot();
			}
		}

		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
		{
			switch (telegram.msg)
			{
				case FSMMessageType.NULL:
					return true;
				case FSMMessageType.MyCtrl_ShootWithoutHorse:
					return true;
				case FSMMessageType.MyCtrl_ChangedWeapon:
					// Plays a two-hand transition idle and drops gun look, switches to the gun if
					// the realtime data selects it, then returns to running on foot.
					player.ctrlPlayer.animationCtrl.PlayAnimation(1.0f, AnimationType.bothHandsIdle_01_ForTransition, true);
					player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
					if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun)
					{
						player.ctrlPlayer.DisableKnife();
						player.ctrlPlayer.EnableGun();
					}
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
					return true;
			}
			return false;
		}
	}
}
