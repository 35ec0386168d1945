/*
 * Runs a mounted enemy's attack as a sub-state machine, one step per Execute call: pick or keep a
 * shooting position, ride there on the mount's nav agent, draw the gun, aim, fire one or two
 * shots, reload when needed and go back to aiming. Every timed step arms the shared
 * m_tTimeRegulator with a duration taken from animation lengths or random ranges, and later ticks
 * poll IsTimeEnd, so each case only acts once its wait has run out. OnMessage can overwrite the
 * sub-state at any time for hit reactions, or pass the enemy on to a fall when the horse dies.
 * Enter turns off timed rotation of the rider and Exit turns it back on.
 */
using UnityEngine;
using RootMotion.FinalIK;
using LitJson;

/**
    敌人状态机 NPC 上马攻击
*/

namespace NPCenemyStates
{
    /// <summary>
    /// One shared instance serves every enemy, so it holds no per-enemy data; all progress lives in
    /// the enemy_npc fields it reads and writes.
    /// </summary>
    class RideAttack : State<enemy_npc>
    {
        private static RideAttack instance;
        private RideAttack()
        { }
        public static RideAttack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RideAttack();
                }
                return instance;
            }
        }

        /// <summary>
        /// Always restarts at Init, so entering the state again re-checks the shooting position
        /// instead of resuming a half-finished shot; timed rotation stays off until Exit.
        /// </summary>
        public override void Enter(enemy_npc player)
        {
            player.m_sCurRideAttackStates = RideAttackStates.Init;
            player.m_dPlayer.EnableTimeRotate = false;
        }

        public override void Execute(enemy_npc player)
        {
            switch (player.m_sCurRideAttackStates)
            {
                case RideAttackStates.Init:
                    {
                        // If ShootPosCtrl judges the current spot unsuitable, using the rider's
                        // neck and body positions against the player, the enemy moves; otherwise
                        // it starts attacking from where it stands.
                        if (ShootPosCtrl.GetInstance().NeedChanggeShootPos(player.m_dPlayer.Neck.position, player.m_dPlayer.GetPosition(), GameCtrl.GetInstance().myPlayer))
                        {
                            ShootPos position = ShootPosCtrl.GetInstance().GetBestShootPos(player.m_dPlayer.GetPosition(), GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
                            // With no free position the case breaks while still in Init, so the
                            // whole check repeats on the next tick.
                            if (position == null)
                            {
                                break;
                            }
                            // Frees the point this enemy held before claiming the new one, so the
                            // hasEnemy flags follow the enemy as it moves between points.
                            if (player.m_dPlayerBaseData.m_dAIdata.shootPos != null)
                            {
                                player.m_dPlayerBaseData.m_dAIdata.shootPos.hasEnemy = false;
                            }
                            position.hasEnemy = true;
                            player.m_dPlayerBaseData.m_dAIdata.shootPos = position;
                            // Speed defaults to the rider's own run speed and is replaced by the
                            // mount's when one is present; for example a rider at 5 and a horse at
                            // 12 makes the trip at 12.
                            float vMax = player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed;
                            if ( player.m_dMyHorseOrPlayer != null)
                            {
                                vMax = player.m_dMyHorseOrPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed;
                            }
                            player.m_dMyHorseOrPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, vMax);
                            player.m_dMyHorseOrPlayer.SetNavMesDestination(position.GetPosition());
                            // This one-second timer does not end the run; RunToShootPos uses it
                            // only to delay the check on whether the enemy may stop early and
                            // shoot before reaching the point.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(1f);
                            player.m_sCurRideAttackStates = RideAttackStates.RunToShootPos;
                        }
                        else
                        {
                            // Already holding a gun means only a short 0.3 to 0.5 s aim pause
                            // before the first shot.
                            if (player.m_dPlayer.IsHoldingGun())
                            {
                                player.m_dPlayer.PlayGunHoldingAim_AI();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.3f, 0.5f));
                                player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                            }
                            else
                            {
                                // The drawing animation's type is kept in curAnimationType because
                                // IsTakingGuns_BeforeMount later sizes its second wait from that
                                // animation's length.
                                player.m_dPlayerBaseData.curAnimationType = player.m_dPlayer.PlayTakingGun_AI();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.MountGunsOutTime_AI());
                                player.m_sCurRideAttackStates = RideAttackStates.IsTakingGuns_BeforeMount;
                            }
                        }
                    }
                    break;
                case RideAttackStates.RunToShootPos:
                    // Stops either on reaching the point in the XZ plane, or once the one-second
                    // timer has run out and ShootPosCtrl says the player can be shot from here;
                    // the timer is not re-armed in this case, so after the first second the second
                    // check runs on every tick.
                    if (player.m_dMyHorseOrPlayer.IsArriveXZ() || ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()) && (ShootPosCtrl.GetInstance().CanEnemyShootPlayerWhenRunning(player.m_dPlayer, GameCtrl.GetInstance().myPlayer))))
                    {
                        // Halts the mount, plays the mounted idle animation and turns the mount to
                        // face the controlled player before drawing or aiming.
                        player.m_dMyHorseOrPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.20f, AnimationType.horseRideIdle01);
                        player.m_dMyHorseOrPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dMyHorseOrPlayer.GetPosition());
                        if (player.m_dPlayer.IsHoldingGun())
                        {
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            // After a move the aim pause is 0.5 to 1 s, longer than the 0.3 to 0.5
                            // s used when no move was needed.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.5f, 1f));
                            player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                        }
                        else
                        {
                            player.m_dPlayerBaseData.curAnimationType = player.m_dPlayer.PlayTakingGun_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.MountGunsOutTime_AI());
                            player.m_sCurRideAttackStates = RideAttackStates.IsTakingGuns_BeforeMount;
                        }
                    }
                    break;
                case RideAttackStates.IsTakingGuns_BeforeMount:
                    // Once the draw reaches its mount moment the gun goes to the hands, and the
                    // rest of the draw is waited out as 80% of the stored animation's length, e.g.
                    // a 1.5 s draw animation gives a 1.2 s wait.
                    if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                    {
                        player.m_dPlayer.MountGunToHands();
                        player.m_sCurRideAttackStates = RideAttackStates.IsTakingGuns_AfterMount;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayerBaseData.curAnimationType) * 0.8f);
                    }
                    break;
                case RideAttackStates.IsTakingGuns_AfterMount:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            // With the draw complete the enemy aims and waits 0.5 to 1 s before
                            // its first shot.
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.5f, 1f));
                            player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                        }
                    }
                    break;
                case RideAttackStates.GunOnHandsAimed:
                    {
                        // The mount turns toward the player on every tick while aiming, not only
                        // when the timer ends, so the aim keeps tracking a moving player.
                        player.m_dMyHorseOrPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dMyHorseOrPlayer.GetPosition());
                        // Fires only when the wait is over and GameCtrl allows the player to be
                        // hit; until then the enemy keeps aiming and turning.
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()) && (GameCtrl.GetInstance().GetCanHitPlayer()))
                        {
                            // Each path below re-arms the regulator after it is disabled here: the
                            // retry delay, the one-second run timer or the wait for the first
                            // firing moment.
                            player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                            if (ShootPosCtrl.GetInstance().NeedChanggeShootPos(player.m_dPlayer.Neck.position, player.m_dPlayer.GetPosition(), GameCtrl.GetInstance().myPlayer))
                            {
                                ShootPos position = ShootPosCtrl.GetInstance().GetBestShootPos(
                                    player.m_dPlayer.GetPosition(),
                                    GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
                                if (position == null)
                                {
                                    // With no better point available the enemy does not shoot this
                                    // time; it stays aimed and retries after 0.5 to 1 s.
                                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.5f, 1f));
                                    break;
                                }

                                if (player.m_dPlayerBaseData.m_dAIdata.shootPos != null)
                                {
                                    player.m_dPlayerBaseData.m_dAIdata.shootPos.hasEnemy = false;
                                }
                                position.hasEnemy = true;
                                player.m_dPlayerBaseData.m_dAIdata.shootPos = position;
                                // Unlike Init, the relocation speed comes straight from the mount
                                // with no fallback to the rider's speed, so this path needs
                                // m_dMyHorseOrPlayer to be set.
                                player.m_dMyHorseOrPlayer.SetCurrentMoveStates(
                                    CommonMoveStates.MoveType.NavAgentMove,
                                    player.m_dMyHorseOrPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                                player.m_dMyHorseOrPlayer.SetNavMesDestination(position.GetPosition());
                                // The gun drops to the holding idle pose while riding to the new
                                // point.
                                player.m_dPlayer.PlayGunHoldingIdle_AI();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(1f);
                                player.m_sCurRideAttackStates = RideAttackStates.RunToShootPos;
                            }
                            else
                            {
                                // Starts the shooting animation and waits until its first firing
                                // moment, ReachShootTime1_AI.
                                player.m_dPlayer.PlayShootingAni_AI();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.ReachShootTime1_AI());
                                player.m_sCurRideAttackStates = RideAttackStates.GunOnReadToShoot_BeforeShoot1;
                            }
                        }
                    }
                    break;
                case RideAttackStates.GunOnReadToShoot_BeforeShoot1:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            // Sound, hit roll and bullet use all happen at the firing moment, not
                            // when the animation starts.
                            player.AudioGunShoot();
                            switch (player.m_dPlayer.GetCurrentGunType())
                            {
                                // A DoubleGun waits the gap between its two firing moments;
                                // single-shot guns wait out the rest of the animation. With firing
                                // moments at 0.3 s and 0.6 s in a 1.0 s animation, a DoubleGun
                                // waits 0.3 s and then 0.4 s after its second shot, while a single
                                // gun waits 0.7 s after its only shot.
                                case GunType.DoubleGun:
                                    {
                                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.ReachShootTime2_AI() - player.m_dPlayer.ReachShootTime1_AI());
                                        player.m_sCurRideAttackStates = RideAttackStates.GunOnReadToShoot_BeforeShoot2;
                                    }
                                    break;
                                case GunType.RightGun:
                                case GunType.LongGunShotgun:
                                case GunType.LongGunRilfe:
                                    {
                                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetShootAniTime() - player.m_dPlayer.ReachShootTime1_AI());
                                        player.m_sCurRideAttackStates = RideAttackStates.GunOnReadToShoot_AfterShoot;
                                    }
                                    break;
                            }
                            // The hit roll uses the enemy's hit rate and the right upper arm
                            // position; true marks the first shot, and the second-shot case passes
                            // false. On a hit the player loses GetAttackBlood, with the enemy's
                            // position given as the source.
                            if (player.m_dPlayer.EnemyGunShootHit(player.GetHitRate(), player.m_dPlayer.RUpperArm.position, true))
                            {
                                GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(player.GetAttackBlood(), player.m_dPlayer.GetPosition());
                            }
                            // A bullet is spent whether the shot hit or missed.
                            player.SubAIBullets(1);
                        }
                    }
                    break;
                case RideAttackStates.GunOnReadToShoot_BeforeShoot2:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            player.AudioGunShoot();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.GetShootAniTime() - player.m_dPlayer.ReachShootTime2_AI());
                            player.m_sCurRideAttackStates = RideAttackStates.GunOnReadToShoot_AfterShoot;
                            if (player.m_dPlayer.EnemyGunShootHit(player.GetHitRate(), player.m_dPlayer.RUpperArm.position, false))
                            {
                                GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(player.GetAttackBlood(), player.m_dPlayer.GetPosition());
                            }
                            player.SubAIBullets(1);
                        }
                    }
                    break;
                case RideAttackStates.GunOnReadToShoot_AfterShoot:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            // After the animation, NeedReloadBullets decides whether to reload;
                            // otherwise the enemy aims again and waits GetAttackWaitTime before
                            // the next shot.
                            if (player.NeedReloadBullets())
                            {
                                player.m_sCurRideAttackStates = RideAttackStates.ReadyToReloadBullet;
                            }
                            else
                            {
                                player.m_dPlayer.PlayGunHoldingAim_AI();
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime( player.GetAttackWaitTime());
                                player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                            }
                        }
                    }
                    break;
                case RideAttackStates.ReadyToReloadBullet:
                    {
                        // Runs for a single tick: starts the reload animation, uses the returned
                        // type to look up its length and waits 70% of it, e.g. 2.0 s becomes 1.4
                        // s.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.7f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayReloadBullet_AI()));
                        player.m_sCurRideAttackStates = RideAttackStates.ReloadBullets;
                    }
                    break;
                case RideAttackStates.ReloadBullets:
                    {
                        if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                        {
                            // Refills both the AI's own bullet count and the character's gun, then
                            // returns to aiming with the normal attack gap.
                            player.AIReloadBullets();
                            player.m_dPlayer.ReloadBullets();
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime( player.GetAttackWaitTime());
                            player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                        }
                    }
                    break;
                // HorseBeingHit and RiderBeingHit are only set by OnMessage; once the shortened
                // reaction wait ends they rejoin the loop at aiming, or at drawing the gun if it
                // is not in hand.
                case RideAttackStates.HorseBeingHit:
                    if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                    {
                        if (player.m_dPlayer.IsHoldingGun())
                        {
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.GetAttackWaitTime());
                            player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                        }
                        else
                        {
                            player.m_dPlayer.PlayTakingGun_AI();
                            player.m_sCurRideAttackStates = RideAttackStates.IsTakingGuns_BeforeMount;
                        }
                    }
                    break;
                case RideAttackStates.RiderBeingHit:
                    if ((player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd()))
                    {
                        if (player.m_dPlayer.IsHoldingGun())
                        {
                            player.m_dPlayer.PlayGunHoldingAim_AI();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.GetAttackWaitTime());
                            player.m_sCurRideAttackStates = RideAttackStates.GunOnHandsAimed;
                        }
                        else
                        {
                            player.m_dPlayer.PlayTakingGun_AI();
                            player.m_sCurRideAttackStates = RideAttackStates.IsTakingGuns_BeforeMount;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns timed rotation back on and, if a mount exists, sets the rider's rotation to the
        /// mount's current yaw so the rider faces the way the horse faced when the state ended.
        /// </summary>
        public override void Exit(enemy_npc player)
        {
            player.m_dPlayer.EnableTimeRotate = true;
            if ( player.m_dMyHorseOrPlayer != null)
            {
                player.m_dPlayer.SetRotation(player.m_dMyHorseOrPlayer.GetRotation().eulerAngles.y);
            }
        }

        /// <summary>
        /// Messages can arrive in any sub-state and replace it directly, so a hit reaction drops
        /// whatever step was in progress, including a shot whose firing moment had not yet come.
        /// </summary>
        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.HorseDie:
                    {
                        // When the horse dies the gun goes back to the foot mount and FallOffHorse
                        // is sent to this same enemy, leaving the transition to whichever state
                        // handles that message.
                        player.m_dPlayer.MountGunToFoot();
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.FallOffHorse);
                        return true;
                    }
                
                case FSMMessageType.HorseBeHit:
                    {
                        // Plays the horse's hit animation and resumes after 70% of its length,
                        // e.g. 1.0 s gives 0.7 s.
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseBeHit);
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.horseBeHit) * 0.7f);
                        player.m_sCurRideAttackStates = RideAttackStates.HorseBeingHit;

                        return true;
                    }

                case FSMMessageType.BeHit:
                    {
                        // extraInfo carries the struck body part as an integer.
                        var part = (ColliderBodyParts)(int)telegram.extraInfo;
                        var is_rider = false;
                        // A head hit always makes the rider react; any other part does so with a
                        // 40% chance, e.g. a roll of 0.25 reacts and 0.7 leaves the current step
                        // running untouched.
                        if (part == ColliderBodyParts.BodyHead)
                            is_rider = true;
                        else
                        {
                            var random = Random.Range(0, 1f);
                            if (random < 0.4f) is_rider = true;
                        }

                        if (is_rider)
                        {
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, AnimationType.beHit);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.beHit) * 0.7f);
                            player.m_sCurRideAttackStates = RideAttackStates.RiderBeingHit;
                        }

                    }
                    // BeHit ends with break, so it returns false whether or not the rider reacted.
                    break;
            }

            return false;
        }
        
    }
}
