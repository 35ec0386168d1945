/*
 * Runs the shared CommonGunShoot behaviour as a Cowboy top-level state through a nested state
 * machine stored on m_dPlayerBaseData. Enter creates the sub-machine if it is missing, installs
 * CommonGunShoot and calls its Enter, and the other three methods pass straight through to the
 * sub-machine.
 */
using UnityEngine;

namespace CowboyStates
{
    class EnemyGunShoot : State<Cowboy>
    {
        private EnemyGunShoot()
        {
        }

        private static EnemyGunShoot instance;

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

        public override void Enter(Cowboy player)
        {
            // The sub-machine is created lazily and shared with the other wrapper states; Execute
            // and Exit depend on Enter having run first.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonGunShoot.Instance);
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
            // The sub-state's result is returned unchanged, so that state decides whether the
            // telegram counts as handled.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}
