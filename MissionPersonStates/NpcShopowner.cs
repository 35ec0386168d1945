/*
 * Cycles a shopkeeper NPC between standing idle and a table-clearing show animation, with the
 * phase in m_sNpcShopownerState and all timing on m_tTimeRegulator. Init waits 5 to 10 seconds.
 * The show then runs for a whole number of clip lengths, and each return to Idle waits 30 to 60
 * seconds before the next show.
 */
using UnityEngine;
namespace MissionPersonStates
{
    class NpcShopowner : State<MissionPerson> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every shopkeeper.
        /// </summary>
        private static NpcShopowner instance;

        private NpcShopowner() { }

        public static NpcShopowner Instance
        {
            get 
            { 
                if (instance == null)
                {
                    instance = new NpcShopowner();
                }

                return instance; 
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcShopownerState = NpcShopownerStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcShopownerState)
            {
                case NpcShopownerStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcShopownerState = NpcShopownerStates.Idle;

                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5f, 10f));
                    }
                    break;

                case NpcShopownerStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcShopownerState = NpcShopownerStates.ClearingTable;
                            player.m_dPlayer.PlayNpcShow();
                            // The integer Random.Range(5, 11) gives 5 to 10 repeats of
                            // NPC_Shopowner_show; for a 3 second clip the clearing lasts 15 to 30
                            // seconds.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5, 11) * player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.NPC_Shopowner_show));
                        }
                    }
                    break;

                case NpcShopownerStates.ClearingTable:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // The transition clip is played to switch out of the show animation
                            // before idling.
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.bothHandsIdle_01_ForTransition, 0f, true);

                            player.m_sNpcShopownerState = NpcShopownerStates.Idle;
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
