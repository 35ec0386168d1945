/*
 * Receives comma-separated payment results from the Android side on the PayCallback object, sets
 * the NoAds preference for most pay IDs, and hands the third field to a callback registered
 * through SetCallback. The callback is cleared after it runs, so it fires once.
 */
using System;
using UnityEngine;

public class AdPayCallback:MonoBehaviour
{
	private Action<string> callback_Str;
	private static AdPayCallback mInstance;

	public static AdPayCallback Instance
	{
		get{ return mInstance; }
	}

	void Awake()
	{
		Debug.Log ("+++AdPayCallback Awake: ");
		mInstance = this;
		GameObject.DontDestroyOnLoad(gameObject);
	}

	public void handleResult(string result)
	{
		Debug.Log ("+++AdPayCallback handleResult: " + result);

		if (!string.IsNullOrEmpty (result)) {
			string[] results = result.Split(',');

			//成功
			if (results[0].Equals ("1")) {
				Debug.Log ("+++AdPayCallback payid : " + results[1]);
				Debug.Log ("+++AdPayCallback payStr : " + results[2]);
				// A result like "1,3,abc" sets NoAds for pay ID 3; pay IDs 0 and 6 leave it
				// unchanged.
				CheckADFree (int.Parse (results[1]));
				//call back
				if (callback_Str != null) {
					callback_Str (results [2]);
					callback_Str = null;
				}
			}
		}

	}
	public void SetCallback(Action<string> action)
	{
		callback_Str = action;
	}

	public void CheckADFree(int payID){
		if (payID == 0 || payID == 6) {

		} else {
			PlayerPrefs.SetInt ("NoAds", 1);
		}
	}
}
