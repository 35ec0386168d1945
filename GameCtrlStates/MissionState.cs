/*
 * Represents normal play and does no per-update work. Its OnMessage claims only the zero value of
 * FSMMessageType and returns false for every other message. StateMachine.HandleMessage then offers
 * those messages to the global state, whose OnMessage decides any mode switch.
 */
namespace GameCtrlStates
{
    class MissionState : State<GameCtrlEntity>
    {
        private static MissionState instance;

        private MissionState() 
        { 
        }

        public static MissionState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MissionState();
                }
                return instance;
            }
        }

        public override void Enter(GameCtrlEntity entity) 
        {
        }

        public override void Execute(GameCtrlEntity entity) 
        {
        }

        public override void Exit(GameCtrlEntity entity) 
        { 
        }

        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case default(FSMMessageType):
                    return true;
                default: 
                    break;
            }
            return false;
        }
    }
}
