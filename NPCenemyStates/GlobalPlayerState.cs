/*
 * Acts as the enemy's global state, turning incoming messages into state changes. Enter, Execute
 * and Exit do nothing, so its only role is OnMessage. Each recognised message switches the
 * entity's main state machine to the matching singleton state. Unrecognised messages return false
 * so other handlers may act on them.
 */
using UnityEngine;

namespace NPCenemyStates
{
    public class GlobalPlayerState : State<enemy_npc>
    {

        private static GlobalPlayerState instance = null;
        private GlobalPlayerState() { }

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
        /// Each listed case calls ChangeState on the entity's own FSM and then reports the message
        /// as handled.
        /// </summary>
        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.InitState:
                    player.GetFSM().ChangeState(Init.Instance);
                    return true;
                case FSMMessageType.BeControlled:
                    player.GetFSM().ChangeState(BeControlled.Instance);
                    return true;
                case FSMMessageType.WalkRondom:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.ToBeHitState:
                    player.GetFSM().ChangeState(BeHit.Instance);
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;
                // ModelGenerate falls through to EnemyAttack, so both start EnemyGunShoot.
                case FSMMessageType.ModelGenerate:
                case FSMMessageType.EnemyAttack:
                    player.GetFSM().ChangeState(EnemyGunShoot.Instance);
                    return true;
                case FSMMessageType.RideAttack:
                    player.GetFSM().ChangeState(RideAttack.Instance);
                    return true;
                case FSMMessageType.FallOffHorse:
                    player.GetFSM().ChangeState(FallOffHorse.Instance);
                    return true;
				// Npc_Tutorial changes to Tutorial but breaks instead of returning, so the method
				// still returns false for it.
				case FSMMessageType.Npc_Tutorial:
					player.GetFSM().ChangeState(Tutorial.Instance);
					break;
            }

            // Reached for unlisted messages and for Npc_Tutorial.
            return false;
        }


    }
}
