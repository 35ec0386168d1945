/*
 * Plays an ogre's hit reaction through a step kept in Ogre.m_sCurBeHitStates, so the shared BeHit
 * instance holds no per-ogre data. Enter resets the step. Execute then stops movement, plays the
 * beHit clip, waits on m_tTimeRegulator for 90% of its length, switches to the attack idle pose
 * and waits again. After that it keeps dispatching EnemyAttack to the ogre itself. OnMessage
 * handles no telegram.
 */
namespace OgreStates
{
    class BeHit : State<Ogre>
    {
        private static BeHit instance;
        private BeHit() { }

        public static BeHit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeHit();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
            // 进入状态后，先切换到开始状态
            player.m_sCurBeHitStates = BeHitStates.NULL;
        }

        public override void Execute(Ogre player)
        {
            switch (player.m_sCurBeHitStates)
            {
                case BeHitStates.NULL:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);               
                    player.beHitAnimation = AnimationType.beHit;
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, player.beHitAnimation, true);

                    player.m_sCurBeHitStates = BeHitStates.PlayingBeHitAni;
                    // A 1.0 s beHit clip gives a 0.9 s wait.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.beHitAnimation));

                    //播放声音
                    player.AudioBeHit();
                    break;

                case BeHitStates.PlayingBeHitAni:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        player.m_sCurBeHitStates = BeHitStates.AfterAniWaiting;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1);
                        // The attack idle pose starts when the timed wait ends, before the last
                        // tenth of the hit clip has played.
                        player.m_dPlayer.PlayAttackIdle();
                    }
                    break;

                case BeHitStates.AfterAniWaiting:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                        player.m_sCurBeHitStates = BeHitStates.FinishBeHit;
                    }
                    break;
                case BeHitStates.FinishBeHit:
                    // The step stays FinishBeHit, so EnemyAttack is dispatched again on each tick
                    // while the ogre remains in this state.
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                                                        FSMMessageType.EnemyAttack);
                    break;
            }
        }

        public override void Exit(Ogre player)
        {
            
        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            return false;
        }
    }
}
