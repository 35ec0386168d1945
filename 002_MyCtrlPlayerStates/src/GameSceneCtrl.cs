using UnityEngine;

/// <summary>
/// 场景切换: 记住要去的场景和场景状态, 显示Loading界面, 然后载入Loading场景(LoadNextScene再载入目标场景).
/// </summary>
public static class GameSceneCtrl
{
	//当前(或正在载入的)场景
	private static GameScenes currentScene = GameScenes.FirstLoading;
	//进入当前场景的方式
	private static SceneState currentSceneState = SceneState.ForUI;
	//上一个战斗场景(玩家从哪个场景走过来), 用来决定玩家在新场景的出生点
	public static GameScenes lastFightingScene = GameScenes.Null;

	//Loading场景的名字
	public const string LoadingSceneName = "Loading";

	public static GameScenes GetCurrentScene()
	{
		return currentScene;
	}

	public static SceneState GetCurrentSceneState()
	{
		return currentSceneState;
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

		currentScene = scene;
		currentSceneState = state;

		if (UI_Manage.GetInstance() != null && UI_Manage.GetInstance().uiCommon != null)
		{
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.Loading, null);
		}

		Application.LoadLevel(LoadingSceneName);
	}

	/// <summary>
	/// 从current去target, 下一步要进入的场景(场景之间的连接: 新手村是中心).
	/// </summary>
	public static GameScenes GetNextScene(GameScenes current, GameScenes target)
	{
		if (current == target)
		{
			return target;
		}

		//Forest连着Mine与Cemetery
		if (IsBehindForest(target))
		{
			if (current == GameScenes.Forest)
			{
				return target;
			}
			if (IsBehindForest(current))
			{
				return GameScenes.Forest;
			}
			if (current == GameScenes.NoviceVillage)
			{
				return GameScenes.Forest;
			}
			return GameScenes.NoviceVillage;
		}

		if (current == GameScenes.NoviceVillage)
		{
			return target;
		}

		if (IsBehindForest(current))
		{
			return GameScenes.Forest;
		}

		return GameScenes.NoviceVillage;
	}

	private static bool IsBehindForest(GameScenes scene)
	{
		return scene == GameScenes.Mine || scene == GameScenes.Cemetery;
	}
}
