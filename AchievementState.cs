/// <summary>
/// Orders achievement progress: not finished 0, reward claimable 1, complete 2.
/// </summary>
public enum AchievementState
{
    NotFinish = 0,

    CanReward = 1,

    Complete = 2
}
