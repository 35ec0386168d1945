/*
 * Drives a blacksmith NPC through Init, Idle, WalkingDes and Working, keeping its progress in the
 * MissionPerson's m_sNpcBlacksmithState. Once a second, timed by m_tTimeRegulator2, Idle and
 * Working measure the horizontal distance to the anchor transform from ScenePosCtrl. Beyond 0.15
 * units the character walks there with the nav agent; otherwise Idle starts the work animation and
 * Working keeps it facing the anchor. Arrival sends WalkingDes back to Idle, so a displaced
 * blacksmith walks home, idles until the next check, and then resumes work. The shared singleton
 * keeps no per-character state.
 */
using UnityEngine;
namespace MissionPersonStates
{
    class NpcBlacksmith : State<MissionPerson> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every blacksmith, so
        /// per-character data must stay on the MissionPerson.
        /// </summary>
        private static NpcBlacksmith instance;

        private NpcBlacksmith() { }

        public static NpcBlacksmith Instance
        {
            get 
            { 
                if (instance == null)
                {
                    instance = new NpcBlacksmith();
                }

                return instance; 
            }
        }

        /// <summary>
        /// Only resets the sub-state; the setup runs on the next Execute call, in the Init case.
        /// </summary>
        public override void Enter(MissionPerson player)
        {
            player.m_sNpcBlacksmithState = NpcBlacksmithStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcBlacksmithState)
            {
                case NpcBlacksmithStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcBlacksmithState = NpcBlacksmithStates.Idle;
                        // The first anchor check comes one second after init.
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    }
                    break;

                case NpcBlacksmithStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();

                            // If no anchor exists for this scenePosType, the character stays in
                            // Idle, because only the anchor branch changes the state.
                            Transform tcurTrans = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tcurTrans != null)
                            {
                                Vector3 curPos = player.m_dPlayer.GetPosition();
                                Vector3 oriPos = tcurTrans.position;
                                // Only x and z count, and 0.0225 is 0.15 squared: a 0.2 unit
                                // offset (0.04) triggers a walk, and a 0.1 unit offset (0.01)
                                // starts work.
                                curPos.y = 0;
                                oriPos.y = 0;
                                if ((curPos - oriPos).sqrMagnitude > 0.15f * 0.15f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, (float)player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(tcurTrans.position);

                                    player.m_sNpcBlacksmithState = NpcBlacksmithStates.WalkingDes;
                                }
                                else
                                {
                                    player.m_sNpcBlacksmithState = NpcBlacksmithStates.Working;
                                    // PlayNpcShow starts the work animation as the state becomes
                                    // Working.
                                    player.m_dPlayer.PlayNpcShow();
                                }
                                // Runs in both branches, so in the walking case it comes right
                                // after the nav destination is set.
                                player.m_dPlayer.RotateToDes(tcurTrans.rotation.eulerAngles.y);
                            }
                        }
                    }
                    break;

                case NpcBlacksmithStates.WalkingDes:
                    {
                        // On horizontal arrival, movement stops and the character turns to the
                        // anchor's yaw; Idle then decides at the next one-second check whether to
                        // start working.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

                            Transform tcurTrans = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tcurTrans != null)
                            {
                                player.m_dPlayer.RotateToDes(tcurTrans.rotation.eulerAngles.y);
                            }

                            player.m_sNpcBlacksmithState = NpcBlacksmithStates.Idle;
                        }
                    }
                    break;

                case NpcBlacksmithStates.Working:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();

                            Transform tcurTrans = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tcurTrans != null)
                            {
                                Vector3 curPos = player.m_dPlayer.GetPosition();
                                Vector3 oriPos = tcurTrans.position;
                                curPos.y = 0;
                                oriPos.y = 0;
                                if ((curPos - oriPos).sqrMagnitude > 0.15f * 0.15f)
                                {
                                    // Switches to the bothHandsIdle transition clip before the
                                    // walk back starts.
                                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.bothHandsIdle_01_ForTransition, 0f, true);

                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, (float)player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(tcurTrans.position);

                                    player.m_sNpcBlacksmithState = NpcBlacksmithStates.WalkingDes;

                                    // Exits the switch so the facing call below is not made while
                                    // walking away.
                                    break;
                                }
                                player.m_dPlayer.RotateToDes(tcurTrans.rotation.eulerAngles.y);
                            }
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
