/// <summary>
/// 游戏中的固定参数.
/// </summary>
public static class ParamData
{
	//逻辑帧时间(30帧)
	public static float FrameUpdateTime = 1f / 30f;

	//摇杆偏离中点距离的平方: 小于走路值为走, 大于跑步值为跑(摇杆坐标为-1~1)
	public static float RockerForWalkSqr = 0.25f;
	/// <summary>
	/// Both thresholds are squared lengths: 0.25 and 0.36 match stick deflections of 0.5 and 0.6.
	/// For example, a stick at (0.3, 0.4) gives exactly 0.25.
	/// </summary>
	public static float RockerForRunSqr = 0.36f;

	//需要播放转身动画的角度
	public static float ShouldRotateAngleRunning = 60f;
	/// <summary>
	/// Angles are in degrees; the running threshold is twice the one used when not running.
	/// </summary>
	public static float ShouldRotateAngleNotRun = 30f;

	//头部看向
	public static float HeadLookIdleMaxAngle = 60f;
	public static float HeadLookRunUpdateTime = 0.5f;

	//马上拔枪、收枪的时间
	public static float PullInGunFromAimOnHorse = 3f;
	/// <summary>
	/// Values are in seconds; on horseback the gun stays out six times longer than from idle.
	/// </summary>
	public static float PullInGunFromIdle = 0.5f;
	//瞄准目标的更新时间
	public static float AimTargetUpdateTime = 0.3f;

	//决斗时的移动
	public static float QuickDrawMoveAngleL = 10f;
	/// <summary>
	/// Left and right use equal angle and speed values here.
	/// </summary>
	public static float QuickDrawMoveAngleR = 10f;
	public static float QuickDrawMoveSpeedL = 1.5f;
	public static float QuickDrawMoveSpeedR = 1.5f;
	public static float QuickDrawAiMoveMaxAngle = 30f;
	public static float QuickDrawMyMoveMaxAngle = 30f;
}
