/*
 * Tracks the current scene and the fighting scene the player left from. Every switch goes through
 * the "Loading" scene while the loading UI is shown. GetNextScene routes between scenes through a
 * tree in which GetOuterScene gives each scene's parent toward NoviceVillage.
 */
using UnityEngine;

/// <summary>
/// 场景切换: 记住要去的场景和场景状态, 显示Loading界面, 然后载入Loading场景(LoadNextScene再载入目标场景).
/// </summary>
public static class GameSceneCtrl
{
	//当前(或正在载入的)场景
	private static GameScenes currentScene = GameScenes.FirstLoading;
	//进入当前场景的方式
	//上一个战斗场景(玩家从哪个场景走过来), 用来决定玩家在新场景的出生点
	public static GameScenes lastFightingScene = GameScenes.Null;

	//Loading场景的名字
	public const string LoadingSceneName = "Loading";

	public static GameScenes GetCurrentScene()
	{
		return currentScene;
	}

	public static bool IsFightingScene(GameScenes scene)
	{
		switch (scene)
		{
			case GameScenes.NoviceVillage:
			case GameScenes.Cell:
			case GameScenes.Canyon:
			case GameScenes.Forest:
			case GameScenes.Bar:
			case GameScenes.Mine:
			case GameScenes.Cemetery:
				return true;
		}
		return false;
	}

	public static void LoadingScene(GameScenes scene, SceneState state)
	{
		//从战斗场景走到另一个场景时记下来处; 从UI进入时(新开始, 死亡复活)按存档位置出生
		if (state == SceneState.ForFighting && IsFightingScene(currentScene))
		{
			lastFightingScene = currentScene;
		}
		else
		{
			lastFightingScene = GameScenes.Null;
		}

		// currentScene is set before the level loads, so GetCurrentScene already returns the
		// target while the Loading scene runs.
		currentScene = scene;

		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiCommon != null)
		{
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.Loading, null);
		}

		Application.LoadLevel(LoadingSceneName);
	}

	/// <summary>
	/// 从current去target, 下一步要进入的场景(场景之间的出口, 同ScenePosCtrl.GetSceneJumpPos: 酒馆和峡谷连着新手村,
	/// 牢房、墓地和森林连着峡谷, 矿洞连着森林).
	/// </summary>
	public static GameScenes GetNextScene(GameScenes current, GameScenes target)
	{
		// Walks outward from target toward NoviceVillage. For example, with current Canyon and
		// target Mine, Mine's outer scene is Forest and Forest's outer scene is Canyon, so the
		// method returns Forest.
		for (GameScenes scene = target; scene != GameScenes.Null; scene = GetOuterScene(scene))
		{
			if (scene == current)
			{
				return target;
			}
			if (GetOuterScene(scene) == current)
			{
				return scene;
			}
		}
		// When current is not on target's chain, the route steps one scene outward; for example,
		// going from Mine to Bar returns Forest. NoviceVillage has no outer scene, so from there
		// this returns Null.
		return GetOuterScene(current);
	}

	//场景往新手村方向的下一个场景
	private static GameScenes GetOuterScene(GameScenes scene)
	{
		switch (scene)
		{
			case GameScenes.Bar:
			case GameScenes.Canyon:
				return GameScenes.NoviceVillage;
			case GameScenes.Cell:
			case GameScenes.Cemetery:
			case GameScenes.Forest:
				return GameScenes.Canyon;
			case GameScenes.Mine:
				return GameScenes.Forest;
		}
		return GameScenes.Null;
	}
}
