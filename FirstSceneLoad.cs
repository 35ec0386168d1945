/*
 * Polls each frame until the shop model reports that generation has finished. It logs the real
 * time elapsed since Start, then loads the first scene exactly once.
 */
using UnityEngine;

public class FirstSceneLoad : MonoBehaviour {

    private bool hasLoadScene = false;
    private float TimeForTest = 0f;
    void Start()
    {
        TimeForTest = Time.realtimeSinceStartup;
    }

    void Update()
    {
		if (!hasLoadScene) {
			if (UI_Shop_Model.Instance.GennerateFinished()) {
				Debug.Log ("Load assetbundles cost : " + (Time.realtimeSinceStartup - TimeForTest).ToString ());
				hasLoadScene = true;

				// Very bad phones skip the village: the tutorial is marked finished and knife_ID
				// is set to 0 before the Bar scene loads.
				if (GameSystemSetting.IsVeryBadPhone ()) {
					GameCtrl.FinishedTutorial ();

					MyPlayerLoader.GetMyPlayerRealtimeData ().knife_ID = 0;
					
					GameSceneCtrl.LoadingScene (GameScenes.Bar, SceneState.ForUI);
				} else {
					GameSceneCtrl.LoadingScene (GameScenes.NoviceVillage, SceneState.ForUI);
				}
			}
		}
    }
}
