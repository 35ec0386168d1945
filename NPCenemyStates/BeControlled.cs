/*
 * Moves an enemy into a controlled state by hosting a nested state machine on its shared base
 * data. That machine is set to CommonBeControlled. Execute and Exit pass straight through to that
 * machine. Messages are not forwarded, so the common sub-state never sees them while this wrapper
 * is active.
 */
using UnityEngine;


namespace NPCenemyStates
{
    internal class BeControlled : State<enemy_npc>
    {

        private static BeControlled instance = null;
        private BeControlled() { }

        public static BeControlled Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeControlled();
                }
                return instance;
            }
        }


        public override void Enter(enemy_npc player)
        {
            // The sub-machine is created on first need and then reused by every wrapper state that
            // shares m_dSubMathchine.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }

            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonBeControlled.Instance);
            // Enter is invoked explicitly on the new sub-state right after it is set as current.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);

        }

        public override void Execute(enemy_npc player)
        {
            // Execute assumes Enter already created the sub-machine; running it without a prior
            // Enter would find it null.
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(enemy_npc player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {

            // Unlike the other wrappers, this one returns false without consulting the sub-state.
            return false;
        }

    }
}
