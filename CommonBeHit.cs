/// <summary>
/// Runs a PlayerBase through a hit reaction as a small sub-state machine. The current step is kept
/// in m_dPlayerBaseData.m_sCurrentBeHitStates, so the single shared instance can serve many
/// entities. Enter stops movement and resets the step to NULL. Each Execute tick then plays the
/// beHit clip, waits on m_tTimeRegulator for 80% of its length, waits again, and finally calls
/// RecoverPreviousState. OnMessage handles no telegram.
/// </summary>
class CommonBeHit : State<PlayerBase>
{
    private static CommonBeHit instance;
    private CommonBeHit() { }

    public static CommonBeHit Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CommonBeHit();
            }
            return instance;
        }
    }
    
    public override void Enter(PlayerBase player)
    {
		player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
        player.m_dPlayerBaseData.m_sCurrentBeHitStates = CommonBeHitStates.NULL;
    }

    public override void Execute(PlayerBase player)
    {
        switch (player.m_dPlayerBaseData.m_sCurrentBeHitStates)
        {
            case CommonBeHitStates.NULL:
                player.m_dPlayer.animationCtrl.PlayAnimation(1, 0.0f, AnimationType.beHit, true);
                player.m_dPlayerBaseData.m_sCurrentBeHitStates = CommonBeHitStates.PlayingBeHitAni;
                // The wait is 80% of the clip, so a 1.0 s beHit clip gives 0.8 s and the step
                // moves on before the clip ends.
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.8f * player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.beHit));

                //播放声音
                player.AudioBeHit();

                break;

            case CommonBeHitStates.PlayingBeHitAni:
                if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                {
                    player.m_dPlayerBaseData.m_sCurrentBeHitStates = CommonBeHitStates.AfterAniWaiting;
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1);
                }
                break;

            case CommonBeHitStates.AfterAniWaiting:
                if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                {
                    player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                    player.m_dPlayerBaseData.m_sCurrentBeHitStates = CommonBeHitStates.FinishBeHit;
                }
                break;

            case CommonBeHitStates.FinishBeHit:

                // The step is left at FinishBeHit, so this call repeats on each Execute for as
                // long as the entity stays in this state.
                player.RecoverPreviousState();
                break;
        }
    }

    public override void Exit(PlayerBase player)
    {
        
    }

    public override bool OnMessage(PlayerBase playerBase, Telegram telegram)
    {
        return false;
    }
}
