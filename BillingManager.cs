//游戏的应用内支付. 这里没有支付和广告SDK: 什么都不会支付成功, 只有
//AdVedioCallBack.handleResult报告视频看完时才执行PlayUnityAdsSuccess回调.
public class BillingManager
{
	/// <summary>
	/// The success callback takes no arguments, so the caller must know the reward itself.
	/// </summary>
	public delegate void PlayUnityAdsSuccess();
}
