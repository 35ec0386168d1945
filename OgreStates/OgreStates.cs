/*
 * Defines the ogre's states as singletons created on first use. GlobalPlayerState does no per-call
 * work; it turns FSM messages into ChangeState calls on the ogre's FSM and returns false for any
 * message it does not map. Idle and WalkRandom do nothing themselves: they install CommonIdle or
 * CommonWalkRandom in the sub-state machine held in m_dPlayerBaseData and forward Update, Exit and
 * messages to it, so their Enter must run first. Init has empty methods and handles no message.
 */
using UnityEngine;

namespace OgreStates
{
    public class GlobalPlayerState : State<Ogre>
    {
        private static GlobalPlayerState instance;
        private GlobalPlayerState()
        {
        }

        public static GlobalPlayerState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
        }

        public override void Execute(Ogre player)
        {
        }

        public override void Exit(Ogre player)
        {
        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.InitState:
                    {
                        // Each mapped message switches the main FSM to the matching singleton
                        // state and is reported as handled.
                        player.GetFSM().ChangeState(Init.Instance);
                        return true;
                    }

                case FSMMessageType.WalkRondom:
                    {
                        player.GetFSM().ChangeState(WalkRandom.Instance);
                        return true;
                    }

                case FSMMessageType.ToBeHitState:
                    {
                        player.GetFSM().ChangeState(BeHit.Instance);
                        return true;
                    }

                case FSMMessageType.Die:
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                        return true;
                    }

                case FSMMessageType.ModelGenerate:
                    {
                        player.GetFSM().ChangeState(ModelGenerate.Instance);
                        return true;
                    }

                case FSMMessageType.EnemyAttack:
                    {
                        player.GetFSM().ChangeState(Attack.Instance);
                        return true;
                    }

                default:
                    // Returning false reports an unmapped message as unhandled.
                    return false;
            }
        }
    }
}

namespace OgreStates
{
    class Init : State<Ogre>
    {
        private static Init instance;
        private Init()
        {
        }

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

        public override void Enter(Ogre player)
        {

        }

        public override void Execute(Ogre player)
        {
           
        }

        public override void Exit(Ogre player)
        {

        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            // Init handles no messages.
            return false;
        }
    }
}

namespace OgreStates
{
    class Idle : State<Ogre>
    {
        private static Idle instance;
        private Idle()
        {
        }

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

        public override void Enter(Ogre player)
        {
            // The sub-machine is created once per ogre and reused. Idle and WalkRandom share this
            // field, and each replaces the current sub-state on Enter.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }

            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonIdle.Instance);
            // The sub-state's Enter is called explicitly after SetCurrentState; Execute then
            // updates the sub-machine with no null check.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(Ogre player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(Ogre player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            // The current sub-state answers messages, so whether Idle handles a message depends on
            // that sub-state.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}

namespace OgreStates
{
    class WalkRandom : State<Ogre>
    {
        private static WalkRandom instance;
        private WalkRandom()
        {
        }

        public static WalkRandom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WalkRandom();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }

            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonWalkRandom.Instance);
            // As in Idle, the sub-state's Enter is called explicitly once it becomes current.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(Ogre player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(Ogre player)
        {
            // Exit reaches whichever sub-state is current at that moment.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}
