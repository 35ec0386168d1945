/*
 * Runs an enemy's gunfight as a sub-state that moves forward one step for each Execute call. The
 * current step is kept in m_dPlayerBaseData.m_sCurrentGunShootStates and the timing in the shared
 * m_tTimeRegulator. Enter resets the step to Init and the shot counter. Execute then goes through
 * choosing or running to a shooting position, drawing the gun, aiming, firing one or two shots,
 * ducking and reloading; most steps wait for the regulator to run out before acting. OnMessage
 * handles BeHit in one of two ways: it sends ToBeHitState to the same player, or, only once and at
 * low health, it sends the player running to an escape position.
 */
using UnityEngine;

class CommonGunShoot:State<PlayerBase>
{
	static CommonGunShoot instance;
	CommonGunShoot(){}

	/// <summary>
	/// Created lazily on first access. The object has no fields of its own, so one instance serves
	/// every player and all per-player data lives in PlayerBase.
	/// </summary>
	public static CommonGunShoot Instance
	{ get {if (instance == null) instance = new CommonGunShoot();return instance;} } 

	public override void Enter(PlayerBase player)
	{
		// Stops any movement left over from the previous state before the gunfight starts at Init.
		player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.Idle, null);

		player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.Init;

		// Counts trigger pulls since the last duck check in GunOnReadToShoot_AfterShoot.
		player.m_dPlayerBaseData.curShootCount = 0;
	}
	public override void Execute(PlayerBase player)
	{
		// Each call handles one step only. A step either keeps waiting or does its action and sets
		// the next step, which runs on a later call.
		switch (player.m_dPlayerBaseData.m_sCurrentGunShootStates)
		{
		case CommonGunShootStates.Init:
			//判断是否需要改变开枪点.
			if (ShootPosCtrl.GetInstance ().NeedChanggeShootPos (player.m_dPlayer.Neck.position, player.m_dPlayer.GetPosition (), 
				GameCtrl.GetInstance ().myPlayer)) {
				// Clears hasEnemy on the position currently held before it is replaced.
				if (player.m_dPlayerBaseData.m_dAIdata.shootPos != null) {
					player.m_dPlayerBaseData.m_dAIdata.shootPos.hasEnemy = false;
				}
				//获得开枪点
				player.m_dPlayerBaseData.m_dAIdata.shootPos = ShootPosCtrl.GetInstance ().GetBestShootPos (player.m_dPlayer.GetPosition (), 
					GameCtrl.GetInstance ().m_pCtrlPlayer.GetPosition ());
				// A null result means no position was available, so the enemy skips running and
				// goes straight to shooting where it stands.
				if (player.m_dPlayerBaseData.m_dAIdata.shootPos == null) {
					//没有空的开枪点: 就地开枪
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.ArriveDesReadyToShoot;
					break;
				}
				//跑向开枪点
				player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
				player.m_dPlayer.SetNavMesDestination (player.m_dPlayerBaseData.m_dAIdata.shootPos.GetPosition ());
				player.m_dPlayer.SetNavMesSpeed (player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
				// A 1 second period, so RunToShootPos checks again once per second whether the
				// position still suits.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (1.0f);

				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.RunToShootPos;
			} else {
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.ArriveDesReadyToShoot;
				player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.Idle, null);
			}

			break;
		case CommonGunShootStates.ArriveDesReadyToShoot:
			player.m_dPlayer.RotateToDir(GameCtrl.GetInstance ().m_pCtrlPlayer.GetPosition()-player.m_dPlayer.GetPosition());


			// Three outcomes: reload if the ammo is low, aim if the gun is in hand, otherwise
			// start drawing the gun.
			if (player.m_dPlayer.IsHoldingGun ()) {
				if (player.NeedReloadBullets ()) {
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.ReadyToReloadBullet;
				} else {
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.GetAttackWaitTime ());
					player.m_dPlayer.PlayGunHoldingAim_AI ();
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnHandsAimed;
				}
			} else {
				player.m_dPlayerBaseData.curAnimationType = player.m_dPlayer.PlayTakingGun_AI ();
				// The first wait lasts until the gun comes out of the taking animation; only then
				// is it mounted to the hands.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.m_dPlayer.MountGunsOutTime_AI ());
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.IsTakingGuns_BeforeMount;
			}
			break;
		case CommonGunShootStates.IsTakingGuns_BeforeMount:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				player.m_dPlayer.MountGunToHands ();
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.IsTakingGuns_AfterMount;
				// The second wait is 80% of the taking animation stored in curAnimationType. For
				// example, a 1.5 s animation gives 1.2 s before aiming.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.m_dPlayer.animationCtrl.GetAnimationTime (player.m_dPlayerBaseData.curAnimationType)*0.8f);
			}
			break;
		case CommonGunShootStates.IsTakingGuns_AfterMount:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				player.m_dPlayer.PlayGunHoldingAim_AI ();
				// The first aim after drawing waits the attack wait time plus a random 0 to 1 s.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.GetAttackWaitTime()+Random.Range(0.0f,1.0f));
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnHandsAimed;
			}
			break;
		case CommonGunShootStates.GunOnHandsAimed:
			//判断是否需要改变开枪点
			player.m_dPlayer.RotateToDir(GameCtrl.GetInstance ().m_pCtrlPlayer.GetPosition()-player.m_dPlayer.GetPosition());

			// The enemy keeps turning toward the controlled player on every call, and only acts
			// once the timer has ended and GetCanHitPlayer allows a hit.
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()&&GameCtrl.GetInstance().GetCanHitPlayer()) {
				player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();

				if (ShootPosCtrl.GetInstance ().NeedChanggeShootPos (player.m_dPlayer.Neck.position, player.m_dPlayer.GetPosition (), 
					GameCtrl.GetInstance ().myPlayer)) {
					ShootPos shootPos = ShootPosCtrl.GetInstance ().GetBestShootPos (player.m_dPlayer.GetPosition (), 
						GameCtrl.GetInstance ().m_pCtrlPlayer.GetPosition ());
					// No better position was found, so the enemy keeps its current one and waits
					// another attack interval before checking again.
					if (shootPos == null) {
						player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.GetAttackWaitTime ());
						break;
					}
					if (player.m_dPlayerBaseData.m_dAIdata.shootPos != null) {
						player.m_dPlayerBaseData.m_dAIdata.shootPos.hasEnemy = false;
					}
					player.m_dPlayerBaseData.m_dAIdata.shootPos = shootPos;
					player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
					player.m_dPlayer.SetNavMesDestination(shootPos.GetPosition());
					player.m_dPlayer.PlayGunHoldingIdle_AI ();
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(1.0f);
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.RunToShootPos;
				} else {
					// Counted once per trigger pull, even for DoubleGun, which fires twice per
					// pull.
					player.m_dPlayerBaseData.curShootCount++;
					player.m_dPlayer.PlayShootingAni_AI ();
					// ReachShootTime1_AI is the delay from the start of the shooting animation to
					// the first shot.
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.m_dPlayer.ReachShootTime1_AI());
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnReadToShoot_BeforeShoot1;
				}
			}
			break;
		case CommonGunShootStates.GunOnReadToShoot_BeforeShoot1:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				player.AudioGunShoot ();
				// Sets the next wait from the animation timings. Example with times 0.2 and 0.5
				// and an animation of 1.0: DoubleGun waits 0.3 for its second shot, then 0.5 to
				// the end; single guns wait 0.8 to the end.
				switch (player.m_dPlayer.GetCurrentGunType ()) {
				case GunType.DoubleGun:
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnReadToShoot_BeforeShoot2;
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.m_dPlayer.ReachShootTime2_AI()-player.m_dPlayer.ReachShootTime1_AI());
					break;
				case GunType.RightGun:
				case GunType.LongGunShotgun:
				case GunType.LongGunRilfe:
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetShootAniTime()-player.m_dPlayer.ReachShootTime1_AI());
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnReadToShoot_AfterShoot;
					break;
				}
				// Each shot rolls its own hit using GetHitRate from the right upper arm; the last
				// argument is true for the first shot and false for the second.
				if (player.m_dPlayer.EnemyGunShootHit (player.GetHitRate (), player.m_dPlayer.RUpperArm.position, true)) {
					GameCtrl.GetInstance ().m_pCtrlPlayer.SubPlayerBlood (player.GetAttackBlood (),player.m_dPlayer.GetPosition ());
				}
				// One bullet per shot, so a DoubleGun pull uses two.
				player.SubAIBullets (1);

			}
			break;
		case CommonGunShootStates.GunOnReadToShoot_BeforeShoot2:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				player.AudioGunShoot ();					
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.m_dPlayer.GetShootAniTime ()-player.m_dPlayer.ReachShootTime2_AI());
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnReadToShoot_AfterShoot;
				if (player.m_dPlayer.EnemyGunShootHit (player.GetHitRate (), player.m_dPlayer.RUpperArm.position, false)) {
					GameCtrl.GetInstance ().m_pCtrlPlayer.SubPlayerBlood (player.GetAttackBlood (),player.m_dPlayer.GetPosition ());
				}
				player.SubAIBullets (1);
			}
			break;
		case CommonGunShootStates.GunOnReadToShoot_AfterShoot:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				// Random.Range(2, 4) with ints returns 2 or 3 and is rolled again on every check.
				// A count of 2 passes about half the time and a count of 3 always passes. The
				// counter resets even if ducking is not possible.
				if (player.m_dPlayerBaseData.curShootCount >= Random.Range (2, 4)) {
					player.m_dPlayerBaseData.curShootCount = 0;
					if (ShootPosCtrl.GetInstance ().CanSquattDown (player.m_dPlayer,GameCtrl.GetInstance ().myPlayer)) {
						player.m_dPlayer.PlayAvoidAni ();
						player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(3.0f,5.0f));
						player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.Avoiding;
						// Leaves Execute at once; nothing follows the switch, so this acts like
						// break.
						return;
					}
				}
				if (player.NeedReloadBullets ()) {
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.ReadyToReloadBullet;
				} else {

					player.m_dPlayer.PlayGunHoldingAim_AI ();
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.GetAttackWaitTime ());
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnHandsAimed;
				}
			}
			break;
		case CommonGunShootStates.Avoiding:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				// After ducking, the enemy aims again if it still holds the gun; otherwise it goes
				// back to the drawing steps.
				if (player.m_dPlayer.IsHoldingGun ()) {
					player.m_dPlayer.PlayGunHoldingAim_AI ();
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (player.GetAttackWaitTime ());
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnHandsAimed;
				} else {
					player.m_dPlayer.PlayTakingGun_AI ();
					player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.IsTakingGuns_BeforeMount;
				}
			}
			break;
		case CommonGunShootStates.ReadyToReloadBullet:
			// PlayReloadBullet_AI starts the reload animation and returns its type, which is used
			// to look up the length. The wait is 70% of that, so a 2 s animation waits 1.4 s.
			player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (0.7f*player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayReloadBullet_AI()));
			player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.ReloadBullets;
			break;
		case CommonGunShootStates.ReloadBullets:
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd ()) {
				// The bullet count is refilled on both the PlayerBase side and the Player side.
				player.AIReloadBullets ();
				player.m_dPlayer.ReloadBullets ();
				player.m_dPlayer.PlayGunHoldingAim_AI ();
				// After a reload the first shot comes after only 0.3 to 0.5 s, not the full attack
				// wait.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (Random.Range(0.3f,0.5f));
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.GunOnHandsAimed;
			}
			break;
		case CommonGunShootStates.RunToShootPos:
			//判断是否需要改变开枪点
			if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()) {
				// The regulator is re-enabled here rather than reset with a new period.
				player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator ();
				if (ShootPosCtrl.GetInstance ().NeedChanggeShootPos (player.m_dPlayer.Neck.position, player.m_dPlayer.GetPosition (), 
					GameCtrl.GetInstance ().myPlayer)) {
					if (player.m_dPlayerBaseData.m_dAIdata.shootPos != null) {
						player.m_dPlayerBaseData.m_dAIdata.shootPos.hasEnemy = false;
					}
					//获得开枪点
					player.m_dPlayerBaseData.m_dAIdata.shootPos = ShootPosCtrl.GetInstance ().GetBestShootPos (player.m_dPlayer.GetPosition (), 
						GameCtrl.GetInstance ().m_pCtrlPlayer.GetPosition ());
					// No new position: the current navigation target stays, and this call skips
					// the arrival check below.
					if (player.m_dPlayerBaseData.m_dAIdata.shootPos == null) {
						break;
					}
					//跑向开枪点
					player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
					player.m_dPlayer.SetNavMesDestination (player.m_dPlayerBaseData.m_dAIdata.shootPos.GetPosition ());
					player.m_dPlayer.SetNavMesSpeed (player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
				}
			}
			// Arrival is measured only on the XZ plane, so height differences do not block it.
			if (player.m_dPlayer.IsArriveXZ ()) {
				player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.Idle, null);

				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.ArriveDesReadyToShoot;
			}
			break;
		// This step is entered only from OnMessage when an escape position is found.
		case CommonGunShootStates.RunToEscapePos:
			if (player.m_dPlayer.IsArriveXZ ()) {
				player.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.Idle, null);
				player.m_dPlayer.RotateToDir(GameCtrl.GetInstance ().m_pCtrlPlayer.GetPosition()-player.m_dPlayer.GetPosition());
				player.m_dPlayer.PlayAvoidAni ();
				// Ducking after an escape lasts 5 to 7 s, longer than the 3 to 5 s after a volley.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime (Random.Range (5.0f, 7.0f));
				player.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.Avoiding;
			}
			break;
		}
	}
	public override void Exit(PlayerBase player)
	{
	}
	public override bool OnMessage(PlayerBase playerBase, Telegram telegram)
	{
		FSMMessageType msg = telegram.msg;
		switch (msg) {
		case FSMMessageType.BeHit:
			// For BeHit, extraInfo carries the body part that was struck.
			ColliderBodyParts colliderBodyParts = (ColliderBodyParts)telegram.extraInfo;
			bool needToBeHit = false;
			if (colliderBodyParts == ColliderBodyParts.Head) {
				// A head hit causes a hit reaction 40% of the time. A body hit does so only while
				// the enemy is standing still, again with a 40% chance.
				if (Random.Range (0, 1.00f) < 0.4f) {
					needToBeHit = true;
				}
			} else {
				if (!playerBase.m_dPlayer.IsMoving () && Random.Range (0, 1.00f) < 0.4f) {
					needToBeHit = true;
				}
			}
			if (needToBeHit) {
				// Sent from the player to itself, so its own machine switches to the hit state.
				MessageDispatcher.Instance.DispatchMsg (playerBase.ID (), playerBase.ID (), FSMMessageType.ToBeHitState);
			} else {
				// Escape is tried at most once per gunShootHasEscape flag, and only at a third of
				// max blood or below; for example, a max of 90 allows it at 30.
				if (playerBase.m_dPlayerBaseData.gunShootHasEscape == false&&
					playerBase.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood<=playerBase.m_dPlayerBaseData.m_dProperty.m_dMaxBlood/3) {
					// The flag is set before the search, so a failed search still uses up the
					// single escape.
					playerBase.m_dPlayerBaseData.gunShootHasEscape = true;
					// GetEscapePos writes the chosen position into shootPos through ref; only a
					// true result starts the run.
					if (ShootPosCtrl.GetInstance().GetEscapePos(playerBase.m_dPlayer.GetPosition(),GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),
						                                            ref playerBase.m_dPlayerBaseData.m_dAIdata.shootPos)) {
						playerBase.m_dPlayer.SetCurrentMoveStates (CommonMoveStates.MoveType.NavAgentMove, playerBase.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
						playerBase.m_dPlayer.SetNavMesDestination(playerBase.m_dPlayerBaseData.m_dAIdata.shootPos.GetPosition());
						playerBase.m_dPlayer.PlayGunHoldingIdle_AI ();
						playerBase.m_dPlayerBaseData.m_sCurrentGunShootStates = CommonGunShootStates.RunToEscapePos;
					}
				}
			}
			// BeHit always counts as handled. Every other message returns false, so this state
			// does not handle it.
			return true;
		default:
			return false;
		}
	}
}
