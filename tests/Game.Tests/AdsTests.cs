using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdsTests
{
	/// <summary>What the game logs while the action runs (the ad calls log what they ask the SDK for).</summary>
	static string Log(Action action)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(was);
		}
		return log.ToString();
	}

	[Fact]
	public void TheAdBridgeStartsWithoutJavaAndCreatesTheCallbackObjects()
	{
		Boot.IntoGame();
		Assert.Null(GameObject.Find("AdVedioCallBack"));
		Assert.NotNull(Evledex4Unity.Instance);
		Assert.NotNull(GameObject.Find("AdVedioCallBack").GetComponent<AdVedioCallBack>());
		Assert.NotNull(GameObject.Find("PayCallback").GetComponent<AdPayCallback>());
		Assert.Same(GameObject.Find("AdVedioCallBack").GetComponent<AdVedioCallBack>(), AdVedioCallBack.Instance);
		Assert.NotNull(AdPayCallback.Instance);
		Engine.Step(5);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void AdsAreAskedForUntilNoAdsIsSet()
	{
		Boot.IntoGame();
		string asked = Log(() => { Evledex4Unity.Instance.ShowBanner("top"); Evledex4Unity.Instance.ShowFullScreenAd("11"); });
		Assert.Contains("+++ ShowBanner: top", asked);
		Assert.Contains("+++ ShowFullScreenAd: 11", asked);
		PlayerPrefs.SetInt("NoAds", 1);
		string skipped = Log(() => { Evledex4Unity.Instance.ShowBanner("top"); Evledex4Unity.Instance.ShowFullScreenAd("11"); });
		Assert.DoesNotContain("ShowBanner", skipped);
		Assert.DoesNotContain("ShowFullScreenAd", skipped);
	}

	[Fact]
	public void AWatchedVideoGrantsItsRewardOnceAndTheHudShowsIt()
	{
		PlayedGame.Start();
		int gem = GameDataSave.Gem, gold = GameDataSave.Gold, vials = GameDataSave.MinBloodCurNum;
		Evledex4Unity.Instance.ShowVideoIcon3();
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal(gem + 20, GameDataSave.Gem);
		Evledex4Unity.Instance.ShowVideoIcon2();
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal(gold + 1000, GameDataSave.Gold);
		Assert.Equal(gem + 20, GameDataSave.Gem);
		AdVedioCallBack.Instance.SetCallback(AdVedioCallBack.Instance.VideoCallBackBloodMain);
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal(vials + 1, GameDataSave.MinBloodCurNum);
		Assert.Equal(gold + 1000, GameDataSave.Gold);
		Engine.Step();
		Assert.Equal((gem + 20).ToString(), UI_Manage.GetInstance().uiPlayingUICreator.labelGem.text);
		Assert.Equal((gold + 1000).ToString(), UI_Manage.GetInstance().uiPlayingUICreator.labelGold.text);
		Assert.Equal("x" + (vials + 1), UI_PlayingUI_BloodAdd.instance.labelBloodNum.text);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void APaymentOfPayIdOneSetsNoAdsOfPayIdZeroNot()
	{
		Boot.IntoGame();
		Evledex4Unity.Instance.Pay(1);
		Assert.Equal(0, PlayerPrefs.GetInt("NoAds", 0));
		AdPayCallback.Instance.handleResult("1,0,coins");
		Assert.Equal(0, PlayerPrefs.GetInt("NoAds", 0));
		AdPayCallback.Instance.handleResult("1,1,noads");
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds", 0));
	}

	[Fact]
	public void AFailedReportGrantsNothing()
	{
		PlayedGame.Start();
		int gem = GameDataSave.Gem;
		string paid = null;
		Evledex4Unity.Instance.ShowVideoIcon3();
		AdVedioCallBack.Instance.handleResult("0");
		AdVedioCallBack.Instance.handleResult("");
		AdPayCallback.Instance.SetCallback(s => paid = s);
		AdPayCallback.Instance.handleResult("0,1,noads");
		Assert.Equal(gem, GameDataSave.Gem);
		Assert.Null(paid);
		Assert.Equal(0, PlayerPrefs.GetInt("NoAds", 0));
	}
}
