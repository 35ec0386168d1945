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
	public void TheShopsChestVideoOpensTheChestOnlyWhenTheSdkReportsItWatched()
	{
		PlayedGame.Start();
		Boot.Click("HUD_Store");
		Boot.Click("Shop_Tab_Box");
		Boot.Click("Shop_Item_0"); // the wooden chest's page offers a free opening for a video
		UILabel drops = UI_Shop_BoxInfo.instance.labelDrops;
		string asked = Log(() => Host.Command("tap 114 148"));
		Assert.Contains("+++ CheckInVideoIconArea", asked); // the tap goes to the SDK, which answers nothing here
		Engine.Step(30);
		AdVedioCallBack.Instance.handleResult("0"); // a video not watched
		// With no video watched there are no drops, and the gold stays at the starting 300.
		Assert.Equal("", drops.text);
		Assert.Equal(300, GameDataSave.Gold);

		Boot.Click("Shop_Item_0"); // offered again
		// A fixed seed makes the free chest drop the same Gold x300 on every run.
		UnityEngine.Random.seed = 1;
		AdVedioCallBack.Instance.handleResult("1"); // watched: the chest opens for free, once
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal("Gold x300", drops.text);
		Assert.Equal(300 + 300, GameDataSave.Gold);
		Boot.Click("Shop_Back");
		Assert.Equal("600", UI_Manage.GetInstance().uiPlayingUICreator.labelGold.text);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void AdsAreAskedForUntilAPaymentForNoAds()
	{
		Boot.IntoGame();
		Action ads = () => { Evledex4Unity.Instance.ShowBanner("top"); Evledex4Unity.Instance.ShowFullScreenAd("11"); };
		string asked = Log(ads);
		Assert.Contains("+++ ShowBanner: top", asked);
		Assert.Contains("+++ ShowFullScreenAd: 11", asked);
		Evledex4Unity.Instance.Pay(1); // asked for, never paid here
		AdPayCallback.Instance.handleResult("0,1,noads"); // a failed payment
		AdPayCallback.Instance.handleResult("1,0,coins"); // pay id 0 buys no freedom from ads
		// Only a success for pay id 1 turns NoAds on.
		Assert.Equal(0, PlayerPrefs.GetInt("NoAds", 0));
		AdPayCallback.Instance.handleResult("1,1,noads");
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds", 0));
		// With NoAds set, the same calls log no request to the SDK.
		string skipped = Log(ads);
		Assert.DoesNotContain("ShowBanner", skipped);
		Assert.DoesNotContain("ShowFullScreenAd", skipped);
	}
}
