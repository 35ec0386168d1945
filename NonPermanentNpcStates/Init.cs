/*
 * Keeps a non-permanent NPC in an inert starting state: every hook does nothing and OnMessage
 * returns false, so no message is consumed here. Leaving this state depends on messages handled
 * elsewhere, such as by GlobalPlayerState.
 */
using UnityEngine;
using RootMotion.FinalIK;
using LitJson;

namespace NonPermanentNpcStates
{
    class Init : State<NonPermanentNpc>
    {
        private static Init instance;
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
        public override void Enter(NonPermanentNpc player)
        {
            
        }

        public override void Execute(NonPermanentNpc player)
        {
        }

        public override void Exit(NonPermanentNpc player)
        {
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            return false;
        }
    }
}
