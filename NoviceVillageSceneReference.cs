/*
 * Scene singleton that hands out the fence, shoot-target and tutorial-fence objects assigned in
 * the scene.
 */
using UnityEngine;

public class NoviceVillageSceneReference : MonoInstance<NoviceVillageSceneReference>
{
    public GameObject objectFence;
    public GameObject objectShootTarget;
    public GameObject objectFenceForTutorial;
    public static NoviceVillageSceneReference GetInstance()
    {
        return instance;
    }

}
