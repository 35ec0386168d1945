/*
 * Serves as the global state for non-permanent NPCs: it has no per-tick behaviour and only turns
 * incoming FSM messages into state changes. Each recognised message switches the NPC's state
 * machine to the shared instance of the matching state, and the return value tells the caller
 * whether the message was consumed. Behaviour states such as WanderLine reach these transitions by
 * sending messages to their own NPC.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace NonPermanentNpcStates
{
    public class GlobalPlayerState : State<NonPermanentNpc>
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
            // Npc_Shock and Npc_Escape change state but end with break, so they fall through to
            // return false; every other listed message returns true after switching.
            switch (telegram.msg)
            {
                case FSMMessageType.InitState:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.Init.Instance);
                    }
                    return true;
                case FSMMessageType.ModelGenerate:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.ModelGenerate.Instance);
                    }
                    return true;
                case FSMMessageType.Npc_WanderLine:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.WanderLine.Instance);
                    }
                    return true;
                case FSMMessageType.Npc_Disapear:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.Disappear.Instance);
                    }
                    return true;
                case FSMMessageType.Npc_CrowdOfOnlook:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.CrowdOfOnlook.Instance);
                    }
                    return true;
                case FSMMessageType.Npc_Sitting:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.Sitting.Instance);
                    }
                    return true;
                case FSMMessageType.Npc_Shock:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.Shock.Instance);
                    }
                    break;
                case FSMMessageType.Npc_Escape:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.Escape.Instance);
                    }
                    break;
                case FSMMessageType.Die:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.Die.Instance);
                    }
                    return true;
                case FSMMessageType.EnemyAttack:
                    // EnemyAttack leads to EnemyGunShoot and ToBeHitState leads to BeHit;
                    // WanderLine sends one or the other to the NPC itself when it is hit.
                    player.GetFSM().ChangeState(NonPermanentNpcStates.EnemyGunShoot.Instance);
                    return true;
                case FSMMessageType.ToBeHitState:
                    {
                        player.GetFSM().ChangeState(NonPermanentNpcStates.BeHit.Instance);
                    }
                    return true;
            }
            return false;
        }
    }
}
