/*
 * An empty mission state: Enter, Execute and Exit do nothing, and OnMessage returns false for
 * every telegram, so no behaviour comes from this class itself.
 */
using UnityEngine;

namespace MissionStates
{
    class InitialState : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every entity.
        /// </summary>
        private static InitialState instance;

        private InitialState() { }

        public static InitialState Instance
        {
            get 
            { 
                if (instance == null)
                {
                    instance = new InitialState();
                }

                return instance; 
            }
        }

        public override void Enter(MissionEntity entity)
        {
            
        }

        public override void Execute(MissionEntity entity)
        {

        }

        public override void Exit(MissionEntity entity)
        {
            
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            return false;
        }
    }
}
