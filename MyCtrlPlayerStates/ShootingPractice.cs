/*
 * Runs the shooting-practice mini-game as a sub-state machine in currentShootPracticeStates. The
 * Null case clears a pending click, makes the player unhittable, and waits until a
 * MyCtrl_IsBlackInitPlayer message arrives. Then it swaps the UI, sets up the player and camera,
 * and parents the player to the camera. After that it loops aim, shoot and recover once per click.
 * A GameShootPracticeLeave message sets Finished, which undoes that setup and dispatches
 * MyCtrl_RunWithoutHorse.
 */
namespace MyCtrlPlayerStates{
	internal class ShootingPractice : State<MyCtrlPlayer>{
		/// <summary>
		/// Lazily created shared instance; progress lives in the player's data.
		/// </summary>
		private static ShootingPractice instance = null;
		
		private ShootingPractice(){}
		
		public static ShootingPractice Instance{
			get{
				if (instance == null){
					instance = new ShootingPractice();
				}
				return instance;
			}
		}
		
		public override void Enter(MyCtrlPlayer player){
			player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.Null;
		}
		
		public override void Execute(MyCtrlPlayer player){
			switch(player.m_dMyCtrlPlayerData.currentShootPracticeStates){
				case ShootingPracticeStates.Null:
					// Clearing the click first keeps an earlier tap from firing the first practice
					// shot.
					InputPool.buttonShootClicked = false;
					GameCtrl.GetInstance().SetCanHitPlayer(false);
					player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.WaitingBlackEffect;
				break;
				
				// Only OnMessage moves play out of this wait.
				case ShootingPracticeStates.WaitingBlackEffect:
				break;
				
				case ShootingPracticeStates.IsBlackInitPlayer:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ShootPractice_Show, new UISpPara(ShootPracticeWindows.Shooting, UIWindows.PlayingUI));
					// The regulator is switched off for the whole mini-game.
					player.m_dMyCtrlPlayerData.m_tTimeRegulator.DisableRegulator();
					player.InitPlayerShootPractice();
				
					player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.SetParentToCamera;
				
					GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_ShootPractice, 1.0f);
				break;
			
				case ShootingPracticeStates.SetParentToCamera:
					// The root is parented to the camera one tick after the camera target is set,
					// so the player moves with the camera.
					player.ctrlPlayer.Root.parent = GameCtrl.GetInstance().cameraCtrl.transform;
					player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.GunOnHandsAimed;
					break;
				case ShootingPracticeStates.GunOnHandsAimed:
					// Each click fires one shot; the flag is cleared only at the shot point, so a
					// click during the wind-up is absorbed by the same shot.
					if (InputPool.buttonShootClicked == true){
						player.PlayShootPracticeGunEffect(true);
						player.PlaySpShootAni();
						player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.GunOnReadToShoot_BeforeShoot;
					}//end if
					break;
				case ShootingPracticeStates.GunOnReadToShoot_BeforeShoot:
					if (player.IsSpAniReachShoot()){
						AudioController.GetInstance().PlaySound(AudioName.shoot_pistol, 1.0f);
						InputPool.buttonShootClicked = false;
						player.GunShootPracticeTarget();
						player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.GunOnReadToShoot_AfterShoot;
					}//end if
					break;
				case ShootingPracticeStates.GunOnReadToShoot_AfterShoot:
					// At 0.9 of the shoot animation the aim pose blends back in over 0.2, ready
					// for the next click.
					if (player.IsSpShootAniFinish(0.9f)){
						player.PlaySpAimAni(0.2f);
						player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.GunOnHandsAimed;
					}//end if
					break;
				
				// Restores the playing UI, the player, the hittable flag and the on-foot camera
				// set up earlier, then leaves through a message to the player itself.
				case ShootingPracticeStates.Finished:
					//ui change
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ShootPractice_Hide, null);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);
				
					player.RecoverPlayerShootPractice();
					GameCtrl.GetInstance().SetCanHitPlayer(true);
					GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
					MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
				break;
			}//end switch
		}//end method
		
		public override void Exit(MyCtrlPlayer player){
		}//end method
		
		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram){
			switch(telegram.msg){
				// Leaving sets Finished from any sub-state; the teardown then runs on the next
				// Execute tick.
				case FSMMessageType.GameShootPracticeLeave:
					player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.Finished;
				break;
				
				case FSMMessageType.MyCtrl_IsBlackInitPlayer:
					player.m_dMyCtrlPlayerData.currentShootPracticeStates = ShootingPracticeStates.IsBlackInitPlayer;
					return true;
			}//end switch
			return false;
		}//end method
	}//end class
}//end namespace
