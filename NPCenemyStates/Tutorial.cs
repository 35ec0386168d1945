/*
 * Runs a tutorial enemy that stands on foot, turns to face the local player on every tick, and
 * does nothing until an EnemyAttack message arrives. That message arms a 1 to 2 s delay, after
 * which the enemy draws its gun and enters an aim, fire and reload loop tracked in m_sCurTutorial
 * and timed by m_tTimeRegulator. Damage is only applied if the player's current blood would stay
 * at or above 60 afterwards, so this enemy's shots never bring the player below that level.
 */
using UnityEngine;
using RootMotion.FinalIK;


namespace NPCenemyStates
{
    class Tutorial:State<enemy_npc>
    {
        private static Tutorial instance;
        private Tutorial()
        { }
        public static Tutorial Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Tutorial();
                }
                return instance;
            }
        }
        public override void Enter(enemy_npc player)
        {
            player.m_sCurTutorial = TutorilaStates.WaitingAwakeIdle;
        }

        public override void Execute(enemy_npc player)
        {
            // SetRotation gets the direction toward the player, and it runs before the switch so
            // the enemy keeps facing the player in every sub-state, including while idle.
            player.m_dPlayer.SetRotation( GameCtrl.GetInstance().myPlayer.GetPosition() - player.m_dPlayer.GetPosition());

            switch (player.m_sCurTutorial)
            {
                // Stays here with no timer until OnMessage receives EnemyAttack.
                case TutorilaStates.WaitingAwakeIdle:
                    break;
                case TutorilaStates.WaitingToTakeGun:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            // The drawing animation's type is stored because the next step sizes
                            // its wait from that animation's length.
                            player.m_dPlayerBaseData.curAnimationType=player.m_dPlayer.PlayTakingGun_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.MountGunsOutTime_AI());
                            player.m_sCurTutorial = TutorilaStates.IsTakingGuns_BeforeMount;
                        }
                    }
                    break;
                case TutorilaStates.IsTakingGuns_BeforeMount:
                    if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                    {

                        player.m_dPlayer.MountGunToHands();
                        player.m_sCurTutorial = TutorilaStates.IsTakingGuns_AfterMount;
                        // The rest of the draw is waited out as 80% of that animation's length,
                        // e.g. 1.5 s gives 1.2 s.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayerBaseData.curAnimationType) * 0.8f);
                    }
                    break;
                case TutorilaStates.IsTakingGuns_AfterMount:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1);
                            player.m_sCurTutorial = TutorilaStates.GunOnHandsAimed;
                        }
                    }
                    break;
                case TutorilaStates.GunOnHandsAimed:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()) && ( GameCtrl.GetInstance().GetCanHitPlayer()))
                        {
                            // Counts shooting sequences, once per sequence here rather than once
                            // per bullet.
                            player.m_dPlayerBaseData.curShootCount++;
                            player.m_dPlayer.PlayShootingAni_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.ReachShootTime1_AI());
                            player.m_sCurTutorial = TutorilaStates.GunOnReadToShoot_BeforeShoot1;
                        }
                    }
                    break;
                case TutorilaStates.GunOnReadToShoot_BeforeShoot1:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            player.AudioGunShoot();
                            switch (player.m_dPlayer.GetCurrentGunType())
                            {
                                case GunType.DoubleGun:
                                    {
                                        player.m_sCurTutorial = TutorilaStates.GunOnReadToShoot_BeforeShoot2;
                                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.ReachShootTime2_AI() - player.m_dPlayer.ReachShootTime1_AI());
                                    }
                                    break;
                                case GunType.RightGun:
                                case GunType.LongGunShotgun:
                                case GunType.LongGunRilfe:
                                    {
                                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetShootAniTime() - player.m_dPlayer.ReachShootTime1_AI());
                                        player.m_sCurTutorial = TutorilaStates.GunOnReadToShoot_AfterShoot;
                                    }
                                    break;
                            }
                            if (player.m_dPlayer.EnemyGunShootHit(player.GetHitRate(), player.m_dPlayer.RUpperArm.position, true))
                            {
                                // With 100 blood and 30 damage, 100 − 30 = 70 > 60 so the damage
                                // applies; with 40 damage the result is 60, which fails this
                                // strict test, so the first shot deals nothing.
                                int subBlood = player.GetAttackBlood();
                                int currentBlood = MyPlayerLoader.GetMyPlayerRealtimeData().current_blood;
                                if (currentBlood - subBlood > 60)
                                {
                                    GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(subBlood, player.m_dPlayer.GetPosition());
                                }
                            }
                            // A bullet is spent whether or not the shot hit or dealt damage.
                            player.SubAIBullets(1);
                        }
                    }
                    break;
                case TutorilaStates.GunOnReadToShoot_BeforeShoot2:
                    if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                    {
                        player.AudioGunShoot();
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetShootAniTime() - player.m_dPlayer.ReachShootTime2_AI());
                        player.m_sCurTutorial = TutorilaStates.GunOnReadToShoot_AfterShoot;
                        if (player.m_dPlayer.EnemyGunShootHit(player.GetHitRate(), player.m_dPlayer.RUpperArm.position, false))
                        {
                            int subBlood = player.GetAttackBlood();
                            int currentBlood = MyPlayerLoader.GetMyPlayerRealtimeData().current_blood;
                            // This second-shot test also accepts exactly 60, so in the 100 − 40
                            // example a DoubleGun's second shot does land.
                            if (currentBlood - subBlood >= 60)
                            {
                                GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(subBlood, player.m_dPlayer.GetPosition());
                            }
                        }
                        player.SubAIBullets(1);
                    }
                    break;
                case TutorilaStates.GunOnReadToShoot_AfterShoot:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            if (player.NeedReloadBullets())
                            {
                                player.m_sCurTutorial = TutorilaStates.ReadyToReloadBullet;
                            }
                            else
                            {
                                player.m_dPlayer.PlayGunHoldingAim_AI();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.GetAttackWaitTime());
                                player.m_sCurTutorial = TutorilaStates.GunOnHandsAimed;
                            }
                        }
                    }
                    break;
                case TutorilaStates.ReadyToReloadBullet:
                    {
                        // Runs for one tick: starts the reload animation and waits 70% of its
                        // length.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.7f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayReloadBullet_AI()));
                        player.m_sCurTutorial = TutorilaStates.ReloadBullets;
                    }
                    break;
                case TutorilaStates.ReloadBullets:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            player.AIReloadBullets();
                            player.m_dPlayer.ReloadBullets();
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            // After reloading, the tutorial enemy waits a fixed 0.3 to 0.5 s
                            // rather than GetAttackWaitTime.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.3f, 0.5f));
                            player.m_sCurTutorial = TutorilaStates.GunOnHandsAimed;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Exit(enemy_npc player)
        {
            
        }

        /// <summary>
        /// EnemyAttack restarts the draw sequence from any sub-state, even mid-shot, after a fresh
        /// 1 to 2 s delay; every other message returns false.
        /// </summary>
        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.EnemyAttack:
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(1f, 2f));
                        player.m_sCurTutorial = TutorilaStates.WaitingToTakeGun;
                    }
                    return true;
            }
            return false;
        }
    }
}
