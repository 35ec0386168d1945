/*
 * Reports scene loading as done: LoadScene sets the static LoadSceneFinish at once, so anything
 * polling it goes on without waiting. GetInstance creates one object that is kept across scene
 * loads.
 */
using UnityEngine;

/// <summary>
/// 场景Cemetery, Forest, Mine原来是从开发商的服务器下载的AssetBundle.
/// 那个服务器不在这里, 也不重建: 这些包算作已经在本地, LoadScene后LoadSceneFinish立刻为true.
/// </summary>
public class GameSceneDownload : MonoInstance<GameSceneDownload>
{
	public static bool LoadSceneFinish = false;

	public static GameSceneDownload GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GameSceneDownload");
			instance = go.AddComponent<GameSceneDownload>();
			DontDestroyOnLoad(go);
		}
		return instance;
	}

	public void LoadScene()
	{
		//场景包已在本地
		LoadSceneFinish = true;
	}
}
