/*
 * Frees memory, then loads the scene that GameSceneCtrl reports as current. Three scenes first
 * wait for a download step.
 */
using UnityEngine;
using System.Collections;

public class LoadNextScene : MonoBehaviour
{
	
	void Start() 
	{
		// Releases unreferenced assets and runs a garbage collection pass before the next scene
		// loads.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		// The coroutine is started by name, so the string must match the method name.
		StartCoroutine("LoadingNextScene");
	}
	
	public IEnumerator LoadingNextScene()
	{
		// Waits one frame before reading the scene.
		yield return null;
		
		GameScenes scene = GameSceneCtrl.GetCurrentScene();
		
        switch(scene)
        {
            case GameScenes.NoviceVillage:
			{
                // Level names are strings and must match scene names in the build. A scene value
                // not listed here loads nothing.
                Application.LoadLevelAsync("NoviceVillage");
			}
				break;
            case GameScenes.Bar:
			{
				Application.LoadLevelAsync("bar");
			}
				break;
            case GameScenes.Canyon:
			{
				Application.LoadLevelAsync("Canyon");
			}
				break;
            case GameScenes.Cell:
			{
				Application.LoadLevelAsync("cell");
			}
				break;
            case GameScenes.Cemetery:
			{

				// Cemetery, Forest and Mine poll LoadSceneFinish once per frame and start the
				// level load only after it turns true.
				GameSceneDownload.GetInstance().LoadScene();
            	while(!GameSceneDownload.LoadSceneFinish)
            	{
            		yield return null;
            	} 
				Application.LoadLevelAsync("Cemetery");
			}
				break;
            case GameScenes.Forest:
			{
				GameSceneDownload.GetInstance().LoadScene();
            	while(!GameSceneDownload.LoadSceneFinish)
            	{
            		yield return null;
            	} 
				Application.LoadLevelAsync("Forest");
			}
				break;
            case GameScenes.Mine:
			{
				GameSceneDownload.GetInstance().LoadScene();
            	while(!GameSceneDownload.LoadSceneFinish)
            	{
            		yield return null;
            	} 
				Application.LoadLevelAsync("Mine");
			}
                break;
			case GameScenes.ForMinYUI:
			{
				Application.LoadLevelAsync("ForMinYUI"); 
			}
				break;
        }      
    }    
}
