/*
 * An activity point gives its spawn transform and an ordered list of targets, and each getter
 * falls back to the point's own transform when nothing is set. A walking NPC keeps its own index
 * and direction and passes them by ref to GetWalkLineTransform, which advances them in place. The
 * point therefore holds no per-NPC route state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 路人的一个活动点: 出生位置, 以及活动的目标点(闲逛的路线点、围观/坐下/消失的点).
/// 挂在NonPermanentNpcAreaCtrl的子物体上; 目标点为它的子物体(或在targetTransforms中指定).
/// </summary>
public class NonPermanentNpcPos : MonoBehaviour
{
	public NonPermanentNpcPointType pointType = NonPermanentNpcPointType.WanderLine;
	public Transform burnTransform;
	public List<Transform> targetTransforms = new List<Transform>();
	[HideInInspector]
	public bool isOwned = false;

	void Awake()
	{
		if (targetTransforms.Count == 0)
		{
			foreach (Transform child in transform)
			{
				targetTransforms.Add(child);
			}
		}
	}

	public Transform GetBurnTransform()
	{
		return burnTransform != null ? burnTransform : transform;
	}

	public Transform GetCommonTargetTransform()
	{
		return targetTransforms.Count > 0 ? targetTransforms[0] : transform;
	}

	public int GetTargetTransformCount()
	{
		return targetTransforms.Count;
	}

	/// <summary>
	/// 闲逛路线的下一个点: 沿着路线来回走, 到头时掉头.
	/// </summary>
	public Transform GetWalkLineTransform(ref int index, ref bool isIncreasing)
	{
		if (targetTransforms.Count == 0)
		{
			return transform;
		}
		if (targetTransforms.Count == 1)
		{
			index = 0;
			return targetTransforms[0];
		}
		// Example with three targets: index 2 going up becomes 3, which is out of range, so it
		// turns to 1 going down. Index 0 going down becomes -1 and turns to 1 going up. Starting
		// at -1 going up yields 0 first.
		index += isIncreasing ? 1 : -1;
		if (index >= targetTransforms.Count)
		{
			index = targetTransforms.Count - 2;
			isIncreasing = false;
		}
		else if (index < 0)
		{
			index = 1;
			isIncreasing = true;
		}
		return targetTransforms[index];
	}
}
