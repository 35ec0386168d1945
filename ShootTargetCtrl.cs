/*
 * Keeps the list of practice targets, resets each one through InitTarget and hands one out at
 * random.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootTargetCtrl : MonoBehaviour
{
	public List<ShootTarget> listPosition;
	static ShootTargetCtrl instance; 
	
	public static ShootTargetCtrl GetInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// 得到一个随机的射击目标
	/// </summary>
	/// <returns></returns>
	public ShootTarget GetRandomShootTarget()
	{
		// The integer Random.Range excludes its upper bound, so each index from 0 to Count-1 can
		// come up; an empty list throws.
		return listPosition[Random.Range(0, listPosition.Count)];
	}
	
	public void InitTarget()
	{
		for(int i = 0; i < listPosition.Count; i++)
		{
			listPosition[i].Init();
		}
	}
}
