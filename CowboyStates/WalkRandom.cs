/*
 * Runs CommonWalkRandom as a Cowboy top-level state by placing it in the nested state machine on
 * m_dPlayerBaseData. Enter creates that machine if it does not exist yet, installs
 * CommonWalkRandom and calls its Enter, and each later call goes through the machine to its
 * current sub-state.
 */
using UnityEngine;

namespace CowboyStates
{
    class WalkRandom : State<Cowboy>
    {
        private WalkRandom()
        {
        }

        private static WalkRandom instance;

        public static WalkRandom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WalkRandom();
                }
                return instance;
            }
        }

        public override void Enter(Cowboy player)
        {
            // The sub-machine is created once and then kept; Execute and Exit rely on Enter having
            // set it up.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonWalkRandom.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(Cowboy player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(Cowboy player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}
