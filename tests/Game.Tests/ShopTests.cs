/*
 * Integration tests that drive the shop, upgrade, supplies, box and character screens through
 * simulated clicks and engine steps, then check the saved values, realtime loader data and UI
 * labels. PlayedGame.Start runs first in each test: it boots, marks the tutorial finished, lets
 * the test edit the save, writes it and re-enters the game from it. The tests then read and write
 * the static GameDataSave and loader data directly, alongside the clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A game whose save has the tutorial played (and what the test writes into the save before the restart).</summary>
public static class PlayedGame
{
	/// <summary>
	/// The callback runs after FinishedTutorial and before SaveDatas, so whatever it writes is part
	/// of the save that IntoGame(true) starts from; Step(5) lets the game settle before the
	/// SevenDaily_Close click.
	/// </summary>
	public static void Start(Action save = null)
	{
		Boot.Start();
		GameCtrl.FinishedTutorial();
		if (save != null) save();
		GameDataSave.SaveDatas();
		Boot.IntoGame(true);
		Engine.Step(5);
		UIEventListener.ClickByName("SevenDaily_Close");
	}

	/// <summary>
	/// Writes straight into GameDataSave; called inside the Start callback so the amount is saved
	/// before the restart.
	/// </summary>
	public static void Gold(int gold)
	{
		GameDataSave.Gold = gold;
	}

	/// <summary>
	/// Throws if no active object of that name exists, because GameObject.Find then returns null,
	/// so an assertion on a hidden label fails with an exception rather than a mismatch.
	/// </summary>
	public static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}
}

public class ShopTests
{
	[Fact]
	public void BuyGunAndHorseWithGoldEquipAndThePlayerCarriesThem()
	{
		PlayedGame.Start(() => PlayedGame.Gold(10000));
		GameCtrl game = GameCtrl.GetInstance();
		Boot.Click("HUD_Store");
		Boot.Click("Shop_Item_1");
		Boot.Click("Shop_Buy");
		// 10000 - 7000 = 3000 is the price paid for Shop_Item_1 on the gun tab.
		Assert.Equal(7000, GameDataSave.Gold);
		Assert.Equal("Owned", PlayedGame.Label("Shop_ItemState"));
		Boot.Click("Shop_Equip");
		Engine.Step(3);
		Assert.Equal(11, MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID);
		Assert.Equal(GunType.DoubleGun, game.myPlayer.GetCurrentGunType());
		Assert.Equal(0.25f, game.m_pCtrlPlayer.GetShootWaitTime()); // the Twin Colts' shoot_interval (Gun.json)
		Assert.NotNull(game.myPlayer.gunL);
		Assert.NotNull(game.myPlayer.gunR);
		// The label reads as the 12 rounds in the magazine over the rest of PistolBullet as
		// reserve.
		Assert.Equal("12/" + (GameDataSave.PistolBullet - 12), UI_Manage.GetInstance().uiPlayingUICreator.labelBullets.text);

		Boot.Click("Shop_Tab_Horse");
		Boot.Click("Shop_Item_1");
		Boot.Click("Shop_Buy");
		Boot.Click("Shop_Equip");
		// 7000 - 4500 = 2500, the same horse price that PricesOwnershipAndPayment expects for
		// horses[1].
		Assert.Equal(4500, GameDataSave.Gold);
		Assert.Equal(1, MyPlayerLoader.GetMyPlayerRealtimeData().horse_ID);
		Assert.Equal(11f, game.myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed);
		Assert.Equal(3f, game.myHorse.m_dPlayerData.steering.m_dSteerData.m_dNormalAcc); // the Mustang's sprintAcc (Horse.json)
		Assert.Contains(game.myHorse.GetComponentsInChildren<SkinnedMeshRenderer>(), r => r.sharedMaterial != null && r.sharedMaterial.name == "horse_1");

		// on the horse with one bullet in the Twin Colts: one shot, the second barrel stays still
		Boot.Click("Shop_Back");
		Boot.Click("HUD_Horse");
		Assert.True(Boot.Until(() => game.GetIsOnHorse(), 300));
		// One bullet left, so the first shot must take the count to 0 and a second barrel shot has
		// nothing to fire.
		GunLoader.GetGunRealtimeData(11).bulletsNum = 1;
		Boot.Click("HUD_Shoot");
		Engine.Step(30);
		Boot.Click("HUD_Shoot");
		// Polls for up to 60 steps; the message names the failure if the count never reaches 0.
		Assert.True(Boot.Until(() => GunLoader.GetGunRealtimeData(11).bulletsNum == 0, 60), "no shot");
		Assert.NotEqual(MyCtrlPlayerStates.ShootWithHorseStates.GunOnReadToShoot_BeforeShoot2, game.m_pCtrlPlayer.m_dMyCtrlPlayerData.currentShootWithHorseStates);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void UpgradeTheGunWithGoldAndGunPartsToItsTopLevelAndThePlayerShootsWithIt()
	{
		PlayedGame.Start(() => PlayedGame.Gold(1000));
		Boot.Click("HUD_Store");
		Assert.Equal("[tap Shop_Upgrade]", PlayedGame.Label("Tutorial_Caption"));
		Boot.Click("Shop_Upgrade");
		Boot.Click("Shop_Upgrade");
		Assert.Equal("Peacemaker +2 OK", PlayedGame.Label("Shop_Hint"));
		// Two upgrades cost 300 then 600 gold, leaving 100, and 2 then 3 parts, leaving 5.
		Assert.Equal(1000 - 300 - 600, GameDataSave.Gold);
		Assert.Equal(10 - 2 - 3, GameDataSave.GunPart1);
		// ClickByName returns false once the button can no longer be clicked at the top level.
		Assert.False(UIEventListener.ClickByName("Shop_Upgrade"));
		Assert.Equal("", PlayedGame.Label("Tutorial_Caption"));
		Assert.Equal(1, AchievementLoader.GetAchievementRealtimeData().GetCurNum(AchievementType.upgrade_gun_max_level_num));
		Boot.Click("Shop_Back");
		GameDataSave.SaveDatas();
		// The restart reloads from the save, so the level and damage checked below must have been
		// persisted.
		Boot.IntoGame(true);
		Assert.Equal(2, GunLoader.GetGunRealtimeData(0).level);
		Assert.Equal(30f, GameCtrl.GetInstance().m_pCtrlPlayer.GetGunDamage());
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void BuyBloodVialsAndAmmoAndOpenABox()
	{
		PlayedGame.Start(() => PlayedGame.Gold(2000));
		Boot.Click("HUD_Store");
		Boot.Click("Shop_Tab_Supplies");
		Boot.Click("Shop_Item_0");
		Boot.Click("Shop_Buy");
		Assert.Equal(4, GameDataSave.MinBloodCurNum);
		int ammo = GameDataSave.PistolBullet;
		Boot.Click("Shop_Item_2");
		Boot.Click("Shop_Buy");
		Assert.Equal(ammo + BulletLoader.GetBulletOriData(BulletType.Pistol).buy_num, GameDataSave.PistolBullet);
		// 2000 - 50 for the vials - 100 for the ammo leaves 1850.
		Assert.Equal(2000 - 50 - 100, GameDataSave.Gold);

		Boot.Click("Shop_Tab_Box");
		Boot.Click("Shop_Item_0");
		Boot.Click("Shop_Buy");
		Assert.Equal(1, BoxLoader.GetBoxRealtimeData().openNum[(int)BoxType.Wooden]);
		Assert.Equal(1, DailyMissionLoader.GetDailyMissionRealtimeData().OpenWoodenNum);
		// The box drop is one of three outcomes, so the label is matched against the set.
		Assert.Contains(UI_Shop_BoxInfo.instance.labelDrops.text, new[] { "Gold x300", "Small Tonic x2", "Gun Part: Hammer x1" });
		Boot.Click("Shop_Back");
		Assert.Equal("x" + GameDataSave.MinBloodCurNum, UI_PlayingUI_BloodAdd.instance.labelBloodNum.text);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void APurchaseOrUpgradeTheGoldOrPartsDoNotCoverChangesNothing()
	{
		// No callback, so the save keeps its default gold, 300 as checked below.
		PlayedGame.Start();
		Boot.Click("HUD_Store");
		Boot.Click("Shop_Item_1");
		Boot.Click("Shop_Buy");
		Assert.Equal(300, GameDataSave.Gold);
		Assert.Equal("Buy", PlayedGame.Label("Shop_ItemState"));
		Assert.False(GunLoader.GetGunRealtimeData(11).isOwned);
		Assert.Equal("Not enough Gold", PlayedGame.Label("Shop_Hint"));

		// One part fails the parts check first; the next step restores parts and sets gold one
		// below the 300 upgrade cost to fail the gold check.
		GameDataSave.GunPart1 = 1;
		Boot.Click("Shop_Item_0");
		Boot.Click("Shop_Upgrade");
		Assert.Equal("Not enough Gun Part: Hammer", PlayedGame.Label("Shop_Hint"));
		GameDataSave.GunPart1 = 10;
		GameDataSave.Gold = 299;
		Boot.Click("Shop_Upgrade");
		Assert.Equal("Not enough Gold", PlayedGame.Label("Shop_Hint"));
		// Neither failed upgrade changed the level, gold or parts.
		Assert.Equal(0, GunLoader.GetGunRealtimeData(0).level);
		Assert.Equal(299, GameDataSave.Gold);
		Assert.Equal(10, GameDataSave.GunPart1);
	}

	[Fact]
	public void TheCharacterScreenShowsTheCharactersOfTheFinishedMissions()
	{
		PlayedGame.Start(() =>
		{
			// Marks the first three main missions finished before the save, so their characters
			// show after the restart.
			for (int id = 0; id < 3; id++) MissionMainLoader.GetMissionMainRealData(id).hasFinished = true;
			GameDataSave.MissionMainID = 3;
		});
		Boot.Click("HUD_Character");
		Engine.Step(2);
		List<string> names = UI_Character.instance.animalItems.Select(i => i.labelName.text).ToList();
		foreach (AnimalType type in new[] { AnimalType.Groom, AnimalType.Sheriff, AnimalType.Pro02, AnimalType.Cowboy7, AnimalType.Shopowner })
		{
			Assert.Contains(MyString.GetUICharacterName(type), names);
		}
		Assert.DoesNotContain(MyString.GetUICharacterName(AnimalType.Blacksmith), names);
		// Drags the scroll view 200 pixels left at y 550; Step(31) lets it settle so the second
		// item becomes the one shown.
		Host.Command("drag UI_Character_uiScrollView 640 550 440 550");
		Engine.Step(31);
		Assert.Equal(UI_Character.instance.animalItems[1].labelName.text, UI_Character.instance.labelName.text);
		Boot.Click("UI_Character_buttonBack");
		Engine.Step(30);
		Assert.False(UI_Character.instance.gameObject.activeSelf);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void PricesOwnershipAndPayment()
	{
		PlayedGame.Start();
		List<ShopItem> horses = ShopItems.GetItems(ShopWindow.Horse);
		// Index 3 has price 0 because it is not for sale, and index 4 costs 60 gems.
		Assert.Equal(new[] { 0, 2500, 6000, 0, 60 }, horses.Select(h => h.price));
		Assert.Equal(ShopButtonState.Equiped, ShopItems.GetState(horses[0]));
		Assert.Equal(ShopButtonState.Buy, ShopItems.GetState(horses[1]));
		Assert.Equal(ShopButtonState.Open, ShopItems.GetState(ShopItems.GetItems(ShopWindow.Box)[0]));

		// a gem price is paid in gems: gold does not cover it
		GameDataSave.Gold = 100000;
		Assert.False(ShopItems.Buy(horses[4]));
		Assert.Equal(100000, GameDataSave.Gold);
		GameDataSave.Gem = 60;
		Assert.True(ShopItems.Buy(horses[4]));
		// 60 gems - 60 = 0, and the gold stays untouched.
		Assert.Equal(0, GameDataSave.Gem);
		Assert.Equal(ShopButtonState.Owned, ShopItems.GetState(horses[4]));
		Assert.False(ShopItems.Buy(horses[4]));
		// an item not for sale (PriceType.Null: the mission gives it) is not bought
		Assert.False(ShopItems.Buy(horses[3]));
		Assert.Equal(ShopButtonState.Null, ShopItems.GetState(horses[3]));

		// only an owned item is equiped; a full supply is not sold
		Assert.False(ShopItems.Equip(horses[2]));
		Assert.True(ShopItems.Equip(horses[4]));
		// Equipping horses[4] moves horses[0] from Equiped back to Owned.
		Assert.Equal(ShopButtonState.Owned, ShopItems.GetState(horses[0]));
		ShopItem vial = ShopItems.GetItems(ShopWindow.Supplies)[0];
		// Filling the vials to their maximum makes BuySupply refuse, so gold stays at 100000.
		GameDataSave.MinBloodCurNum = GameDataSave.MinBloodMaxNum;
		Assert.False(ShopItems.BuySupply(vial));
		Assert.Equal(100000, GameDataSave.Gold);
	}
}
