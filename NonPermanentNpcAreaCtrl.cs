/*
 * One scene-wide controller, reached through the static instance set in Awake, holds the list of
 * activity points and hands out one point per request. GetNpcLifeStyle only reads each point's
 * isOwned flag and never sets it. A caller claims the returned point with SetAreaOwned and frees
 * it with SetAreaRelease. OnDestroy clears the instance only while it still refers to this object,
 * so a newer controller stays registered.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景中路人活动点的管理: 给路人分配一个空闲的活动点(闲逛、围观、坐下、消失), 占用与释放.
/// 活动点为它子物体上的NonPermanentNpcPos.
/// </summary>
public class NonPermanentNpcAreaCtrl : MonoBehaviour
{
	static NonPermanentNpcAreaCtrl instance;
	public List<NonPermanentNpcPos> listNpcPos = new List<NonPermanentNpcPos>();

	public static NonPermanentNpcAreaCtrl GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		// Children are gathered only when the Inspector list is empty, so a hand-filled list is
		// kept as it is.
		if (listNpcPos.Count == 0)
		{
			listNpcPos.AddRange(GetComponentsInChildren<NonPermanentNpcPos>());
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// 为路人选下一个活动点: 空闲的、不是上一个的、类型相符(Null为任意类型)的点中随机选一个.
	/// </summary>
	public NonPermanentNpcPos GetNpcLifeStyle(NonPermanentNpcPos lastPos, NonPermanentNpcPointType type)
	{
		// Example: WanderLine points A, B and C, with A owned and B the last point, give free =
		// {C}, so C is returned. If C were owned too, free would be empty and any of A, B or C
		// could be picked from sameType, owned or not.
		List<NonPermanentNpcPos> free = new List<NonPermanentNpcPos>();
		List<NonPermanentNpcPos> sameType = new List<NonPermanentNpcPos>();
		for (int i = 0; i < listNpcPos.Count; i++)
		{
			NonPermanentNpcPos pos = listNpcPos[i];
			if (type != NonPermanentNpcPointType.Null && pos.pointType != type)
			{
				continue;
			}
			sameType.Add(pos);
			if (!pos.isOwned && pos != lastPos)
			{
				free.Add(pos);
			}
		}
		if (free.Count > 0)
		{
			return free[Random.Range(0, free.Count)];
		}
		if (sameType.Count > 0)
		{
			return sameType[Random.Range(0, sameType.Count)];
		}
		// Reached only when no point matches the type. The previous point is reused; with no
		// previous point, a point of any type is picked, or null is returned if the list is empty.
		if (lastPos != null)
		{
			return lastPos;
		}
		return listNpcPos.Count > 0 ? listNpcPos[Random.Range(0, listNpcPos.Count)] : null;
	}

	public void SetAreaOwned(NonPermanentNpcPos pos)
	{
		if (pos != null)
		{
			pos.isOwned = true;
		}
	}

	public void SetAreaRelease(NonPermanentNpcPos pos)
	{
		if (pos != null)
		{
			pos.isOwned = false;
		}
	}
}
