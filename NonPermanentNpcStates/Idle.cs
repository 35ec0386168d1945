/*
 * Wraps the shared CommonIdle behaviour in a per-NPC sub-state machine stored in m_dSubMathchine,
 * and passes tick, exit and message handling on to that machine's current state.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace NonPermanentNpcStates
{
    class Idle : State<NonPermanentNpc>
    {
        private static Idle instance;
        private Idle() { }
        public static Idle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Idle();
                }
                return instance;
            }
        }
        public override void Enter(NonPermanentNpc player)
        {
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                // Created once per NPC and reused on later entries; Execute, Exit and OnMessage
                // assume Enter has already run so the machine exists.
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonIdle.Instance);

            // SetCurrentState is followed by an explicit Enter call, so CommonIdle's entry logic
            // runs here.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(NonPermanentNpc player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(NonPermanentNpc player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}
