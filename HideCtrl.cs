using UnityEngine;

/// <summary>
/// 隐藏指定的物体及其子物体
/// </summary>
public class HideCtrl : MonoBehaviour 
{
	public GameObject[] hideGameObjects;

	// Use this for initialization
	void Awake () 
	{
		// Every element must be assigned, since a null entry throws here.
		for(int i=0; i < hideGameObjects.Length; ++i)
		{
			hideGameObjects[i].SetActiveRecursively(false);
		}
	}
}
