/*
 * Prepares the scene root when it wakes. For scenes that allow it, it loads a scene model prefab
 * from Resources and parents it under this object at zero local position and rotation. It then
 * turns fog off if the settings forbid fog. Finally it static-batches everything under this
 * object, so anything loaded in the earlier step is batched too. Loading has to come before
 * StaticBatchingUtility.Combine, because objects added afterwards are not part of the combined
 * batch.
 */
using UnityEngine;

public class SetStaticBatch : MonoBehaviour
{
    /// <summary>
    /// Resources paths, one per scene that can load a model.
    /// </summary>
    string SceneModel_NV = "Prefabs/SceneModel_NV";
    string SceneModel_CY = "Prefabs/SceneModel_CY";
    string SceneModel_Cemetery = "Prefabs/SceneModel_Cemetery";
    string SceneModel_Cell = "Prefabs/SceneModel_Cell";
    string SceneModel_Forest = "Prefabs/SceneModel_Forest";
	void Awake()
	{
        // The order matters: the model must be a child before Combine runs.
        LoadSceneResource();
        CheckFogEnable();
        StaticBatchingUtility.Combine(gameObject);
    }

    void LoadSceneResource()
    {
        GameObject modelOBJ = null;
        // Bar and Mine never load a model, and any scene not listed also loads nothing. A scene
        // listed here loads its model only when GameSystemSetting allows.
        switch (GameSceneCtrl.GetCurrentScene())
        {
            case GameScenes.Bar:
                break;
            case GameScenes.NoviceVillage:
                if (GameSystemSetting.ShouldLoadSceneModel())
                {
                    modelOBJ = Instantiate(Resources.Load(SceneModel_NV)) as GameObject;
                    // Parented with zero local position and rotation, so the prefab takes this
                    // object's pose.
                    modelOBJ.transform.parent = transform;
                    modelOBJ.transform.localPosition = Vector3.zero;
                    modelOBJ.transform.localRotation = Quaternion.identity;
                }
                break;
            case GameScenes.Cell:
                if (GameSystemSetting.ShouldLoadSceneModel())
                {
                    modelOBJ = Instantiate(Resources.Load(SceneModel_Cell)) as GameObject;
                    modelOBJ.transform.parent = transform;
                    modelOBJ.transform.localPosition = Vector3.zero;
                    modelOBJ.transform.localRotation = Quaternion.identity;
                }
                break;
            case GameScenes.Canyon:
                if (GameSystemSetting.ShouldLoadSceneModel())
                {
                    modelOBJ = Instantiate(Resources.Load(SceneModel_CY)) as GameObject;
                    modelOBJ.transform.parent = transform;
                    modelOBJ.transform.localPosition = Vector3.zero;
                    modelOBJ.transform.localRotation = Quaternion.identity;
                }
                break;
            case GameScenes.Forest:
                if (GameSystemSetting.ShouldLoadSceneModel())
                {
                    modelOBJ = Instantiate(Resources.Load(SceneModel_Forest)) as GameObject;
                    modelOBJ.transform.parent = transform;
                    modelOBJ.transform.localPosition = Vector3.zero;
                    modelOBJ.transform.localRotation = Quaternion.identity;
                }
                break;
            case GameScenes.Mine:
                break;
            case GameScenes.Cemetery:
                // Cemetery also needs graphics and system memory, both reported in megabytes, to
                // total more than 1300.
                if (GameSystemSetting.ShouldLoadSceneModel() && SystemInfo.graphicsMemorySize + SystemInfo.systemMemorySize > 1300)
                {
                    modelOBJ = Instantiate(Resources.Load(SceneModel_Cemetery)) as GameObject;
                    modelOBJ.transform.parent = transform;
                    modelOBJ.transform.localPosition = Vector3.zero;
                    modelOBJ.transform.localRotation = Quaternion.identity;
                }
                break;
        }
    }

    void CheckFogEnable()
    {
        // Fog is only ever switched off here, never switched on; otherwise the scene's setting is
        // kept.
        if (!GameSystemSetting.ShouldEnableFog())
        {
            RenderSettings.fog = false;
        }
    }
}
