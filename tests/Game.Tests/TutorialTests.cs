using System;
using UnityEngine;
using Xunit;

/// <summary>The tutorial of a new game, played as the screen asks, through to normal play.</summary>
public class TutorialTests
{
	static GameCtrlEntity Entity() { return GameCtrl.GetInstance().gameCtrlEntity; }
	static bool InState(string name) { return Entity().GetFSM().GetCurrentState().GetType().Name == name; }
	static TutorialStep Step() { return UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep(); }
	static string Caption() { return UI_Manage.GetInstance().uiCommon.GetComponentInChildren<UI_Common_TutorialCaption>().labelCaption.text; }

	/// <summary>Clicks the button until the condition holds (a tap the game is not ready for yet is lost, as on a phone).</summary>
	static void ClickUntil(string button, Func<bool> done, int times)
	{
		// Stops as soon as the condition holds. Each tap gets up to 45 steps before the next one.
		for (int i = 0; i < times && !done(); i++)
		{
			Boot.Click(button);
			Boot.Until(done, 45);
		}
		// The message names the tutorial step reached when it fails.
		Assert.True(done(), button + " at " + Step());
	}

	[Fact]
	public void NewGame_TutorialPlaysThrough_ToNormalPlay_AndTheNextStartSkipsIt()
	{
		Boot.IntoGame();
		Assert.True(Boot.Until(() => Step() == TutorialStep.SwipeMoveToDes), "tutorial");
		Assert.Contains("Move to the marked place", Caption());
		// At this step other HUD buttons cannot be clicked.
		Assert.False(UIEventListener.ClickByName("HUD_Store"), "only this step's buttons show");

		// walk to the mark: the bandit appears
		Host.Command("joystick 0 1");
		Assert.True(Boot.Until(() => Step() == TutorialStep.ShootTheEnemy, 200), "mark");
		Host.Command("joystick 0 0");
		Assert.Contains("[tap HUD_Shoot]", Caption());
		Player bandit = MissionCtrl.GetInstance().TutorialEnemyPlayer;

		// shoot until the pistol is empty: the bandit lives, the store is next
		ClickUntil("HUD_Shoot", () => Step() == TutorialStep.ClickStore, 20);
		// The tutorial ends this step only when the pistol is empty, with the bandit still alive.
		Assert.Equal(0, GameDataSave.PistolBullet);
		Assert.True(bandit.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood > 0);

		// the store: weapons, the knife, equip, back
		Boot.Click("HUD_Store");
		Boot.Click("Shop_Tab_Weapon");
		Assert.Contains("tap Shop_Item_", Caption());
		// The caption names the button to tap: "[tap Shop_Item_3]" gives "Shop_Item_3".
		Boot.Click(Caption().Split(new[] { "tap " }, StringSplitOptions.None)[1].TrimEnd(']'));
		Boot.Click("Shop_Equip");
		// The knife is equipped, so the gun is no longer in use.
		Assert.False(MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun);
		Boot.Click("Shop_Back");
		Assert.True(GameDataSave.TutorialStoreFinshed);
		Assert.Equal(TutorialStep.UseKnifeAttack, Step());

		// walk up and kill him with the knife; walk onto the drop
		Host.Command("joystick 0 1");
		Assert.True(Boot.Until(() => (bandit.GetPosition() - GameCtrl.GetInstance().myPlayer.GetPosition()).magnitude < 2f, 60), "up to him");
		Host.Command("joystick 0 0");
		ClickUntil("HUD_Shoot", () => Step() == TutorialStep.GoPickDrops, 10);
		Host.Command("joystick 0 1");
		Assert.True(Boot.Until(() => Step() == TutorialStep.PickdedBlood, 60), "pick");
		Host.Command("joystick 0 0");
		int vials = GameDataSave.MinBloodCurNum;

		// the map: back waits for the vial
		Boot.Click("HUD_Map");
		// Back is refused until the vial has been used.
		Assert.False(UIEventListener.ClickByName("Map_Back"));
		Boot.Click("Pack_BloodVial_buttonUse");
		Assert.Equal(vials - 1, GameDataSave.MinBloodCurNum);
		Boot.Click("Map_Back");
		Assert.True(GameDataSave.TutorialMapFinshed);

		// call the horse, sprint and ride to the town; the captions; normal play
		Boot.Click("HUD_Horse");
		Assert.True(GameDataSave.TutorialHasRideHorse);
		Host.Command("joystick 0 1");
		Assert.True(Boot.Until(() => GameCtrl.GetInstance().GetIsOnHorse(), 150), "on horse");
		Boot.Click("HUD_Sprint");
		Assert.True(Boot.Until(() => Caption() == "This is the West.", 600), "town");
		Host.Command("joystick 0 0");
		Assert.True(Boot.Until(() => InState("MissionState"), 400), "normal play");
		Assert.True(GameDataSave.HasPlayedTutorial);
		Assert.True(MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun);
		// Normal play opens the seven-day window.
		Assert.True(UI_Manage.GetInstance().uiSevenDailyCreator.gameObject.active);
		Assert.Equal("", Caption());
		Assert.Empty(Boot.Errors);

		// the next start skips the tutorial
		Engine.Quit();
		Boot.IntoGame(true);
		Assert.True(Boot.Until(() => InState("MissionState"), 60), "skipped");
		Assert.True(GameDataSave.TutorialStoreFinshed && GameDataSave.TutorialMapFinshed && GameDataSave.TutorialHasRideHorse);
		// Unlike during the tutorial, the store button can be clicked.
		Assert.True(UIEventListener.ClickByName("HUD_Store"));
	}
}
