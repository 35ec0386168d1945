// In-app billing of the game. The pay and ad SDKs are not here: nothing is paid, and only
// AdVedioCallBack.handleResult reporting a watched video runs a PlayUnityAdsSuccess callback.
public class BillingManager
{
	public delegate void PlayUnityAdsSuccess();
}
