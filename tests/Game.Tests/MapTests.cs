/*
 * These xUnit tests drive the running game through the Boot, Engine and Host helpers and assert on
 * the visible result: where the full-screen map places its icons, map dragging and two-finger
 * zoom, the backpack's use, sell and expand actions, and the mini map camera following the player.
 * Projected computes where an icon should sit, and Icon finds the icon of a given kind directly
 * under the icon container. Every test ends by asserting that no errors were logged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>Where the map puts an icon for a world position: the map camera's view is the square -1..1 (185 wide on screen).</summary>
	static Vector3 Projected(Vector3 world)
	{
		// The map-relative x and z become the icon's x and y, scaled by 185: relative (0.5, _,
		// -0.2) gives (92.5, -37, 0).
		Vector3 p = MiniMapCtrl.Instance.GetFullMapRelativePos(world);
		return new Vector3(p.x, p.z, 0f) * 185f;
	}

	static UI_Map_Icon Icon(MiniMapHintsType type)
	{
		UI_Map_IconCtrl icons = UI_Map.instance.uiMapCtrl.uiIconCtrl;
		// Only direct children of the container count. First throws if no icon of that kind is
		// there.
		return icons.GetComponentsInChildren<UI_Map_Icon>().First(i => i.hintsType == type && i.transform.parent == icons.transform);
	}

	[Fact]
	public void TheMapShowsPlayerMissionAndDropIconsAtTheirPlacesAndDragsAndZooms()
	{
		PlayedGame.Start();
		Vector3 drop = new Vector3(-30f, 0f, 40f);
		// what KillEnemyState does when an enemy leaves a skin to pick up
		UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.DropItem, drop, 7));
		// The drop hint is added before the map opens, so opening must pick it up, and two steps
		// pass before positions are read.
		Boot.Click("HUD_Map");
		Engine.Step(2);
		Vector3 player = GameCtrl.GetInstance().myPlayer.Root.position;
		Vector3 mission = UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GetIconList().First(i => i.hintsType == MiniMapHintsType.MissionMainPos).GetWorldPosition();
		Assert.Equal(Projected(player), Icon(MiniMapHintsType.PlayerPos).transform.localPosition);
		Assert.Equal(Projected(mission), Icon(MiniMapHintsType.MissionMainPos).transform.localPosition);
		Assert.Equal(Projected(drop), Icon(MiniMapHintsType.DropItem).transform.localPosition);
		// Guards against all icons landing on one spot, which the equality checks alone could
		// miss.
		Assert.NotEqual(Icon(MiniMapHintsType.MissionMainPos).transform.localPosition, Icon(MiniMapHintsType.DropItem).transform.localPosition);

		Camera mapCamera = MiniMapCtrl.Instance.fullScreenCtrl.mapCamera;
		Vector3 before = Icon(MiniMapHintsType.MissionMainPos).transform.localPosition;
		// A 200-pixel drag to the left must move the mission icon's x down by more than 3.
		Host.Command("drag Map_MapMove 1000 600 800 600");
		Engine.Step(20);
		Assert.True(Icon(MiniMapHintsType.MissionMainPos).transform.localPosition.x < before.x - 3f, "the icons move with the map");
		float size = mapCamera.orthographicSize;
		// One finger goes 900 to 800 and the other 1000 to 1100, so their gap grows from 100 to
		// 300. Zooming in means a smaller orthographic size, yet the icon still matches the
		// projection under the new camera.
		Host.Command("drag Map_MapMove 900 600 800 600 1000 600 1100 600");
		Assert.True(mapCamera.orthographicSize < size - 3f, "two fingers apart zoom in");
		Assert.Equal(Projected(mission), Icon(MiniMapHintsType.MissionMainPos).transform.localPosition);

		Boot.Click("Map_Back");
		Assert.False(UI_Map.instance.gameObject.active);
		Assert.True(UI_Manage.GetInstance().uiPlayingUICreator.IsShowing());
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void TheBackpackUsesAVialSellsASkinAndExpandsAMaximum()
	{
		PlayedGame.Start(() =>
		{
			// Runs before the game starts: blood at 40 and 2 wolf skins.
			MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = 40;
			GameDataSave.AniSkinWolf = 2;
		});
		Boot.Click("MiniMap_Pack");
		Boot.Click("Pack_BloodVial_buttonUse");
		// One small vial raises blood from 40 to 70 and leaves 2 vials.
		Assert.Equal(70, MyPlayerLoader.GetMyPlayerRealtimeData().current_blood);
		Assert.Equal(2, GameDataSave.MinBloodCurNum);
		Assert.Equal("x2", PlayedGame.Label("Pack_BloodVial_labelCurNum"));

		Boot.Click("Pack_TabAniSkin");
		Boot.Click("Pack_WolfSkin_buttonSell");
		Boot.Click("PackSell_One");
		Assert.Equal(1, GameDataSave.AniSkinWolf);
		// Gold starts at 300 in this save.
		Assert.Equal(300 + GoodsLoader.GetGoodsOriData(DropGoodsType.WolfSkin).sell_price, GameDataSave.Gold);

		Boot.Click("Pack_TabBlood");
		Boot.Click("Pack_BloodVial_buttonExpand");
		Boot.Click("PackExpand_OK");
		Assert.Equal(6, GameDataSave.MinBloodMaxNum);
		// The 100 is the wolf skin's sell price checked at 691, and the expansion's gold price is
		// taken off after it.
		Assert.Equal(300 + 100 - BloodLoader.GetBloodOriData(false).price, GameDataSave.Gold);
		Assert.Equal("MAX:6", PlayedGame.Label("Pack_BloodVial_labelMaxNum"));

		Boot.Click("Pack_TabGunPart");
		Boot.Click("Pack_GunPart1_buttonSell");
		Boot.Click("PackSell_One");
		Assert.Equal(9, GameDataSave.GunPart1);
		// Reads the saved key directly to check the sale was persisted, not just held in memory:
		// 10 parts before, 9 after.
		Assert.Equal(9, PlayerPrefs.GetInt("GunPart1_Name", 0)); // saved with the gold it paid
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void TheMiniMapFollowsThePlayer()
	{
		PlayedGame.Start();
		MiniMapMiniCtrl mini = MiniMapCtrl.Instance.miniCtrl;
		Engine.Step(10);
		// Forward on the joystick for 60 steps, then released and left to settle.
		Host.Command("joystick 0 1");
		Engine.Step(60);
		Host.Command("joystick 0 0");
		Engine.Step(60);
		Vector3 player = GameCtrl.GetInstance().myPlayer.Root.position;
		Assert.True(player.magnitude > 3f, "the player walked");
		Vector3 onMap = MiniMapCtrl.Instance.WorldPos2MapPos(player, 0f);
		Vector3 cam = mini.miniCameraTrans.position;
		// Only the horizontal gap to the player's map position counts, and it must be under 0.5.
		Assert.True(new Vector2(cam.x - onMap.x, cam.z - onMap.z).magnitude < 0.5f, "the mini map camera is over the player");
		Assert.Empty(Boot.Errors);
	}
}
