public enum CommonBeHitStates {

	/// <summary>
	/// NULL is 0 and the default; FinishBeHit is 3.
	/// </summary>
	NULL,

	PlayingBeHitAni,	//正在播放受击动作

	AfterAniWaiting,	//受击后等待

	FinishBeHit,		//受击结束
}
