public enum MissionSpecialType
{
	Null, 
	HitRate, //命中率大于50%
	Headshot , //爆头
	FinishLessThanRound, //每轮小于10秒
	GainCoin, //获得2100硬币
	GainGoldMedal,
	MaxCombineNum, // 游戏中获得最大连击
	FinishMissionOneTime, //一次完成任务
	FinishMissionInTime, //限时任务

	/// <summary>
	/// The blank line does not restart numbering; OnlyUsePistolGun is 9.
	/// </summary>
	OnlyUsePistolGun ,
	KinfeKillEnemy ,
	NoUseBlood ,
	KillEnemyOneShoot ,
	KillAllEnemyOnHorse ,
	OnlyUseShotgun ,
	NoBeHurt 
}
