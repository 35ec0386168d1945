/*
 * Keeps a mission entity inactive: all four callbacks do nothing, and OnMessage returns false for
 * every telegram.
 */
using UnityEngine;

namespace MissionStates
{
    class Idle : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every entity.
        /// </summary>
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
