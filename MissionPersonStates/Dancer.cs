/*
 * Drives an ambient dancing NPC as a sub-state machine whose current phase lives in the
 * MissionPerson's m_sDancerState field. Execute is called repeatedly: Init sets idle movement and
 * arms the timers, and Idle checks once a second whether the character has drifted from its scene
 * anchor and walks it back if so. Otherwise Idle waits for the main timer to start a dance.
 * WalkingDes returns to Idle on arrival, and Dancing returns to Idle when the dance timer ends,
 * arming a long rest. All timers sit on m_dPlayerBaseData, so the one shared Dancer instance holds
 * no per-character data.
 */
using UnityEngine;
namespace MissionPersonStates
{
    class Dancer : State<MissionPerson> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every dancer, so no
        /// per-character value may be stored in this class.
        /// </summary>
        private static Dancer instance;

        private Dancer() { }

        public static Dancer Instance
        {
            get 
            { 
                if (instance == null)
                {
                    instance = new Dancer();
                }

                return instance; 
            }
        }

        /// <summary>
        /// Only resets the sub-state; movement and timer setup happen on the next Execute call, in
        /// the Init case.
        /// </summary>
        public override void Enter(MissionPerson player)
        {
            player.m_sDancerState = DancerStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sDancerState)
            {
                case DancerStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sDancerState = DancerStates.Idle;
                        // The first dance starts a random 1 to 10 seconds after init, so separate
                        // dancers get different start times; the anchor check on m_tTimeRegulator2
                        // runs every second.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(1f, 10f));
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    }
                    break;

                case DancerStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();

                            // The anchor comes from the scenePosType in the AI data; when none is
                            // found the position check is skipped and only the timers below run.
                            Transform tcurTrans = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tcurTrans != null)
                            {
                                Vector3 curPos = player.m_dPlayer.GetPosition();
                                Vector3 oriPos = tcurTrans.position;
                                // Heights are zeroed so only horizontal distance counts, and the
                                // squared length is compared with 0.15 squared (0.0225). Example:
                                // offsets of 0.1 in x and in z give 0.02, below the threshold, so
                                // the dancer only turns to face the anchor.
                                curPos.y = 0;
                                oriPos.y = 0;
                                if ((curPos - oriPos).sqrMagnitude > 0.15f * 0.15f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, (float)player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(tcurTrans.position);

                                    player.m_sDancerState = DancerStates.WalkingDes;
                                    // Leaving the switch here skips the dance and idle-extra
                                    // timers for this tick while the walk starts.
                                    break;
                                }
                                player.m_dPlayer.RotateToDes(tcurTrans.rotation.eulerAngles.y);
                            }
                        }

                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sDancerState = DancerStates.Dancing;
                            player.m_dPlayer.PlayNpcShow();
                            // Random.Range(5, 11) is the integer overload and gives 5 to 10 loops
                            // of dance_pro01; with a 2 second clip the dance lasts 10 to 20
                            // seconds.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5, 11) * player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.dance_pro01));
                        }
                        else
                        {
                            // Between dances an extra idle animation plays every 10 to 20 seconds,
                            // timed by m_tTimeRegulator3.
                            if (player.m_dPlayerBaseData.m_tTimeRegulator3.IsTimeEnd())
                            {
                                player.m_dPlayer.PlayIdleAdd();
                                player.m_dPlayerBaseData.m_tTimeRegulator3.ResetPeriodTime(UnityEngine.Random.Range(10f, 20f));
                            }
                        }
                    } 
                    break;

                case DancerStates.WalkingDes:
                    {
                        // Arrival is tested on the horizontal plane only; the character then faces
                        // the anchor's yaw, and Idle resumes the one-second checks.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

                            Transform tcurTrans = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tcurTrans != null)
                            {
                                player.m_dPlayer.RotateToDes(tcurTrans.rotation.eulerAngles.y);
                            }

                            player.m_sDancerState = DancerStates.Idle;
                        }
                    }
                    break;

                case DancerStates.Dancing:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // After the dance, the next idle extra comes in 3 to 5 seconds and the
                            // next dance after 30 to 60 seconds of rest.
                            player.m_dPlayer.PlayLayerTopTransition();
                            player.m_sDancerState = DancerStates.Idle;
                            player.m_dPlayerBaseData.m_tTimeRegulator3.ResetPeriodTime(UnityEngine.Random.Range(3f, 5f));
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {

        }

        /// <summary>
        /// Ignores every telegram and reports it as not handled.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }
}
