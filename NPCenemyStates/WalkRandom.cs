/*
 * Makes an enemy wander by running CommonWalkRandom in the shared nested state machine.
 * GlobalPlayerState enters this state on the WalkRondom message. Execute updates the sub-machine,
 * and Exit exits its current state. Messages are forwarded to the sub-state.
 */
using UnityEngine;

namespace NPCenemyStates
{
    internal class WalkRandom : State<enemy_npc>
    {

        private static WalkRandom instance = null;
        private WalkRandom() { }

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


        public override void Enter(enemy_npc player)
        {
            // The shared sub-machine is created only when missing, then set to the wander
            // sub-state and entered by hand.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }

            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonWalkRandom.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(enemy_npc player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(enemy_npc player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {
            // Whether a message is consumed depends entirely on the current sub-state.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }


    }
}
