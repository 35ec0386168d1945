/*
 * Keeps a static handle to one ModelInitPos: Awake records it, OnDestroy clears it only if it is
 * still current, and GetInstance creates one when none exists.
 */
using UnityEngine;

/// <summary>
/// 新生成的模型先放在这里(场景中看不到的地方), 再移到出生点.
/// </summary>
public class ModelInitPos : MonoBehaviour
{
	static ModelInitPos instance;

	/// <summary>
	/// 场景没有放置时, 在原点生成一个.
	/// </summary>
	public static ModelInitPos GetInstance()
	{
		if (instance == null)
		{
			instance = new GameObject("ModelInitPos").AddComponent<ModelInitPos>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
