/// <summary>
/// Members are numbered implicitly from Init = 0, so Init is the default state.
/// </summary>
public enum CommonGunShootStates
{
	Init, //枪械刚刚赋值给角色，但是功能刚刚创建完毕，角色目前还没有行动
	ArriveDesReadyToShoot, // 角色到达瞄准射击点，开始准备射击，包括播放开枪 player ready to  shoot动作等一系列操作
	IsTakingGuns_BeforeMount , 	// 玩家正在使用枪械，且还没有骑马
	IsTakingGuns_AfterMount , 	// 玩家正在使用枪械，且已经骑在马上
	GunOnHandsAimed, 			// 枪已经拿在手上，而且已经瞄准，人和马动作未发生变化，最关键状态！
	ReadyToReloadBullet ,		// 准备上子弹(已经自动检测到没有子弹，或者玩家主动松弹, 处理换弹相关操作，包括换弹函数；马的动作不变，人的动作变化，播放换弹动画；）
	ReloadBullets ,				// 正在上子弹(播放换弹动画）
	GunOnReadToShoot_BeforeShoot1 , //枪已经拿在手上（包括人、马），正在准备开枪。此状态由于存在时间较短，一般无法检测得到。
	GunOnReadToShoot_BeforeShoot2 , //枪已经拿在手上（包括人、马），正在准备开枪。此状态由于存在时间较短，一般无法检测得到。
	GunOnReadToShoot_AfterShoot , //还在开枪动画中，已经开枪结束，只是在等待子弹从枪口飞出来中
	RunToShootPos, //刚进入可以射击区域内，正在向指定射击位置跑 - 需要调用瞄准模块
	Avoiding , //正在向后方转弯躲避
	/// <summary>
	/// RunToEscapePos is 12. Inserting members earlier shifts it and every saved value.
	/// </summary>
	RunToEscapePos , //正在向指定逃离位置跑 - 需要调用瞄准模块
}
