/*
 * Runs the player's death and optional revival as a sub-state machine kept in
 * player.m_dMyCtrlPlayerData.currentReadyToDieStates, advanced one step per Execute tick. Enter
 * resets it to Null, and the Null case does the one-time death setup. PlayingReadyToDieAni then
 * waits for the death animation and opens a choice window. OnMessage moves it on: a
 * recover-success message arms a short timer for ReadyToRecover, and a recover-failed message
 * quits to a scene. RecoverSuccess restores play and dispatches a message to the player itself to
 * pick the next state.
 */
namespace MyCtrlPlayerStates{
	internal class ReadyToDieState : State<MyCtrlPlayer>{
		/// <summary>
		/// Lazily created shared instance; the state keeps no progress of its own, since all of it
		/// lives in the player's data object.
		/// </summary>
		private static ReadyToDieState instance = null;

		private ReadyToDieState(){}

		public static ReadyToDieState Instance{
			get{
				if (instance == null){
					instance = new ReadyToDieState();
				}
				return instance;
			}
		}

		public override void Enter(MyCtrlPlayer player){
			// Null makes the first Execute tick run the death setup.
			player.m_dMyCtrlPlayerData.currentReadyToDieStates = ReadyToDieStates.Null;
			UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		}

		public override void Execute(MyCtrlPlayer player){
			switch(player.m_dMyCtrlPlayerData.currentReadyToDieStates){
				case ReadyToDieStates.Null:
					// Null runs once per entry because this case ends by moving to
					// PlayingReadyToDieAni.
					GameCtrl.GetInstance().SetIsPlayerDead(true);
					
					//Camera Set
					if (GameCtrl.GetInstance().GetIsOnHorse()){
						player.myHorse.StopRotate();
						//stop running with horses' ani
						player.ctrlPlayer.animationCtrl.StopAnimationLayer1();
						player.myHorse.animationCtrl.StopAnimationLayer1();
						player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
						
						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse2Die, 1.0f);
						
						// Parenting the root to the horse's DieFallOff transform and copying its
						// rotation and position puts the player at that transform before the death
						// animation starts.
						player.ctrlPlayer.Root.parent = player.myHorse.DieFallOff;
						player.ctrlPlayer.Root.rotation = player.myHorse.DieFallOff.rotation;
						player.ctrlPlayer.Root.position = player.myHorse.DieFallOff.position;
					}else{
						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse2Die, 1.0f);
					}//end if
				
					AudioController.GetInstance().PlaySound(AudioName.player_dead, 1.0f);
					player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
					//Close All Collider
					player.ctrlPlayer.DisableAllCollider();
					player.PlayReadyToDie_Player();
					player.ctrlPlayer.MountGunToFoot();
					player.m_dMyCtrlPlayerData.currentReadyToDieStates = ReadyToDieStates.PlayingReadyToDieAni;	
					break;
				case ReadyToDieStates.PlayingReadyToDieAni:
					// Polled every tick until the death-animation check, given 0.95, passes.
					if (player.IsPlayReadyToDieFinish_Player(0.95f)){
						player.m_dMyCtrlPlayerData.currentReadyToDieStates = ReadyToDieStates.WaitingPlayerMakeChoose;
						UI_Manage.GetInstance().uiPlayingUICreator.DisableButtons();
						
						// In a mission the mission-failed retry window opens, otherwise the
						// died-recover window; both return to PlayingUI.
						if (MissionCtrl.IsInMission()){
							UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionFailed_RetryContinue, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
						}else{
							UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Show, UIWindows.PlayingUI);
						}//end if
					}//end if
					break;
				case ReadyToDieStates.WaitingPlayerMakeChoose:
					// Nothing happens here; only OnMessage leaves this sub-state.
					break;
				case ReadyToDieStates.ReadyToRecover:
					// OnMessage reset this regulator to a 0.1 period, so the recovery work waits
					// that long after the black screen effect starts.
					if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd()){
						if (GameCtrl.GetInstance().GetIsOnHorse()){
							player.SetPlayerOffHorse();
						}//end if
						GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
						
						// Horse buttons and the on-horse flag are cleared so recovery always
						// continues on foot, matching the RunWithoutHorse camera.
						InputPool.ClearHorseButtons();
						GameCtrl.GetInstance().SetIsOnHorse(false);
						
						player.ctrlPlayer.DisableKnife();
						player.ctrlPlayer.MountGunToFoot();
						
						player.PlayRecoverAni_Player();
						// RecoverSuccess runs on the very next tick; it does not wait for the
						// recover animation to finish.
						player.m_dMyCtrlPlayerData.currentReadyToDieStates = ReadyToDieStates.RecoverSuccess;
					}//end if
					break;
				case ReadyToDieStates.RecoverSuccess:
					GameCtrl.GetInstance().SetIsPlayerDead(false);
					player.ctrlPlayer.EnableAllCollider();
					UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
					// A knife always leads back to running; any other gun type leads to shooting
					// only while a gun is held, otherwise to running.
					switch(player.ctrlPlayer.GetCurrentGunType()){
						case GunType.Knife:
							MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
							break;
						default:
							if (player.ctrlPlayer.IsHoldingGun()){
								MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_ShootWithoutHorse);
							}else{
								MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
							}//end if
							break;
					}//end switch
					break;
			}//end switch
		}//end method
		
		public override void Exit(MyCtrlPlayer player){
		}//end method
		
		/// <summary>
		/// Returns true when the message is handled here and false for any other message.
		/// </summary>
		public override bool OnMessage(MyCtrlPlayer player, Telegram telegram){
			switch(telegram.msg){
				case FSMMessageType.MyCtrl_RecoverSuccess:
					// Arms the timer that ReadyToRecover waits on.
					player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.1f);
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					player.m_dMyCtrlPlayerData.currentReadyToDieStates = ReadyToDieStates.ReadyToRecover;
					GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
					return true;
				case FSMMessageType.MyCtrl_RecoverFailed:
					// The failed-recovery exit scene depends on the device setting: Bar on a very
					// bad phone, NoviceVillage otherwise.
					if (GameSystemSetting.IsVeryBadPhone()){
						GameCtrl.GetInstance().Quit(GameScenes.Bar,  SceneState.ForUI);
					}else{
						GameCtrl.GetInstance().Quit(GameScenes.NoviceVillage, SceneState.ForUI);
					}//end if
					return true;
			}//end switch
			return false;
		}//end method
	}//end class
}//end namespace
