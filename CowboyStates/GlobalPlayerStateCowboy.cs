/*
 * Routes Cowboy enemy messages to states in the same way as the animal version, and adds a
 * BeControlled state that hands all per-tick work to a sub-machine. Transitions come from
 * GlobalPlayerState.OnMessage, which maps message types to singleton states; ModelGenerate and
 * EnemyAttack both lead to EnemyGunShoot, so a freshly generated cowboy goes straight to shooting.
 */
using UnityEngine;

namespace CowboyStates
{
    public class GlobalPlayerState : State<Cowboy>
    {

        //一个静态实例来实现单件模式
        private static GlobalPlayerState instance;

        //私有构造函数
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

        public override void Enter(Cowboy player)
        {
        }

        public override void Execute(Cowboy player)
        {
        }

        public override void Exit(Cowboy player)
        {
        }

        //处理消息
        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            // Each handled type swaps the cowboy's current state; unlisted types return false.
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

                case FSMMessageType.ModelGenerate:
                    player.GetFSM().ChangeState(EnemyGunShoot.Instance);
                    return true;
                case FSMMessageType.EnemyAttack:
                    player.GetFSM().ChangeState(EnemyGunShoot.Instance);
                    return true;
                case FSMMessageType.GameQuickDrawBegin:
                    player.GetFSM().ChangeState(QuickDraw.Instance);
                    break;
                case FSMMessageType.FollowPlayerToDest:
                    {
                        player.GetFSM().ChangeState(CowboyStates.FollowPlayerToDest.Instance);
                    }
                    break;
            }
            return false;

        }
    }


    /***************BeControlled状态*****************/
    class BeControlled : State<Cowboy>
    {
        //一个静态实例来实现单件模式
        private static BeControlled instance;

        //私有构造函数
        private BeControlled() { }

        public static BeControlled Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeControlled();
                }
                return instance;
            }
        }

        public override void Enter(Cowboy player)
        {
            // The sub-machine is created on first entry and reused afterwards, then
            // CommonBeControlled is set and entered explicitly so its setup runs on each entry.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonBeControlled.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player); 
        }

        public override void Execute(Cowboy player)
        {
            // Ticks go to the sub-machine, and Exit reaches whatever sub-state is current when the
            // cowboy leaves.
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(Cowboy player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            // Returns false without asking the sub-state, so messages are not passed on to
            // CommonBeControlled.
            return false;
        }
    }
}
