/*
 * Begins model generation for a non-permanent NPC: Enter calls ChangeNonPermanentState with true,
 * and after that the state does nothing per tick and consumes no messages.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace NonPermanentNpcStates
{
    class ModelGenerate : State<NonPermanentNpc>
    {
        private static ModelGenerate instance;
        private ModelGenerate()
        {
        }

        public static ModelGenerate Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ModelGenerate();
                }

                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            // Runs once per entry; the NPC stays in this state until a message handled elsewhere,
            // such as by GlobalPlayerState, moves it on.
            player.ChangeNonPermanentState(true);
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
