/*
 * A single shared state object drives the player's gun use while mounted, through a sub-state kept
 * in player.m_dMyCtrlPlayerData.currentShootWithHorseStates. Enter resets that sub-state and both
 * timers. Each Execute tick either hands off to dismounting or advances one step of the chain. The
 * chain draws the gun, aims, fires one or two shots by gun type and reloads. When the idle timer
 * runs out it holsters the gun and dispatches MyCtrl_RunWithHorse. Exit and the weapon-change
 * message both clear the aim, gun-look and shooting flags that the chain sets.
 */
namespace MyCtrlPlayerStates{
	internal class ShootWithHorseState : State<MyCtrlPlayer>{
		/// <summary>
		/// Created on the first Instance read, with no locking, and shared by every player, so
		/// per-player progress lives in the player's data rather than in fields here.
		/// </summary>
		private static ShootWithHorseState instance = null;

		private ShootWithHorseState(){}

		public static ShootWithHorseState Instance{
			get{
				if (instance == null){
					instance = new ShootWithHorseState();
				}
				return instance;
			}
		}
		
		public override void Enter(MyCtrlPlayer player){
			// Null makes the next Execute run the draw decision, and both regulators restart with
			// a zero period.
			player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.Null;
			player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.0f);
			player.m_dMyCtrlPlayerData.m_tTimeShootRegulator.ResetPeriodTime(0.0f);
			//record current player state
			GameCtrl.GetInstance().SetIsHoldingGun(true);
		}
		
		public override void Execute(MyCtrlPlayer player){
			// The horse button outranks all shooting logic. The button flags are cleared after
			// dispatching so one press is handled once.
			if (InputPool.buttonOnHorse == true){
				MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.GetOffHorse);
				InputPool.ClearHorseButtons();
			}else{
				
				player.PlayPlayHorseTurnAni(true);
				// While the horse moves the camera follows the player's look. When it stands, the
				// horse turns itself toward the camera instead.
				if (player.myHorse.IsMoving()){
					player.m_dMyCtrlPlayerData.currentRunWithHorseStates = RunWithHorseStates.Running;
					
					GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = true;
				}else{
					
					GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = false;
					player.myHorse.RotateToCameraDir();
				}
				switch(player.m_dMyCtrlPlayerData.currentShootWithHorseStates){
					case ShootWithHorseStates.Null:
					// If a gun is already in hand, the chain jumps to waiting for the draw
					// animation. Otherwise it draws only when shoot is held or a reload is
					// pending, and with neither it goes back to RunWithHorse.
					case ShootWithHorseStates.NoGunOnHands:
						if (player.ctrlPlayer.IsHoldingGun()){
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsTakingGuns_AfterMount;
						}else {
							if (InputPool.buttonShootPressing == true || player.m_dMyCtrlPlayerData.ReadyToReloadBullets == true){
								
								player.ctrlPlayer.EnableGun();
								player.ctrlPlayer.PlayTakingGunOnHorse();
								
								player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsTakingGuns_BeforeMount;
							}else{
								MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
							}// end if
						}//end if
						break;
					case ShootWithHorseStates.IsTakingGuns_BeforeMount:
						// The gun model is attached to the hands only once the draw animation
						// allows it.
						if (player.ctrlPlayer.CanMountGunsOutOnHorse()){
							
							player.ctrlPlayer.MountGunToHands();
							
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsTakingGuns_AfterMountEnableGunLook;
						}//end if
						break;
					case ShootWithHorseStates.IsTakingGuns_AfterMountEnableGunLook:
						// The same draw animation is checked twice: gun look is enabled at 0.4,
						// and at 0.7 (the next case) the aim pose plays.
						if (player.ctrlPlayer.IsTakingGunFinishedOnHorse(0.4f)){
							player.ctrlPlayer.EnableLook(LookType.gun_look,0.3f);
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsTakingGuns_AfterMount;
						}//end if
						break;
					case ShootWithHorseStates.IsTakingGuns_AfterMount:
						if (player.ctrlPlayer.IsTakingGunFinishedOnHorse(0.7f)){
							
							player.ctrlPlayer.PlayGunHoldingAim_Player();
							// This period is the holster timer. If it ends without shooting or
							// reloading, the gun is put away.
							player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromAimOnHorse);
							
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnHandsAimed;
						}//end if
						break;
					
					case ShootWithHorseStates.GunOnHandsAimed:
						// Priority here is shoot, then reload, then holster. While shoot is held,
						// the holster timer is not checked at all.
						player.UpdateAimTarget();
						if (InputPool.buttonShootPressing == true){
							if (player.ctrlPlayer.HasBulletsClip()){
								// m_tTimeShootRegulator is the cooldown set after each shot, so a
								// held button fires again only after it ends.
								if (player.m_dMyCtrlPlayerData.m_tTimeShootRegulator.IsTimeEnd()){
									GameCtrl.GetInstance().SetIsShooting(true);
									player.ctrlPlayer.PlayShootingAni_Player();
									player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnReadToShoot_BeforeShoot1;
								}
							}else if (player.ctrlPlayer.HasBulletsGunType()){
								player.ctrlPlayer.DisableLook(LookType.gun_look, 0.4f);
								player.ctrlPlayer.PlayReloadBullet_Player();
								player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunBulletReload;
							}//end if
						}else if ((player.m_dMyCtrlPlayerData.ReadyToReloadBullets == true && player.ctrlPlayer.CanReloadBullets()) ||(player.ctrlPlayer.HasBulletsClip() == false && player.ctrlPlayer.HasBulletsGunType() == true)){
							player.ctrlPlayer.DisableLook(LookType.gun_look, 0.4f);
							player.ctrlPlayer.EnableGun();
							player.ctrlPlayer.MountGunToHands();
							player.ctrlPlayer.PlayReloadBullet_Player();
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunBulletReload;
						}else if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd()){
							player.SetAimState(MyCtrlPlayer.AimTargetState.Nobody, null, false);
							player.ctrlPlayer.PlayPullInGunsOnHorse();
							player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromIdle);
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsPullInGuns_BeforeMountDisableGunLook;
						}//end if
						break;
					case ShootWithHorseStates.GunBulletReload:
						player.UpdateAimTarget();
						// Bullets are credited at 0.8 of the reload animation. The gun look turned
						// off before reloading is turned back on, and the holster timer restarts.
						if (player.ctrlPlayer.IsReloadBulletFinish_Player(0.8f)){
							player.m_dMyCtrlPlayerData.ReadyToReloadBullets = false;
							player.ctrlPlayer.ReloadBullets();
							
							player.ctrlPlayer.PlayGunHoldingAim_Player();
							player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromAimOnHorse);
							
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnHandsAimed;
							player.ctrlPlayer.EnableLook(LookType.gun_look,0.3f);
						}//end if
						break;
					// Until the animation reaches its first shot point, the character keeps aiming
					// and turns to the camera or adjusts its run direction.
					case ShootWithHorseStates.GunOnReadToShoot_BeforeShoot1:
						player.UpdateAimTarget();
						
						if (!player.ctrlPlayer.IsMoving()){
							player.ctrlPlayer.RotateToCameraDir();
						}else{
							player.ctrlPlayer.JudgeRunBackFront();
						}//end if
						if (player.ctrlPlayer.IsAniReachShoot1_Player()){
							player.MyGunShootHit(player.myHorse.GetPosition(), false);
							player.ctrlPlayer.SubBullets(1);
							// A DoubleGun fires a second shot only if the clip still holds
							// bullets. With 1 bullet, the shot at 132 empties it and the chain
							// goes straight to AfterShoot. A gun type not listed here leaves the
							// sub-state unchanged.
							switch(player.ctrlPlayer.GetCurrentGunType()){
								case GunType.DoubleGun:
									if (player.ctrlPlayer.HasBulletsClip()){
										player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnReadToShoot_BeforeShoot2;
									}else{
										player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnReadToShoot_AfterShoot;
									}
									break;
								case GunType.RightGun:
								case GunType.LongGunShotgun:
								case GunType.LongGunRilfe:
									player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnReadToShoot_AfterShoot;
									break;
							}//end switch
						}//end if
						break;
					case ShootWithHorseStates.GunOnReadToShoot_BeforeShoot2:
						player.UpdateAimTarget();
						if (!player.ctrlPlayer.IsMoving()){
							player.ctrlPlayer.RotateToCameraDir();
						}else{
							player.ctrlPlayer.JudgeRunBackFront();
						}//end if
						if (player.ctrlPlayer.IsAniReachShoot2_Player()){
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnReadToShoot_AfterShoot;
							// The second shot passes true to MyGunShootHit, unlike the first.
							player.MyGunShootHit(player.myHorse.GetPosition(), true);
							player.ctrlPlayer.SubBullets(1);
						}//end if
						break;
					case ShootWithHorseStates.GunOnReadToShoot_AfterShoot:
						player.UpdateAimTarget();
						// Near the end (0.99) of the shoot animation, the cooldown, holster and
						// aim-update timers all restart before the chain returns to aiming.
						if (player.ctrlPlayer.IsShootAniFinish_Player(0.99f)){
							GameCtrl.GetInstance().SetIsShooting(false);
							player.m_dMyCtrlPlayerData.m_tTimeShootRegulator.ResetPeriodTime(player.GetShootWaitTime());
							player.ctrlPlayer.PlayGunHoldingAim_Player();
							player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(ParamData.PullInGunFromAimOnHorse);
							player.m_dMyCtrlPlayerData.m_tTimeUpdateAimTarget.ResetPeriodTime(ParamData.AimTargetUpdateTime);
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.GunOnHandsAimed;
						}//end if
						break;
					
					case ShootWithHorseStates.IsPullInGuns_BeforeMountDisableGunLook:
						// Holstering runs in three steps: gun look is dropped at 0.6, the gun
						// moves to its holster when allowed, and at 0.9 of the pull-in control
						// returns to RunWithHorse.
						if (player.ctrlPlayer.IsPullInGunFinshedOnHorse(0.6f)){
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsPullInGuns_BeforeMount;
							player.ctrlPlayer.DisableLook(LookType.gun_look, 0.3f);
						}//end if
						break;
					case ShootWithHorseStates.IsPullInGuns_BeforeMount:
						if (player.ctrlPlayer.CanMountGunsInOnHorse()){
							
							player.ctrlPlayer.MountGunToFoot();
							player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.IsPullInGuns_AfterMount;
						}//end if
						break;
					case ShootWithHorseStates.IsPullInGuns_AfterMount:
						if (player.ctrlPlayer.IsPullInGunFinishedFromIdle(0.9f)){
							// The sub-state stays at IsPullInGuns_AfterMount until the dispatched
							// message leaves this state.
							MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
						}//end if	
						break;
				}//end switch
			}//end if
		}//end method
		
		/// <summary>
		/// Undoes the flags set by Enter and by shooting, whatever sub-state the player leaves
		/// from.
		/// </summary>
		public override void Exit(MyCtrlPlayer player){
			GameCtrl.GetInstance().SetIsShooting(false);
			player.SetAimState(MyCtrlPlayer.AimTargetState.Nobody, null, false);
			GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = false;
			
			player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
			GameCtrl.GetInstance().SetIsHoldingGun(false);
		}//end method
		
		/// <summary>
		/// Returns true for handled messages and false for any other.
		/// </summary>
		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram){
			switch(telegram.msg){
				case FSMMessageType.NULL:
					return true;
				case FSMMessageType.MyCtrl_ChangedWeapon:
					// After a weapon change the chain restarts from Null, with the aim and gun
					// look cleared. The knife is swapped for the gun only when the player data
					// says a gun is in use, and control then goes to RunWithHorse.
					player.ctrlPlayer.animationCtrl.PlayAnimation(1.0f, AnimationType.bothHandsIdle_01_ForTransition, true);
					player.m_dMyCtrlPlayerData.currentShootWithHorseStates = ShootWithHorseStates.Null;
					
					player.SetAimState(MyCtrlPlayer.AimTargetState.Nobody, null, false);
					player.ctrlPlayer.DisableLook(LookType.gun_look, 0.5f);
					
					if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun){
						player.ctrlPlayer.DisableKnife();
						player.ctrlPlayer.EnableGun();
					}//end if
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
					return true;
			}//end switch
			return false;
		}//end method
	}//end class
}//end namespace
