/*
 * Caches the skinned mesh renderers under this object at Start, then each frame sets isVisible to
 * true as soon as any one of them is being rendered by some camera.
 */
using UnityEngine;

/// <summary>
/// 角色是否在摄像机视野内(看它的蒙皮网格是否可见), 用于看不见时少做事.
/// </summary>
public class InCameraVisable : MonoBehaviour
{
	private SkinnedMeshRenderer[] skinMeshRenders = new SkinnedMeshRenderer[0];
	[HideInInspector]
	public bool isVisible = true;

	void Start()
	{
		FindSkinMeshRenders();
	}

	public void FindSkinMeshRenders()
	{
		// Call this again after skinned meshes are added or swapped, because the cached array is
		// not refreshed on its own.
		skinMeshRenders = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
	}

	void Update()
	{
		// With no renderers there is nothing to test, so the object counts as visible and callers
		// keep doing their work.
		if (skinMeshRenders.Length == 0)
		{
			isVisible = true;
			return;
		}
		isVisible = false;
		for (int i = 0; i < skinMeshRenders.Length; i++)
		{
			if (skinMeshRenders[i] != null && skinMeshRenders[i].isVisible)
			{
				isVisible = true;
				break;
			}
		}
	}
}
