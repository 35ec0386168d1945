/*
 * Empty placeholder state for a Cowboy: entering, updating and leaving do nothing, and OnMessage
 * returns false, so every telegram is reported as unhandled. Like the other states, it is a
 * singleton created on first access.
 */
namespace CowboyStates
{
    class Init : State<Cowboy>
    {
        private Init()
        {
        }

        private static Init instance;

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

        public override void Enter(Cowboy player)
        {

        }

        public override void Execute(Cowboy player)
        {

        }

        public override void Exit(Cowboy player)
        {
        }

        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            return false;
        }
    }
}
