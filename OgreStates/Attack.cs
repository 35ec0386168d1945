/*
 * Drives an ogre's melee attack on the controlled player through a step kept in
 * Ogre.m_sCurAttackStates, so the one shared Attack instance serves every ogre. Init picks a
 * navmesh point within bestRange of the player and starts running unless already in range.
 * RunToAttackRange chases until IsInAttackRange holds with a -0.3 offset. ReadyToAttack faces the
 * player and, after a timer, starts the attack clip. BeforeHit1 applies damage at the hit time,
 * and AfterHit waits for the clip to end, then loops back to ReadyToAttack or falls back to Init.
 * Every wait runs on m_dPlayerBaseData.m_tTimeRegulator.
 */
using System;
using UnityEngine;

namespace OgreStates
{
    /// <summary>
    /// Instance builds the object on first use and every ogre shares it, so per-ogre progress must
    /// live on the Ogre, not in fields here.
    /// </summary>
    class Attack : State<Ogre>
    {
        private static Attack instance;
        private Attack() { }

        /// <summary>
        /// Shared by all ogres; Init and RunToAttackRange, the only cases that read it, reassign it
        /// first, so no value carries from one ogre's tick to another's.
        /// </summary>
        private Vector3 playerPos = Vector3.zero;
        
        public static Attack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Attack();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
            // Every entry restarts at Init, so targeting is recomputed from the player's current
            // position.
            player.m_sCurAttackStates = AttackStates.Init;
        }

        public override void Execute(Ogre player)
        {
            switch (player.m_sCurAttackStates)
            {
                case AttackStates.Init:

                    playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                    player.destination = playerPos;
                    // Called before bestRange and bestUpdateTime are read below.
                    player.GetBestOgreRange();
                    int enemyLeft = GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(
                        player.m_dPlayerBaseData.m_dProperty.modelType);


                    // SampleRangeNavMesh writes destination through ref; on false it is reset to
                    // the player's position, so a failed sample still leaves a usable target.
                    if (MathfVec.SampleRangeNavMesh(playerPos, player.bestRange, ref player.destination, GameCtrl.NavMeshAllMask) == false)
                    {
                        player.destination = playerPos;
                    }

                    // If already in range, no nav move is started; RunToAttackRange then sees the
                    // ogre in range on its next tick and stops it.
                    if (player.IsInAttackRange(playerPos, -0.3f) == false)
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                            player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                        player.m_dPlayer.SetNavMesDestination(player.destination);
                    }
 
                    // bestUpdateTime sets how often RunToAttackRange runs its distance check
                    // below.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.bestUpdateTime);

                    player.m_sCurAttackStates = AttackStates.RunToAttackRange;

                    //播放攻击声音
                    player.AudioAttack();

                    break;

                case AttackStates.RunToAttackRange:

                    // Read again each tick because the player keeps moving.
                    playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                    // 已经追上了
				    if(player.IsInAttackRange(playerPos, -0.3f) == true)
				    {
					    // Caught up: stop, take the attack idle pose and allow 0.1 s before
					    // ReadyToAttack first checks range.
					    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
					    player.m_sCurAttackStates = AttackStates.ReadyToAttack;
					    player.m_dPlayer.PlayAttackIdle();
					    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.1f);
				    }
				    else
				    {
					    // 时间到了
					    if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
					    {
						    // The regulator is re-enabled so the distance check recurs every
						    // period rather than only once.
						    player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();

						    // 如果距离过长，就直接站立去寻找敌人目标
						    Vector3 currPos = player.m_dPlayer.GetPosition();
						    // Squared distances avoid a square root; with maxDistance 10, any
						    // squared gap above 100 sends the ogre back to Init to pick a new
						    // destination.
						    if((playerPos - currPos).sqrMagnitude > player.maxDistance*player.maxDistance)
						    {
							    player.m_sCurAttackStates = AttackStates.Init;
							    // This break leaves the switch, so the re-target below is skipped
							    // on this tick.
							    break;
						    }
					    }
					
					    // 如果它已经移动到位了，就更新一下目标点
					    if(player.m_dPlayer.IsArriveXZ() == true)
					    {
						    // At its nav point but still out of range, the ogre re-targets the
						    // player's exact current position rather than a sampled point.
						    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
							    player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
						    player.m_dPlayer.SetNavMesDestination(playerPos);
					    }
                    }
                    break;

                //备战攻击
                case AttackStates.ReadyToAttack:
                    //让兽人面向玩家
                    player.m_dPlayer.RotateToDir((GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition()));

                    // The ogre turns toward the player on every tick, but it only attacks when the
                    // timer ends; range is then checked with offset 0.
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        //玩家不在攻击范围，则切回Attack状态，重新追击玩家
                        bool isInAttackRange = player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), 0);
                        if (isInAttackRange == true)
                        {
                            player.m_dPlayer.PlayAttackAnimation();
                            // The timer now runs from clip start to the hit time of the first
                            // strike.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(
                                                player.m_dPlayer.GetAttackReachHitTime1());
                            player.m_sCurAttackStates = AttackStates.BeforeHit1;
                        }
                        else
                        {
                            player.m_sCurAttackStates = AttackStates.Init;
                        }
                    }
                    break;

                //第一次攻击动画播放到打击时间
                case AttackStates.BeforeHit1:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        // Damage lands only when GetCanHitPlayer is true and the player is still
                        // in range at the hit time; otherwise the swing misses, but the step still
                        // advances.
                        if (GameCtrl.GetInstance().GetCanHitPlayer() == true)
                        {
							// 只有在玩家受击范围内，才会打出效果
							if(player.IsInAttackRange(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), 0) == true)
							{
								float fDamage = player.GetAttackBlood();
								GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(fDamage, player.m_dPlayer.GetPosition());
							}
                        }
                        // The rest of the clip: a 1.5 s clip with a hit at 0.6 s waits 0.9 s, so
                        // AfterHit ends as the clip does.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(
                                            player.m_dPlayer.GetAttackAniTime() - player.m_dPlayer.GetAttackReachHitTime1());
                        player.m_sCurAttackStates = AttackStates.AfterHit;
                    }
                    break;

                //等待第一攻击动画播放完毕
                case AttackStates.AfterHit:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        // Staying in range with a -0.1 offset keeps attacking; otherwise the ogre
                        // returns to Init and chases again.
                        if (player.IsInAttackRange(
                            GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), -0.1f) == true)
                        {
                            player.m_sCurAttackStates = AttackStates.ReadyToAttack;
                            player.m_dPlayer.PlayAttackIdle();
                            float aniTime = player.GetAttackWaitTime();
                            // The pause is jittered: a wait time of 1.0 gives a random period from
                            // 0.9 to 1.1 s.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(aniTime - 0.1f, aniTime + 0.1f));
                        }
                        else
                        {
                            player.m_sCurAttackStates = AttackStates.Init;
                        }
                    }
                    break;
            }
        }

        public override void Exit(Ogre player)
        {

        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:

                    // extraInfo must hold a boxed int, or the cast throws InvalidCastException.
                    ColliderBodyParts bodyParts = (ColliderBodyParts)((int)telegram.extraInfo);
                    bool isToBeHit = false;
                    // Head hits always interrupt; any other part interrupts only when
                    // Random.Range(0, 1) is below 0.5, about half the time.
                    if (bodyParts == ColliderBodyParts.Head)
                    {
                        isToBeHit = true;
                    }
                    else
                    {
                        float randNum = UnityEngine.Random.Range(0.0f, 1.0f);
                        if (randNum < 0.5f)
                        {
                            isToBeHit = true;
                        }
                    }
                    if (isToBeHit == true)
                    {
                        // The ogre sends ToBeHitState to itself, leaving the state change to
                        // message handling.
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                                                FSMMessageType.ToBeHitState);
                    }
                    // BeHit counts as handled even when no interrupt is sent; every other message
                    // returns false.
                    return true;
            }
            return false;
        }
    }
}
