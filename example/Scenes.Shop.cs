// Scene-table parts of the shop, the character screen, the map and the mini map.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The character screen's prefab carries UI_Character, and its item prefab a UI_Character_AnimalItem; its list is
	/// a scroll view holding the grid, which carries the UICenterOnChild (as NGUI's prefab).</summary>
	static void CharacterPrefab(string path, GameObject go)
	{
		// Every other prefab path is left untouched.
		if (path != "UIPrefab/UI_Character")
		{
			return;
		}
		GameObject item = new GameObject("UI_Character_AnimalItem");
		UIBuild.Fill(item.AddComponent<UI_Character_AnimalItem>(), 1);
		UI_Character ui = go.AddComponent<UI_Character>();
		ui.ItemPrefab = item;
		ui.uiScrollView = UIBuild.Child<UIScrollView>(go.transform, "UI_Character_uiScrollView");
		ui.uiGrid = UIBuild.Child<UIGrid>(ui.uiScrollView.transform, "UI_Character_uiGrid");
		// UICenterOnChild goes on the grid itself, not on the scroll view.
		ui.uicenterOnchild = ui.uiGrid.gameObject.AddComponent<UICenterOnChild>();
	}

	/// <summary>
	/// The terrain is a 400 m square round the origin. The map is 800 m across, so one map metre
	/// stands for half a terrain metre.
	/// </summary>
	const float TerrainHalf = 200f;
	const float MapHalf = 400f;

	/// <summary>The terrain's corners (GameCtrl) and the map's (MiniMapCtrl: the map lies below the scene at twice its size),
	/// and the mini map's camera, whose centre is the mini map circle's centre.</summary>
	static void MapCorners()
	{
		GameObject mapGo = s_built.Find(go => go.name == "MiniMapCtrl");
		GameObject gameGo = s_built.Find(go => go.name == "GameCtrl");
		MiniMapCtrl map = mapGo.GetComponent<MiniMapCtrl>();
		GameCtrl game = gameGo.GetComponent<GameCtrl>();
		game.TerrainLeftTop = Child(gameGo, "TerrainLeftTop", new Vector3(-TerrainHalf, 0f, TerrainHalf)).transform;
		game.TerrainRightTop = Child(gameGo, "TerrainRightTop", new Vector3(TerrainHalf, 0f, TerrainHalf)).transform;
		game.TerrainLeftDown = Child(gameGo, "TerrainLeftDown", new Vector3(-TerrainHalf, 0f, -TerrainHalf)).transform;
		game.TerrainRightDown = Child(gameGo, "TerrainRightDown", new Vector3(TerrainHalf, 0f, -TerrainHalf)).transform;
		// The map corners are children of this object, so they lie at y = -500.
		mapGo.transform.position = new Vector3(0f, -500f, 0f);
		// The tunnel's corners are the same transforms as the open map's, so both use one mapping.
		map.leftTopMapTrans = map.leftTopMapTrans_Tunnel = Child(mapGo, "MapLeftTop", new Vector3(-MapHalf, 0f, MapHalf)).transform;
		map.RightTopMapTrans = map.RightTopMapTrans_Tunnel = Child(mapGo, "MapRightTop", new Vector3(MapHalf, 0f, MapHalf)).transform;
		map.LeftDownMapTrans = map.LeftDownMapTrans_Tunnel = Child(mapGo, "MapLeftDown", new Vector3(-MapHalf, 0f, -MapHalf)).transform;
		map.RightDownMapTrans = map.RightDownMapTrans_Tunnel = Child(mapGo, "MapRightDown", new Vector3(MapHalf, 0f, -MapHalf)).transform;
		MiniMapMiniCtrl mini = Child(mapGo, "MiniMapMiniCtrl", Vector3.zero).AddComponent<MiniMapMiniCtrl>();
		map.miniCtrl = mini;
		// 100 m above the map object (y = -400 in the world). Orthographic size 60 shows 120 m
		// from top to bottom.
		GameObject cam = Child(mini.gameObject, "MiniCamera", new Vector3(0f, 100f, 0f));
		mini.miniCamera = cam.AddComponent<Camera>();
		mini.miniCamera.orthographic = true;
		mini.miniCamera.orthographicSize = 60f;
		mini.miniCameraTrans = cam.transform;
		mini.miniCameraObj = cam;
		mini.renderToTexture = cam.AddComponent<RenderToTexture>();
		map.CircleCenter = Child(cam, "CircleCenter", Vector3.zero).transform;
		// 60 m along the camera's x matches the orthographic size, so CircleCenter to CircleEdge
		// is the circle's radius.
		map.CircleEdge = Child(cam, "CircleEdge", new Vector3(60f, 0f, 0f)).transform;
		mini.miniMapCtrl = map;
		UIBuild.Fill(mini, 2);
	}
}
