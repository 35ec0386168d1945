/*
 * Holds an enemy in a state that does nothing each frame and consumes no messages.
 * GlobalPlayerState switches into it on InitState.
 */
using UnityEngine;

namespace NPCenemyStates
{
    internal class Init : State<enemy_npc>
    {
        private static Init instance = null;
        private Init() { }

        public static Init Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Init();
                }
                return instance;
            }
        }


        public override void Enter(enemy_npc player)
        {
        }

        public override void Execute(enemy_npc player)
        {
        }

        public override void Exit(enemy_npc player)
        {

        }

        /// <summary>
        /// Returning false leaves every message to the global state.
        /// </summary>
        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {


            return false;
        }


    }
}
