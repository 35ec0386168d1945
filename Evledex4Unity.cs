/*
 * Acts as a lazily created singleton that bridges the game to Android ad and payment Java classes
 * through static JNI calls. The first access to Instance runs Init, which loads both classes, gets
 * the current Unity activity, initialises the native side, and creates the two persistent callback
 * objects whose names the Java side uses to send results back. Full-screen ads and banners are
 * skipped once the NoAds preference is set. The video icon methods record whether an icon is
 * visible and register the reward handler that AdVedioCallBack invokes after a successful video.
 */
using System;
using UnityEngine;

public class Evledex4Unity
{
	private readonly string AdndroidAdPackageName = "com.aug_sdkcall.UnityCallAug";
	private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	//pay
	private readonly string AndroidPayClassName = "com.aug_payfunc.aug_paysdk.PayCalls";

	private static Evledex4Unity mInstance;
	private AndroidJavaClass mAndroidAdClass;
	private AndroidJavaClass mAndroidPayClass;
	//activity
	private AndroidJavaObject mActivity;
	private bool isShowVideoIcon = false;
	public  static bool needVideoIcon = false;
	public  static bool needVideoIcon2 = false;




	public static Evledex4Unity Instance
	{
		get
		{
			// mInstance is set before Init runs, so AdVedioCallBack.Awake, which runs during Init
			// and reads Instance, gets this object instead of starting a second Init.
			if (mInstance == null) {
				mInstance = new Evledex4Unity ();
				mInstance.Init ();
			}
			return mInstance;
		}
	}

	private void Init()
	{
		if (null == mAndroidAdClass) {
			mAndroidAdClass = new AndroidJavaClass (AdndroidAdPackageName);
		}
		if (null == mAndroidPayClass) {
			mAndroidPayClass = new AndroidJavaClass (AndroidPayClassName);
		}
		if (null == mActivity) {
			AndroidJavaClass jc=new AndroidJavaClass(UnityPlayerName);
			// The wrapper class is disposed once the activity reference is obtained; the activity
			// object itself is kept for later calls.
			try{
				mActivity=jc.GetStatic<AndroidJavaObject>("currentActivity");
			}finally{
				if (jc!=null) jc.Dispose();
			}

		}


		if (null != mAndroidAdClass && null != mActivity) {
			mAndroidAdClass.CallStatic ("init",mActivity);
		}
		if (null != mAndroidPayClass && null != mActivity) {
			mAndroidPayClass.CallStatic ("onCreate",mActivity);
		}


		//callback
		GameObject callback = new GameObject();
		callback.name = "AdVedioCallBack";
		// The Java side is given this object name and sends results to it by name, so the object
		// must keep exactly this name.
		SetHandleName(callback.name);
		callback.AddComponent<AdVedioCallBack>();

		//pay callback
		GameObject paycallback = new GameObject();
		paycallback.name = "PayCallback";
		if (null != mAndroidPayClass) {
			mAndroidPayClass.CallStatic ("setHandleName",paycallback.name);
		}		// AdPayCallback script attached
		paycallback.AddComponent<AdPayCallback>();
	}

	private void SetHandleName(string name)
	{
		mAndroidAdClass.CallStatic ("setHandleName",mActivity,name);
	}

	public void ShowBanner( string position)
	{
		int noads = PlayerPrefs.GetInt ("NoAds", 0);
		// Any nonzero NoAds value, as written by AdPayCallback.CheckADFree, suppresses the banner;
		// ShowFullScreenAd makes the same check.
		if (noads != 0)
			return;
		Debug.Log ("+++ ShowBanner: " + position);

	}

	public void CloseBanner()
	{
		Debug.Log ("+++ CloseBanner: ");
	}

	public void ShowFullScreenAd(string type)
	{
		int noads = PlayerPrefs.GetInt ("NoAds", 0);
		if (noads != 0)
			return;
		Debug.Log ("+++ ShowFullScreenAd: " + type);
		mAndroidAdClass.CallStatic ("showFullAd",mActivity, type);
	}

	public void ShowVideoAd(string type)
	{
		Debug.Log ("+++ ShowVideoAd: " + type);
		mAndroidAdClass.CallStatic("showVideo",mActivity, type);
	}

	public void MoreGame()
	{
		Debug.Log ("+++ MoreGame: ");
	}

	public void ExitGame()
	{
		if (null != mAndroidAdClass) {
			Debug.Log ("+++ ExitGame: ");
			mAndroidAdClass.CallStatic ("showExitDialog",mActivity, "Are you sure exit game?");

		}
	}

	public void Toast(string msg)
	{
		Debug.Log ("+++ Show Toast:" + msg);
		mAndroidAdClass.CallStatic ("showAlertDialog",msg);
	}

	public void Pay(int payid)
	{
		if (null != mAndroidPayClass) {
			Debug.Log ("+++ pay id: " + payid);		
			mAndroidPayClass.CallStatic ("doCharge",payid);			
		}
	}

	public void Pay(int payid, string payStr)
	{
		if (null != mAndroidPayClass) {
			Debug.Log ("+++ pay id: " + payid);	
			Debug.Log ("+++ pay Str: " + payStr);	
			mAndroidPayClass.CallStatic ("doCharge",payid,payStr);			
		}
	}

	public void ShowVideoRewardDlg(int gold)
	{
		string msg = string.Format ("Congratulations! Get Reward, Diamond: {0}", gold);
		Toast (msg);
	}
	public void ShowVideoRewardDlg_Gold(int gold)
	{
		string msg = string.Format ("Congratulations! Get Reward, Gold: {0}", gold);
		Toast (msg);
	}

	public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
	{
		isShowVideoIcon = true;
		mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
	}

	public void HiddenVideoIcon()
	{
		isShowVideoIcon = false;
		mAndroidAdClass.CallStatic("hiddenVideoIcon");
	}

	public void ShowVideoIcon()
	{
		ShowVideoIcon ("freeRefresh_icon", "14", 34, 98, 160, 100,true);
		// The reward handler is registered after the icon is shown; AdVedioCallBack.handleResult
		// calls it when the video reports success.
		AdVedioCallBack.Instance.SetCallback(UI_Shop_BoxInfo.instance.VideoCallBack);
	}

	public void ShowVideoIcon2()
	{
		ShowVideoIcon ("freeGold_icon", "14", 70, 10, 110, 120,true);
		AdVedioCallBack.Instance.SetCallback (AdVedioCallBack.Instance.VideoCallBackGold);
	}
	public void ShowVideoIcon3()
	{
		ShowVideoIcon ("freeGems_icon", "14", 97, 70, 196, 350, true);
		AdVedioCallBack.Instance.SetCallback(AdVedioCallBack.Instance.VideoCallBackGem);
	}

	public void ShowVideoIcon4()
	{
		ShowVideoIcon ("freeGold_icon2", "14", 97, 70, 196, 350, false);
		AdVedioCallBack.Instance.SetCallback (AdVedioCallBack.Instance.VideoCallBackGold);
	}

	public bool CheckInVideoIconArea()
	{
		if (!isShowVideoIcon)
			return false;
		// Only a touch in its Began phase counts, so a held finger triggers once; the native side
		// decides whether the point lies inside the icon.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			float tapX = Input.GetTouch(0).position.x;
			float tapY = Input.GetTouch(0).position.y;
			bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", tapX, tapY);
			Debug.Log("+++ CheckInVideoIconArea : x: " + tapX + " y: " + tapY+"flag: "+flag);
			return flag;
		}
		return false;
	}

	public long getFakeServerTime()
	{
		DateTime Jan1st1970 = new DateTime (1970, 1, 1);
		TimeSpan currentTimeSpan = DateTime.Now - Jan1st1970;
		// Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds since 1970 on the local
		// clock; for example, 15,000,000 ticks (1.5 s) becomes 1.
		long time = (long)currentTimeSpan.Ticks / (long)10000000;
		return time;
	}

	public long getRunTime()
	{
		// Returns the seconds elapsed since AdVedioCallBack.Awake stamped startTime.
		return getFakeServerTime() - AdVedioCallBack.startTime;
	}

	public void CheckObj(GameObject obj)
	{

	}

}
