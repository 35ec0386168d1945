/*
 * Receives video-ad results from the Android side on the object Evledex4Unity.Init creates, and
 * passes a result of "1" to the reward callback registered last. It also delays full-screen ads
 * with a coroutine, polls each frame for taps on the native video icon, and holds reward handlers
 * that update saved gems, gold and blood counts and the UI.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AdVedioCallBack : MonoBehaviour
{
	private Action<int> callback_Int;
	private BillingManager.PlayUnityAdsSuccess callback;
	private static AdVedioCallBack mInstance;

	public static AdVedioCallBack Instance{
		get{ return mInstance; }
	}

	public static long startTime;

	void Awake()
	{
		Debug.Log ("+++AdVedioCallBack Awake: ");
		// Awake runs inside Evledex4Unity.Init through AddComponent; Instance is already assigned
		// by then, so this call does not start a second Init.
		SetStartTime ();
		mInstance = this;
		GameObject.DontDestroyOnLoad(gameObject);
	}

	public void handleResult(string result)
	{
		Debug.Log ("+++AdVedioCallBack handleResult: " + result);

		if (!string.IsNullOrEmpty (result)) {
			int errorCode = int.Parse (result);
			// The delegate form wins; the Action<int> is called, with 1, only when no delegate is
			// set.
			if (errorCode == 1) {
				Debug.Log ("+++AdVedioCallBack");
				if (callback != null) {
					callback ();
				} 
				else if (callback_Int != null)
				{
					callback_Int(1);
				}

			}
		}

		// Only the delegate is cleared, and this happens on every result, including unsuccessful
		// ones; callback_Int stays registered.
		callback = null;
	}

	public void SetCallback(BillingManager.PlayUnityAdsSuccess action)
	{
		callback = action;
	}
	public void SetCallback(Action<int> action)
	{
		callback_Int = action;
	}

	IEnumerator IEShowDelay(string adNumber)
	{
		float delayTimer = 0;
		Debug.Log ("+++ IEnumerator IEShowDelay()");
		// Ad number "11" waits 5 seconds and any other 0.3 seconds; realtimeSinceStartup keeps
		// counting even when Time.timeScale is 0.
		if (adNumber == "11") {//全屏广告
			delayTimer = 5f;
		} else {
			delayTimer = 0.3f;
		}
		float targetTime = Time.realtimeSinceStartup + delayTimer;
		while (Time.realtimeSinceStartup < targetTime) {
			yield return 0;
		}

		Evledex4Unity.Instance.ShowFullScreenAd (adNumber);
		Debug.Log ("+++ Show Delay Ad after " + delayTimer + " seconds");
	}

	public void ShowDelayFullScreen(string adNumber)
	{
		CancelPauseAd ();
		Debug.Log ("+++ void ShowDelayFullScreen(string adNumber)");
		// Started by name so that CancelPauseAd can stop it with StopCoroutine(string); cancelling
		// first leaves only the latest request pending.
		StartCoroutine("IEShowDelay",adNumber);
	}

	public void CancelPauseAd()
	{
		Debug.Log ("+++ void CancelPauseAd()");
		StopCoroutine ("IEShowDelay");
	}

	public void LateUpdate()
	{
		// Runs every frame; a tap that begins inside the native icon shows video ad "14".
		if (Evledex4Unity.Instance.CheckInVideoIconArea ()) {
			Evledex4Unity.Instance.ShowVideoAd ("14");
		}
	}

	public void SetStartTime()
	{
		startTime = Evledex4Unity.Instance.getFakeServerTime ();
	}

	public void SetVideoBtnText()
	{
		GameObject go= GameObject.Find ("L_Num");
		UILabel lbl= go.GetComponent<UILabel> ();

		if (lbl.text.Equals("x100")) {
			lbl.text = "x1000";
		}
	}


	public void VideoCallBackGem(int id)
	{
		Evledex4Unity.Instance.ShowVideoRewardDlg (20);
		GameDataSave.AddGem (20);
		GameDataSave.SaveGem (GameDataSave.Gem);
		UI_Manage.GetInstance ().uiCommon.uiBackMoneyBlood.UpdateMoney ();
	}

	public void VideoCallBackGold(int id)
	{
		Evledex4Unity.Instance.ShowVideoRewardDlg_Gold (1000);
		GameDataSave.AddGold (1000);
		GameDataSave.SaveGold (GameDataSave.Gold);
		UI_Manage.GetInstance ().uiCommon.uiBackMoneyBlood.UpdateMoney ();
	}

	public void VideoCallBackBlood(int id)
	{
		GameDataSave.MinBloodCurNum++;
		UI_Manage.GetInstance ().uiPlayingUICreator.CheckBloodHints ();

		MonoInstance<UI_Shop>.instance.uiSupply.UpdateState(SupplyType.Blood, 0);
	}

	public void VideoCallBackBigBlood(int id)
	{
		GameDataSave.MaxBloodCurNum++;
		UI_Manage.GetInstance ().uiPlayingUICreator.CheckBloodHints ();

		MonoInstance<UI_Shop>.instance.uiSupply.UpdateState(SupplyType.Blood, 1);
	}

	public void VideoCallBackBloodMain(int id)
	{
		GameDataSave.MinBloodCurNum++;
		// Clamped so that this reward never pushes the count above MinBloodMaxNum.
		GameDataSave.MinBloodCurNum = Mathf.Min (GameDataSave.MinBloodCurNum,GameDataSave.MinBloodMaxNum);

		UI_PlayingUI_BloodAdd.instance.AddBlood ();
	}

	public void VideoCallBackBloodBigMain(int id)
	{
		GameDataSave.MaxBloodCurNum++;
		GameDataSave.MaxBloodCurNum = Mathf.Min (GameDataSave.MaxBloodCurNum,GameDataSave.MaxBloodMaxNum);

		UI_PlayingUI_BloodAdd.instance.AddBloodBig ();
	}
}
