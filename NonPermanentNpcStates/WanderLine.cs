/*
 * Walks a non-permanent NPC along a line of points supplied by its nonPermanentNpcPos, using the
 * nav agent at walking speed. Enter claims that area through NonPermanentNpcAreaCtrl and resets
 * the sub-state. The first tick picks a random start point and direction, and later ticks request
 * the next point each time the previous one is reached. Being hit, or the player attacking nearby,
 * is handled by messages to the NPC itself or by its own scare reaction.
 */
using UnityEngine;
using RootMotion.FinalIK;
using LitJson;

namespace NonPermanentNpcStates
{
    class WanderLine : State<NonPermanentNpc>
    {
        private static WanderLine instance;
        private WanderLine() { }
        public static WanderLine Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WanderLine();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            NonPermanentNpcAreaCtrl.GetInstance().SetAreaOwned( player.nonPermanentNpcPos);
            player.m_sCurWanderLineStates = WanderLineStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {

            switch (player.m_sCurWanderLineStates)
            {
                case WanderLineStates.Init:
                    {
                        // The integer overload of Random.Range excludes its upper bound, so the
                        // index lies in 0 to count − 1; the direction is a coin flip.
                        player.curLineIndex = Random.Range(0, player.nonPermanentNpcPos.GetTargetTransformCount());
                        player.isIncreasing = Random.Range(0f, 1f) > 0.5 ? true : false;

                        player.m_dPlayer.SetCurrentMoveStates(
                      CommonMoveStates.MoveType.NavAgentMove,
                      player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);

                        // curLineIndex and isIncreasing are passed by ref so GetWalkLineTransform
                        // can update them, and the same fields are passed on each arrival so the
                        // walk continues from where it left off.
                        player.m_dPlayer.SetNavMesDestination(player.nonPermanentNpcPos.GetWalkLineTransform(ref player.curLineIndex, ref player.isIncreasing).position);


                        player.m_sCurWanderLineStates = WanderLineStates.Wandering;
                    }
                    break;
                case WanderLineStates.Wandering:
                    {
                        // A new destination is set only on arrival in the XZ plane; until then the
                        // NPC keeps its current nav target.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetNavMesDestination(player.nonPermanentNpcPos.GetWalkLineTransform(ref player.curLineIndex, ref player.isIncreasing).position);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Exit(NonPermanentNpc player)
        {
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    {
                        // If the NPC's character has a gun it switches to shooting via
                        // EnemyAttack; otherwise it goes to the hit reaction via ToBeHitState.
                        // Both messages go to this NPC and GlobalPlayerState turns them into state
                        // changes.
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                        }
                    }
                    return true;
                case FSMMessageType.PlayerAttackNpc:
                    {
                        // Returns true even when the NPC is outside the danger range and does not
                        // react.
                        if (player.IsDangerousRange())
                        {
                            player.BeScared();
                        }
                    }
                    return true;
                default:
                    return false;
            }
        }
    }
}
