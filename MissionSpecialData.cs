/// <summary>
/// Collects per-mission statistics: hits and headshots, rounds, coins, ranking, combo, weapons
/// used, kill counts and whether the player was hurt. Game code calls the setters and adders during
/// a mission. ClearData zeroes or falses every field, so counting starts fresh once it has been
/// called.
/// </summary>
public class MissionSpecialData
{
    public int HitNum;
    public int HitSumNum;
    public int HeadShotNum;
    public int FinishRoundNum;
    public int GainCoinNum;
    public int WinRanking;
    public int MaxComboNum;
    public bool IsFinishedMissionOneTime;
    public long StartMissionTimeSeconds;
    public bool HasUsePistolGun;
    public bool HasUseKinife;
    public bool HasUseShotgun;
    public bool HasUseRilfe;
    public int KnifeKillEnmiesNum;
    public bool HasUsedBlood;
    public bool KillEnemyOneShoot;
    public int KillEnemyOnHorseNum;
    public int KillEnemyNotOnHorseNum;
    public bool hasBeHurt;

    public void ClearData()
    {
        HitNum = 0;
        HitSumNum = 0;
        HeadShotNum = 0;
        FinishRoundNum = 0;
        GainCoinNum = 0;
        WinRanking = 0;
        MaxComboNum = 0;
        IsFinishedMissionOneTime = false;
        StartMissionTimeSeconds = 0;
        HasUsePistolGun = false;
        HasUseKinife = false;
        HasUseShotgun = false;
        HasUseRilfe = false;
        KnifeKillEnmiesNum = 0;
        HasUsedBlood = false;
        KillEnemyOneShoot = false;
        KillEnemyOnHorseNum = 0;
        KillEnemyNotOnHorseNum = 0;
        hasBeHurt = false;
    }

    /// <summary>
    /// Headshots are a subset of HitNum, because a head hit raises both counters.
    /// </summary>
    public void AddHitNum(bool isHead)
    {
        HitNum++;
        if (isHead)
        {
            HeadShotNum++;
        }
    }
    public void AddHitSumNum()
    {
        HitSumNum++;
    }
    public void SetKillEnemyOneShoot(bool killEnemyOneShoot)
    {
        KillEnemyOneShoot = killEnemyOneShoot;
    }
    public void SetHasUsedKnife()
    {
        HasUseKinife = true;
    }
    /// <summary>
    /// Only pistol, rifle and shotgun set a flag here, and other bullet types change nothing. Knife
    /// use is recorded separately by SetHasUsedKnife.
    /// </summary>
    public void SetCurHitGunType(BulletType bulletType)
    {
        switch(bulletType)
        {
            case BulletType.Pistol:
                HasUsePistolGun = true;
                break;
            case BulletType.Rilfe:
                HasUseRilfe = true;
                break;
            case BulletType.Shotgun:
                HasUseShotgun = true;
                break;
        }
    }
    public void AddKnifeKillNum()
    {
        KnifeKillEnmiesNum++;
    }
    public void SetPlayerBeHit(bool hit)
    {
        hasBeHurt = hit;
    }

    /// <summary>
    /// Mounted kills always count, but unmounted kills are counted only in the Canyon scene.
    /// </summary>
    public void AddKillEnemyNum(bool isOnHorse)
    {
        if (isOnHorse)
        {
            KillEnemyOnHorseNum++;
        }
        else if (GameSceneCtrl.GetCurrentScene() == GameScenes.Canyon)
        {
            KillEnemyNotOnHorseNum++;
        }
    }

    public void SetUsedBlood(bool usedBlood)
    {
        HasUsedBlood = usedBlood;
    }
    public void SetMissionStartTimeSecond(long seconds)
    {
        StartMissionTimeSeconds = seconds;
    }
    /// <summary>
    /// With clearBefore the total is replaced instead of added to. With 3 stored, AddFinishRound(2,
    /// true) gives 2 and AddFinishRound(2, false) gives 5.
    /// </summary>
    public void AddFinishRound(int round, bool clearBefore)
    {
        if (clearBefore)
        {
            FinishRoundNum = round;
        }
        else
        {
            FinishRoundNum += round;
        }
    }

    public void SetWinRanking(int rank)
    {
        WinRanking = rank;
    }
    /// <summary>
    /// Adds to the running coin total, unlike SetWinRanking and SetMaxComboNum, which overwrite
    /// their values.
    /// </summary>
    public void AddWinGoldNumber(int num)
    {
        GainCoinNum += num;
    }
    public void SetMaxComboNum(int maxComboNum)
    {
        MaxComboNum = maxComboNum;
    }
}
