/*
 * Plays the game end to end to check achievements, daily missions and the seven-day bonus. Each
 * fact starts a game (PlayedGame.Start with a setup callback, or Boot.Start then Boot.IntoGame),
 * clicks UI objects by name through Boot.Click, advances frames with Engine.Step or waits on a
 * condition with Boot.Until, and then reads GameDataSave and the loaders' data.
 * UIEventListener.ClickByName returning false is how a test shows that a button no longer takes
 * clicks. Three of the four facts end by checking that Boot.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	/// <summary>Walks (joystick, relative to the camera) up to the nearest outlaw and shoots until one of them is down.</summary>
	static void ShootAnOutlawDown()
	{
		MyJoystick joystick = UI_Manage.GetInstance().uiCommon.uiJoystick.myJoystick;
		// Each round re-sorts the enemy_npc players by squared distance, so outlaws[0] is always
		// the nearest one at that moment.
		for (int shot = 0; shot < 80; shot++)
		{
			Vector3 me = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
			PlayerBase[] outlaws = EnemyFactory.Instance.GetActivePlayer().Where(p => p is enemy_npc).OrderBy(p => (p.m_dPlayer.GetPosition() - me).sqrMagnitude).ToArray();
			// The check runs before the next shot, so the method returns as soon as any outlaw's
			// current blood is at or below zero.
			if (outlaws.Any(p => p.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood <= 0))
			{
				return;
			}
			for (int i = 0; i < 300; i++)
			{
				Vector3 d = outlaws[0].m_dPlayer.GetPosition() - GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
				// Height is dropped from both vectors, so the distance and angle are measured on
				// the ground plane only.
				d.y = 0f;
				Vector3 f = GameCtrl.GetInstance().cameraCtrl.transform.forward;
				f.y = 0f;
				f = f.normalized;
				// Walking stops once the outlaw is within 5 units and within 20 degrees of the
				// camera's forward direction.
				if (d.magnitude < 5f && Vector3.Angle(d, f) < 20f) break;
				d = d.normalized;
				// (f.z, 0, -f.x) is the camera's right on the ground, so x is the sideways part of
				// the input and y the forward part. For example, an outlaw straight ahead gives
				// (0, 1), and one directly to the right gives (1, 0).
				joystick.SetInput(new Vector2(Vector3.Dot(d, new Vector3(f.z, 0f, -f.x)), Vector3.Dot(d, f)));
				Engine.Step();
			}
			// The stick is released before shooting so the player is not moving when the shot is
			// fired.
			joystick.SetInput(Vector2.zero);
			Boot.Click("HUD_Shoot");
			Engine.Step(15);
		}
	}

	[Fact]
	public void KillEnemiesUntilAnAchievementCanBeClaimedAndClaimIt()
	{
		PlayedGame.Start(() =>
		{
			// Starting at 49 means a single kill reaches the 50 that the wait further down looks
			// for.
			AchievementLoader.GetAchievementRealtimeData().kill_man = 49;
			GameDataSave.ReceivedCurMissionMain = true;
			GameDataSave.MissionTypeCurrentIndex = 1;
			GameDataSave.PistolBullet = 120;
		});
		int type = (int)AchievementType.kill_man;
		Assert.True(Boot.Until(() => EnemyFactory.Instance.GetActivePlayer().Any(p => p is enemy_npc)), "the mission's enemies");
		ShootAnOutlawDown();
		Assert.True(Boot.Until(() => AchievementLoader.GetAchievementRealtimeData().kill_man == 50, 300), "an outlaw down");

		// Clicking the same claim button twice gives 200 gold and then 5 gems, and after that the
		// achievement is Complete and its button no longer takes clicks.
		int gold = GameDataSave.Gold, gem = GameDataSave.Gem;
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Hide);
		Boot.Click("HUD_Achievement");
		Boot.Click("Achievement_kill_man_buttonClaim");
		Assert.Equal(gold + 200, GameDataSave.Gold);
		Boot.Click("Achievement_kill_man_buttonClaim");
		Assert.Equal(gem + 5, GameDataSave.Gem);
		Assert.Equal(AchievementState.Complete, AchievementLoader.GetAchievementState(type));
		Assert.NotNull(GameObject.Find("Achievement_kill_man_objectComplete"));
		Assert.False(UIEventListener.ClickByName("Achievement_kill_man_buttonClaim"));

		// opened from the pause, the list goes back to the pause (time stopped, no HUD); from the HUD, back to play
		Boot.Click("Achievement_Back");
		Boot.Click("HUD_Pause");
		Boot.Click("Pause_Achievement");
		Boot.Click("Achievement_Back");
		// A time scale of 0 means play is stopped, and HUD_Shoot stays unclickable until
		// Pause_Resume sets the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(UIEventListener.ClickByName("HUD_Shoot"));
		Boot.Click("Pause_Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(UIEventListener.ClickByName("HUD_Shoot"));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void FinishADailyMissionAndClaimItOnce()
	{
		PlayedGame.Start(() =>
		{
			PlayedGame.Gold(3000);
			DailyMissionRealtimeData today = DailyMissionLoader.GetDailyMissionRealtimeData();
			// Mission 14 is placed in the middle slot, which is why its claim is checked at
			// hasReward[1].
			today.curMissionID = new List<int> { 0, 14, 4 };
			today.hasReward = new List<bool> { false, false, false };
		});
		Boot.Click("HUD_Replay");
		Boot.Click("Replay_TabDaily");
		// 0/2000 shows that mission 14 tracks 2000 gold spent.
		Assert.Equal("0/2000", PlayedGame.Label("Replay_Daily_14_labelProgress"));
		Assert.False(UIEventListener.ClickByName("Replay_Daily_14_buttonClaim"));
		Boot.Click("Replay_Back");

		Boot.Click("HUD_Store");
		Boot.Click("Shop_Tab_Horse");
		Boot.Click("Shop_Item_1");
		Boot.Click("Shop_Buy");
		Boot.Click("Shop_Back");
		// 3000 minus 500 left means the horse cost 2500, which is past the mission's 2000.
		Assert.Equal(500, GameDataSave.Gold);

		Boot.Click("HUD_Replay");
		Boot.Click("Replay_TabDaily");
		Boot.Click("Replay_Daily_14_buttonClaim");
		Assert.Equal(500 + DailyMissionLoader.GetDailyMissionOriData(14).reward_gold, GameDataSave.Gold);
		Assert.True(DailyMissionLoader.GetDailyMissionRealtimeData().hasReward[1]);
		Assert.False(UIEventListener.ClickByName("Replay_Daily_14_buttonClaim"));
		// 1500 here, together with the assert on the claim above, means mission 14's reward_gold
		// is 1000.
		Assert.Equal(1500, GameDataSave.Gold);
		Assert.Empty(Boot.Errors);
	}

	/// <summary>The day is the system date (DailyMissionLoader.GetToday); the save keeps the day of the last claim:
	/// a claim saved yesterday is what the next day looks like.</summary>
	static int Yesterday()
	{
		DateTime d = DateTime.Now.AddDays(-1);
		// Day 62 of year Y gives Y*1000 + 62. Because AddDays steps back across a year's end, the
		// first day of a year yields the last day of the year before.
		return d.Year * 1000 + d.DayOfYear;
	}

	[Fact]
	public void ClaimTheSevenDayBonusOnceADayAndAgainTheNextDay()
	{
		Boot.Start();
		GameCtrl.FinishedTutorial();
		GameDataSave.SaveDatas();
		Boot.IntoGame(true);
		Assert.True(Boot.Until(() => UI_Manage.GetInstance().uiSevenDailyCreator.gameObject.active, 30), "the bonus shows on the day's first start");
		int gold = GameDataSave.Gold;
		Boot.Click("SevenDaily_Claim");
		// The first claim pays the reward_num of the first bonus kind and sets the count of
		// rewarded days to 1.
		Assert.Equal(gold + DailyBonusLoader.GetDailyBonusOriData(DailyBonusLoader.GetDailyBonusKindIDs()[0]).reward_num, GameDataSave.Gold);
		Assert.Equal(1, GameDataSave.DailuBonusHasRewardDays);
		Assert.False(UIEventListener.ClickByName("SevenDaily_Claim"));
		Boot.Click("SevenDaily_Close");

		Boot.IntoGame(true);
		// Entering again on the same day leaves the bonus panel hidden after 10 frames.
		Engine.Step(10);
		Assert.False(UI_Manage.GetInstance().uiSevenDailyCreator.gameObject.active);

		// Saving yesterday as the last claim day makes the next start look like the following day,
		// so Day2 is marked as today.
		GameDataSave.SaveDailuBonusRewardDay(Yesterday());
		Boot.IntoGame(true);
		Assert.True(Boot.Until(() => UI_Manage.GetInstance().uiSevenDailyCreator.gameObject.active, 30), "the next day");
		Assert.Contains("(today)", PlayedGame.Label("SevenDaily_Day2"));
		Boot.Click("SevenDaily_Claim");
		Assert.Equal(2, GameDataSave.DailuBonusHasRewardDays);
		Assert.Contains("(claimed)", PlayedGame.Label("SevenDaily_Day2"));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void AchievementStatesRewardsAndTheDailyRoll()
	{
		PlayedGame.Start();
		int type = (int)AchievementType.kill_zombie;
		AchievementRealtimeData counts = AchievementLoader.GetAchievementRealtimeData();
		counts.kill_zombie = 9;
		// At 9 the achievement is not finished, so SetReward adds no ID.
		Assert.Equal(AchievementState.NotFinish, AchievementLoader.GetAchievementState(type));
		Assert.Equal(9, AchievementLoader.curNum);
		AchievementLoader.SetReward(type);
		Assert.Empty(counts.rewardedIDs);

		// A zombie kill raises kill_zombie to 10, which can be claimed, while a wolf kill counts
		// as an animal instead.
		counts.CalculateKillEnemy(ModelBonesType.Zombies);
		counts.CalculateKillEnemy(ModelBonesType.Wolf);
		Assert.Equal(1, counts.kill_animal);
		Assert.Equal(AchievementState.CanReward, AchievementLoader.GetAchievementState(type));
		AchievementLoader.SetReward(type);
		Assert.Equal(AchievementState.NotFinish, AchievementLoader.GetAchievementState(type));
		Assert.Equal(50, AchievementLoader.desNum);
		counts.kill_zombie = 60;
		Assert.Equal(AchievementState.CanReward, AchievementLoader.GetAchievementState(type));
		// With 60 kills against a goal of 50, curNum reports 50 rather than 60.
		Assert.Equal(50, AchievementLoader.curNum);
		AchievementLoader.SetReward(type);
		AchievementLoader.SetReward(type);
		Assert.Equal(AchievementState.Complete, AchievementLoader.GetAchievementState(type));
		// The two calls above add only one ID between them, so the list holds the claim at 10 and
		// one more.
		Assert.Equal(2, counts.rewardedIDs.Count);

		// spending counts for both; the daily roll keeps today's missions and rolls 3 new ones on a new day
		GameDataSave.AddGold(-100);
		Assert.Equal(100, counts.spend_gold);
		DailyMissionRealtimeData today = DailyMissionLoader.GetDailyMissionRealtimeData();
		Assert.Equal(100, today.hasSpendGold);
		Assert.Same(today, DailyMissionLoader.GetDailyMissionRealtimeData());
		Assert.Equal(3, today.curMissionID.Distinct().Count());
		// Moving the saved day back makes the next call roll a new day: a fresh object with
		// nothing spent, three distinct missions and no rewards claimed.
		today.day = Yesterday();
		DailyMissionRealtimeData next = DailyMissionLoader.GetDailyMissionRealtimeData();
		Assert.NotSame(today, next);
		Assert.Equal(0, next.hasSpendGold);
		Assert.Equal(3, next.curMissionID.Distinct().Count());
		Assert.Equal(new[] { false, false, false }, next.hasReward);

		next.curMissionID[0] = 14;
		next.hasSpendGold = 2500;
		Assert.True(DailyMissionLoader.IsDailyMissionFinished(14));
		// The label is capped at the goal, so 2500 spent still reads 2000/2000. labelProgress and
		// progress are read after each call, so they follow the last mission that was checked.
		Assert.Equal("2000/2000", DailyMissionLoader.labelProgress);
		Assert.False(DailyMissionLoader.IsDailyMissionFinished(15));
		Assert.Equal(0f, DailyMissionLoader.progress);
	}
}
