using UnityEngine;
using Xunit;

/// <summary>The save (GameDataSave through PlayerPrefs), GameSystemSetting and the data tables' loaders.</summary>
public class DataTests
{
	/// <summary>
	/// The rounds in the clip of the player's current gun.
	/// </summary>
	static int Clip()
	{
		return GunLoader.GetGunRealtimeData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID).bulletsNum;
	}

	/// <summary>Play a little: picked-up goods, a hit and a blood vial from the HUD.</summary>
	static void Play(bool hud)
	{
		MissionCtrl.AddPlayerGoods(DropGoodsType.Gold, 200);
		MissionCtrl.AddPlayerGoods(DropGoodsType.Diamond, 5);
		MissionCtrl.AddPlayerGoods(DropGoodsType.WolfSkin, 2);
		GameCtrl.GetInstance().m_pCtrlPlayer.SubPlayerBlood(60, Vector3.zero);
		if (hud)
		{
			Boot.Click("HUD_BloodAdd_Small");
		}
		else
		{
			UI_PlayingUI_BloodAdd.instance.UseBlood(false); // the tutorial hides the HUD's vial button
		}
	}

	[Fact]
	public void SaveRestartLoad_KeepsProgress_ButANewGameWipesIt()
	{
		// a new game: the code's defaults and the fixed data
		Boot.IntoGame();
		int ammo = BulletLoader.GetBulletOriData(0).init_num;
		Assert.Equal(300, GameDataSave.Gold);
		Assert.Equal(ammo, GameDataSave.PistolBullet);
		Assert.Equal(6, Clip());
		// Blood vials held at the start of a new game.
		Assert.Equal(3, GameDataSave.MinBloodCurNum);
		Assert.Equal(100, MyPlayerLoader.GetMyPlayerRealtimeData().current_blood);

		// quitting before the tutorial is played: the next start wipes the save
		Play(false);
		// The vial from Play took one of the three, and gold is 300 plus the 200 picked up.
		Assert.Equal(2, GameDataSave.MinBloodCurNum);
		Assert.Equal(500, GameDataSave.Gold);
		Engine.Quit();
		Boot.IntoGame(true);
		// The goods and the vial are gone because the tutorial was not played.
		Assert.Equal(300, GameDataSave.Gold);
		Assert.Equal(0, GameDataSave.Gem);
		Assert.Equal(0, GameDataSave.AniSkinWolf);
		Assert.Equal(3, GameDataSave.MinBloodCurNum);
		Assert.Equal(100, MyPlayerLoader.GetMyPlayerRealtimeData().current_blood);

		// with the tutorial played, the save is read back (and a shot from the HUD)
		GameCtrl.FinishedTutorial();
		Engine.Quit();
		Boot.IntoGame(true);
		Play(true);
		Boot.Click("HUD_Shoot"); // draws the gun
		Engine.Step(20);
		Boot.Click("HUD_Shoot");
		// One round left the clip: 6 to 5.
		Assert.True(Boot.Until(() => Clip() == 5, 60), "no shot");
		int blood = MyPlayerLoader.GetMyPlayerRealtimeData().current_blood;
		// A hit of 60 leaves 40; above 40 shows the vial healed, and below 100 shows the hit
		// stayed.
		Assert.InRange(blood, 41, 99);
		Engine.Quit();
		Boot.IntoGame(true);
		Assert.True(GameDataSave.HasPlayedTutorial);
		Assert.Equal(500, GameDataSave.Gold);
		Assert.Equal(5, GameDataSave.Gem);
		Assert.Equal(2, GameDataSave.AniSkinWolf);
		// The saved pistol rounds are one fewer for the shot.
		Assert.Equal(ammo - 1, GameDataSave.PistolBullet);
		Assert.Equal(2, GameDataSave.MinBloodCurNum);
		Assert.Equal(5, Clip());
		Assert.Equal(blood, MyPlayerLoader.GetMyPlayerRealtimeData().current_blood);

		// the place where the player quits is the next start's (the quit writes the save); one in the Bar is not the village's
		Host.Command("joystick 1 0");
		Engine.Step(30);
		Host.Command("joystick 0 0");
		Vector3 place = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
		Assert.True(place.x > 1f, "moved " + place);
		// IntoGame(true) quits the running game itself, so the place is written without a Quit
		// here.
		Boot.IntoGame(true);
		Assert.True(Vector3.Distance(place, GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition()) < 0.01f, "start " + GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
		GameSceneCtrl.LoadingScene(GameScenes.Bar, SceneState.ForUI);
		Assert.True(Boot.Until(() => Application.loadedLevelName == "bar" && GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null), "no bar");
		Host.Command("joystick 1 0");
		Engine.Step(30);
		// The player quits here inside the Bar.
		Boot.IntoGame(true);
		// After a quit in the Bar, the start is back in the village at the origin, not at the
		// Bar's place.
		Assert.Equal("NoviceVillage", Application.loadedLevelName);
		Assert.Equal(Vector3.zero, GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
		Assert.Empty(Boot.Errors);
	}

	/// <summary>
	/// Columns: system memory, graphics memory, screen width, expected tier, expected frame rate.
	/// The 2048/20 and 280/1024 rows show that either memory alone being low gives the low tier.
	/// The two 900/150 rows show that width 960 gives High where 1280 gives middle.
	/// </summary>
	[Theory]
	[InlineData(300, 100, 1280, SystemPerformance.low, 30)]
	[InlineData(512, 100, 1280, SystemPerformance.low_middle, 30)]
	[InlineData(768, 128, 1280, SystemPerformance.middle, 30)]
	[InlineData(900, 150, 1280, SystemPerformance.middle, 30)]
	[InlineData(900, 150, 960, SystemPerformance.High, 60)]
	[InlineData(2048, 512, 1280, SystemPerformance.High, 60)]
	[InlineData(2048, 20, 1280, SystemPerformance.low, 30)]
	[InlineData(280, 1024, 1280, SystemPerformance.low, 30)]
	public void PerformanceTier_FollowsMemoryAndScreenWidth(int systemMemory, int graphicsMemory, int width, SystemPerformance tier, int fps)
	{
		// The host's SystemInfo and Screen values are saved here and put back, so later tests see
		// the real ones.
		int sys = SystemInfo.systemMemorySize, gfx = SystemInfo.graphicsMemorySize, w = Screen.width;
		SystemInfo.systemMemorySize = systemMemory;
		SystemInfo.graphicsMemorySize = graphicsMemory;
		Screen.width = width;
		try
		{
			GameSystemSetting.GamePerformanceSetting();
			Assert.Equal(tier, GameSystemSetting.systemPerformance);
			Assert.Equal(fps, Application.targetFrameRate);
		}
		finally
		{
			SystemInfo.systemMemorySize = sys;
			SystemInfo.graphicsMemorySize = gfx;
			Screen.width = w;
			// Run again on the real values, so the tier and frame rate set by this case do not
			// carry into other tests.
			GameSystemSetting.GamePerformanceSetting();
		}
	}
}
