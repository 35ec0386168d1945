/*
 * Plays an enemy rider falling off a horse as four timed steps kept in m_sCurFallOffHorseStates.
 * Init detaches the rider at the horse's fall-off point and starts the fall clip. BeforeMove
 * waits, then steers the rider to the nearest nav-mesh point. Moving waits for the rest of the
 * clip and blends into idle. Finish restores nav and idle movement, then sends the entity a
 * message asking it to attack if it has a gun, otherwise to idle. The two waits together add up to
 * the full fall clip length.
 */
using UnityEngine;

namespace NPCenemyStates
{
    internal class FallOffHorse : State<enemy_npc>
    {
        private static FallOffHorse instance = null;
        private FallOffHorse() { }

        public static FallOffHorse Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FallOffHorse();
                }
                return instance;
            }
        }


        public override void Enter(enemy_npc player)
        {
            // Each entry starts the sequence over from Init.
            player.m_sCurFallOffHorseStates = FallOffHorseStates.Init;
        }

        public override void Execute(enemy_npc player)
        {
            switch (player.m_sCurFallOffHorseStates)
            {
                // 初始化参数
                case FallOffHorseStates.Init:

                    // The rider is unparented from the horse and placed at HorseDieFallOff before
                    // the mount link is cleared below.
                    player.m_dPlayer.transform.parent = null;
                    player.m_dPlayer.transform.position = player.m_dMyHorseOrPlayer.HorseDieFallOff.transform.position;
                    player.m_dPlayer.transform.rotation = player.m_dMyHorseOrPlayer.HorseDieFallOff.transform.rotation;

                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0, AnimationType.horseFallOff, 2f, true);
                    player.m_sCurFallOffHorseStates = FallOffHorseStates.FallOffHorse_BeforeMove;
                    // The first wait is 55/99 = 5/9 of the fall clip; for example, a 1.8 s clip
                    // gives 1.0 s.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.horseFallOff) * 55.0f / 99);
                    // The horse link is cleared only after its fall-off transform has been read.
                    player.SetMyHorseOrRider(null);
                    break;
                // 动之前
                // 计时器到时，改变预计落地的点
                // 改变状态为 FallOffHorse_Moving
                case FallOffHorseStates.FallOffHorse_BeforeMove:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        Vector3 hitPointGround = player.m_dPlayer.GetPosition();

                        // The rider's position is snapped to the nav mesh within 10 units. If no
                        // point is found, no arrive move starts and the timing still goes on.
                        if (MathfVec.SampleNavMesh(hitPointGround, GameCtrl.NavMeshAllMask, ref hitPointGround, 10f))
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoAnimation, new ArriveParam(hitPointGround, Deceleration.normal, SpeedType.UserDefined, 1));
                        }
                        // The second wait is 4/9 of the clip, so 5/9 + 4/9 covers the whole clip;
                        // for a 1.8 s clip that is 0.8 s.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.horseFallOff) * 4.0f / 9.0f);
                        player.m_sCurFallOffHorseStates = FallOffHorseStates.FallOffHorse_Moving;
                    }
                    break;
                // 开始移动
                // 计时器到时，改变动画 改变状态为 FallOffHorse_Finish
                case FallOffHorseStates.FallOffHorse_Moving:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.Idle_01, true);
                        // The second idle clip starts with a 0.2 blend argument, on top of the
                        // plain Idle_01.
                        player.m_dPlayer.animationCtrl.PlayAnimation(1, 0.2f, AnimationType.bothHandsIdle_01_ForTransition, 1, true);
                        player.m_sCurFallOffHorseStates = FallOffHorseStates.FallOffHorse_Finish;
                    }
                    break;
                // 落地
                case FallOffHorseStates.FallOffHorse_Finish:
                    // Finish runs on every Execute until a state change takes the entity out of
                    // FallOffHorse, so these steps and the message can repeat.
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    player.m_dPlayer.navMeshAgent.enabled = true;
                    player.m_dMyHorseOrPlayer = null;
                    if (player.m_dPlayer.PlayerHasGun())
                    {
                        // EnemyAttack is sent to the entity itself; GlobalPlayerState maps it to
                        // EnemyGunShoot.
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                    }
                    else
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Idle);
                    }
                    break;
            }
        }

        public override void Exit(enemy_npc player)
        {

        }

        /// <summary>
        /// Every message, including HorseDie, returns false, so none is consumed here.
        /// </summary>
        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.HorseDie:
                    return false;

            }
            return false;
        }


    }

}
