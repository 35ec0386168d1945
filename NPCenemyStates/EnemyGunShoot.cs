/*
 * Puts an enemy into its shooting behaviour by running CommonGunShoot in the shared nested state
 * machine. Enter installs and enters the sub-state, then turns timed rotation back on, which Die
 * turns off. Execute, Exit and OnMessage pass straight to the sub-machine's current state.
 */
using UnityEngine;

namespace NPCenemyStates
{
    internal class EnemyGunShoot : State<enemy_npc>
    {
        private static EnemyGunShoot instance = null;
        private EnemyGunShoot() { }

        public static EnemyGunShoot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EnemyGunShoot();
                }
                return instance;
            }
        }

        public override void Enter(enemy_npc player)
        {
            // The shared sub-machine is created only on first use.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonGunShoot.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
            // Timed rotation is enabled after the sub-state's Enter, so this setting is applied
            // last.
            player.m_dPlayer.EnableTimeRotate = true;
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
            // Whether a message is consumed is decided by the current sub-state.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}
