/*
 * Four states of a zombie state machine: ModelGenerate waits briefly and then requests Attack,
 * Attack chases and strikes the controlled player, BeHit plays a hit reaction and then requests
 * Attack, and Die plays the death, drops loot and hands the body to the enemy collector. Each
 * state is a single shared object. Enter resets a per-zombie sub-state on the Zombies object, and
 * each Execute call advances it, mostly by polling that zombie's time regulator. State changes are
 * requested through messages the zombie sends to itself.
 */
using UnityEngine;

namespace ZombiesStates
{
	class BeHit:State<Zombies>
	{
		#region 单例实现
		/// <summary>
		/// Created on first access and shared by every zombie, so per-zombie progress must live on
		/// the Zombies object.
		/// </summary>
		static BeHit instance;
		BeHit(){
		}
		public static BeHit Instance{
			get{
				if(instance == null)
				{
					instance = new BeHit();
				}
				return instance;
			}
		}
		#endregion
		
		// Use this for initialization
		public override void Enter(Zombies player)
		{
			player.m_sCurBeHitStates = BeHitStates.NULL;
		}
		
		// Update is called once per frame
		public override void Execute(Zombies player)
		{
			switch(player.m_sCurBeHitStates)
			{
				case BeHitStates.NULL:
					player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
				
					if(player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
						player.beHitAnimation = AnimationType.beHitCrawl;
					else
						player.beHitAnimation = AnimationType.beHit;
				
					// The hit phase ends at 90% of the clip length; for example, a 1.0 s clip
					// gives 0.9 s.
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f*player.m_dPlayer.animationCtrl.GetAnimationTime(player.beHitAnimation));
					player.m_dPlayer.animationCtrl.PlayAnimation(1.0f,player.beHitAnimation,true);
					player.m_sCurBeHitStates = BeHitStates.PlayingBeHitAni;
				
					player.AudioBeHit();
				break;
			
				case BeHitStates.PlayingBeHitAni:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						player.m_sCurBeHitStates = BeHitStates.AfterAniWaiting;
						// AfterAniWaiting then waits on this -1 period through IsTimeEnd.
						player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1);
						player.m_dPlayer.PlayAttackIdle();
					}
				break;
			
				case BeHitStates.AfterAniWaiting:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
						player.m_sCurBeHitStates = BeHitStates.FinishBeHit;
					}
				break;
			
				case BeHitStates.FinishBeHit:
					// Sent on every Execute while in this sub-state, for as long as the machine
					// stays in BeHit.
					MessageDispatcher.Instance.DispatchMsg(player.ID(),player.ID(), FSMMessageType.EnemyAttack);
				break;
			}
		
		}
		
		// Clean up Function
		public override void Exit(Zombies player)
		{
		}
		
		
		/// <summary>
		/// Reports every message as unhandled.
		/// </summary>
		public override bool OnMessage(Zombies player,Telegram telegram)
		{
			return false;
		}

	}

	class Die:State<Zombies>
	{
		#region 单例实现
		static Die instance;
		Die(){
		}
		public static Die Instance{
			get{
				if(instance == null)
				{
					instance = new Die();
				}
				return instance;
			}
		}
		#endregion
		
		public override void Enter(Zombies player)
		{
			player.m_sCurrentDieStates = DieStates.Init;
		}
		
		public override void Execute(Zombies player)
		{
			switch(player.m_sCurrentDieStates)
			{
				case DieStates.Init:
					// Runs once per death: the sub-state moves on at the end, so the hint removal,
					// collider shutdown, shadow removal, sound and death report each happen a
					// single time.
					UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos,player.m_dPlayer.Root,false);
					player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
					// PlayDieAnimation returns the clip it played, and 0.9 times that clip's
					// length sets the wait.
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f*player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation()));
					// Disabling both colliders takes the body out of collisions and raycasts for
					// these parts.
					player.m_dPlayer.bodyBoxCollider.enabled = false;
					player.m_dPlayer.headBoxCollider.enabled = false;
					player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;
				
					if(player.m_dPlayer.Shadow != null)
					{
						Object.Destroy(player.m_dPlayer.Shadow);
						player.m_dPlayer.Shadow = null;
					}
				
					player.AudioDie();
					player.ReportDeath();
				break;
			
				case DieStates.PlayingDieAnimation:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						if(player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
						{
							int dropItemID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
							int goodID = -1;
							int goodNum = 0;
							// GetDropGoods fills goodID and goodNum through ref, and nothing drops
							// when it returns false.
							if(MissionCtrl.GetInstance().GetDropGoods(dropItemID,ref goodID,ref goodNum))
							{
								Object dropPrefab = Resources.Load(MyString.DropItemPrefab);
								GameObject dropItem = Object.Instantiate(dropPrefab) as GameObject;
								dropItem.transform.position = player.m_dPlayer.GetPosition();
								DropItemCtrl dropItemCtrl = dropItem.GetComponent<DropItemCtrl>();
								dropItemCtrl.GoodIDs = goodID;
								dropItemCtrl.GoodNum = goodNum;
								MissionCtrl.GetInstance().AddDropItems(dropItem);
							}
						}
						// After this the zombie stays in HasDisappeared, which does nothing, so
						// the blood bar removal, achievement count and GC hand-off run once.
						player.m_sCurrentDieStates = DieStates.HasDisappeared;
						UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);
						AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(player.m_dPlayerBaseData.m_dProperty.modelType);
						GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
					}
				break;
			
				case DieStates.HasDisappeared:
				break;
			}
		}
		
		public override void Exit(Zombies player)
		{
		}
		
		public override bool OnMessage(Zombies player,Telegram telegram)
		{
			return false;
		}
	}

	class ModelGenerate:State<Zombies>
	{
		#region 单例实现
		static ModelGenerate instance;
		ModelGenerate(){
		}
		public static ModelGenerate Instance{
			get{
				if(instance == null)
				{
					instance = new ModelGenerate();
				}
				return instance;
			}
		}
		#endregion
		
		public override void Enter(Zombies player)
		{
			player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Init;
		}
		
		public override void Execute(Zombies player)
		{
			switch(player.m_sCurEnemyGenerateStates)
			{
				case EnemyGenerateStates.Init:
					player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
					// Random pause of 0.5 to 0.8 s before attacking.
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.5f,0.8f));
					player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Waittime;
				break;
			
				case EnemyGenerateStates.Waittime:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Finished;
					}
				break;
			
				case EnemyGenerateStates.Finished:
					// Repeated on each Execute while Finished.
					MessageDispatcher.Instance.DispatchMsg(player.ID(),player.ID(), FSMMessageType.EnemyAttack);
				break;
			}
		}
		
		public override void Exit(Zombies player)
		{
		}
		
		public override bool OnMessage(Zombies player,Telegram telegram)
		{
			return false;
		}
	}

	class Attack:State<Zombies>
	{
		#region 单例实现
		static Attack instance;
		Attack(){
		}
		public static Attack Instance{
			get{
				if(instance == null)
				{
					instance = new Attack();
				}
				return instance;
			}
		}
		#endregion
		
		/// <summary>
		/// Shared by all zombies; each Execute branch that reads it first overwrites it with the
		/// current player position.
		/// </summary>
		private Vector3 playerPos = Vector3.zero;
		
		public override void Enter(Zombies player)
		{
			player.m_sCurAttackStates = AttackStates.Init;
		}
		
		public override void Execute(Zombies player)
		{
			switch(player.m_sCurAttackStates)
			{
				case AttackStates.Init:
					playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
					player.destination = playerPos;
					// Called before bestRange is read by the NavMesh sample below.
					player.GetBestZombiesRange();
					GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(player.m_dPlayerBaseData.m_dProperty.modelType);
					// Seeks a NavMesh point within bestRange of the player; if none is found, the
					// zombie heads straight for the player.
					if(!MathfVec.SampleRangeNavMesh(playerPos,player.bestRange,ref player.destination,GameCtrl.NavMeshAllMask))
					{
						player.destination = playerPos;
					}
					// Uses the same -0.3 margin as the arrival check in RunToAttackRange.
					if(!player.IsInAttackRange(playerPos,-0.3f))
					{
						player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
						player.m_dPlayer.SetNavMesDestination(player.destination);
					}
					// bestUpdateTime paces the distance check in RunToAttackRange.
					player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.bestUpdateTime);
					player.m_sCurAttackStates = AttackStates.RunToAttackRange;
					player.AudioAttack();
				break;
			
				case AttackStates.RunToAttackRange:
					playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
					if(player.IsInAttackRange(playerPos,-0.3f))
					{
						player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
						player.m_sCurAttackStates = AttackStates.ReadyToAttack;
						player.m_dPlayer.PlayAttackIdle();
						// Short 0.1 s delay before the first swing.
						player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.1f);
						return;
					}
					// Checked once per regulator period: if the player is beyond maxDistance
					// (compared squared to skip a square root), Init picks a fresh destination.
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();
						Vector3 selfPos = player.m_dPlayer.GetPosition();
						if((playerPos - selfPos).sqrMagnitude > player.maxDistance*player.maxDistance)
						{
							player.m_sCurAttackStates = AttackStates.Init;
							return;
						}
					}
					// The zombie reached the sampled point but is still out of range, so it chases
					// the player's current position directly.
					if(player.m_dPlayer.IsArriveXZ())
					{
						player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
						player.m_dPlayer.SetNavMesDestination(playerPos);
						return;
					}
				break;
			
				case AttackStates.ReadyToAttack:
					// Keeps facing the player while waiting to swing.
					player.m_dPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition());
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						// Range is re-checked with margin 0 just before swinging, and failing it
						// restarts the approach from Init.
						if(player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),0f))
						{
							player.m_dPlayer.PlayAttackAnimation();
							player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetAttackReachHitTime1());
							player.m_sCurAttackStates = AttackStates.BeforeHit1;
						}
						else
						{
							player.m_sCurAttackStates = AttackStates.Init;
						}
					}
				break;
			
				case AttackStates.BeforeHit1:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						// Damage needs both the game allowing hits and the zombie still in range
						// at the hit moment; otherwise the hit is skipped but the animation timing
						// continues.
						if(GameCtrl.GetInstance().GetCanHitPlayer() && player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),0f))
						{
							GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(player.GetAttackBlood(),player.m_dPlayer.GetPosition());
						}
						// Waits are relative to the previous hit point, so they add up to the clip
						// length. For example, a 2.0 s clip with hits at 0.6 and 1.2 waits 0.6 and
						// then 0.8; crawlers have a single hit and wait 1.4 after it.
						if(player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl)
						{
							player.m_sCurAttackStates = AttackStates.AfterHit;
							player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetAttackAniTime() - player.m_dPlayer.GetAttackReachHitTime1());
						}
						else
						{
							player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetAttackReachHitTime2() - player.m_dPlayer.GetAttackReachHitTime1());
							player.m_sCurAttackStates = AttackStates.BeforeHit2;
						}
					}
				break;
			
				case AttackStates.BeforeHit2:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						if(GameCtrl.GetInstance().GetCanHitPlayer() && player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),0f))
						{
							GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(player.GetAttackBlood(),player.m_dPlayer.GetPosition());
						}
						player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetAttackAniTime() - player.m_dPlayer.GetAttackReachHitTime2());
						player.m_sCurAttackStates = AttackStates.AfterHit;
					}
				break;
			
				case AttackStates.AfterHit:
					if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
					{
						// If still in range with margin -0.1, the zombie swings again after the
						// wait time ±0.1 s (a wait of 1.0 gives 0.9 to 1.1 s); otherwise it
						// re-approaches from Init.
						if(player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),-0.1f))
						{
							player.m_sCurAttackStates = AttackStates.ReadyToAttack;
							player.m_dPlayer.PlayAttackIdle();
							float waitTime = player.GetAttackWaitTime();
							player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(waitTime - 0.1f,waitTime + 0.1f));
						}
						else
						{
							player.m_sCurAttackStates = AttackStates.Init;
						}
					}
				break;
			}
		}
		
		public override void Exit(Zombies player)
		{
		}
		
		public override bool OnMessage(Zombies player,Telegram telegram)
		{
			if(telegram.msg == FSMMessageType.BeHit)
			{
				// extraInfo must hold a ColliderBodyParts value, or the cast throws.
				ColliderBodyParts bodyPart = (ColliderBodyParts)telegram.extraInfo;
				bool toBeHit = false;
				// Head hits always interrupt; hits on other parts interrupt half the time.
				if(bodyPart == ColliderBodyParts.Head)
					toBeHit = true;
				else if(Random.Range(0f,1f) < 0.5f)
					toBeHit = true;
			
				if(toBeHit)
					MessageDispatcher.Instance.DispatchMsg(player.ID(),player.ID(), FSMMessageType.ToBeHitState);
				// BeHit is reported as handled even when the zombie ignores it.
				return true;
			}
			return false;
		}
	}
}
