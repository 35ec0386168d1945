/*
 * Is an empty starting state for the player FSM: Enter, Execute and Exit do nothing. OnMessage
 * only claims the NULL message, and every other message gets false here. One shared instance is
 * created on first access through Instance.
 */
namespace MyCtrlPlayerStates
{
    class InitialState : State<MyCtrlPlayer>
    {
        private static InitialState instance;

        private InitialState()
        {

        }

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

        public override void Enter(MyCtrlPlayer player)
        {
        }

        public override void Execute(MyCtrlPlayer player)
        {
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.NULL:
                    {
                        return true;
                    }
            }

            return false;
        }
    }
}
