/*
 * LoadData clears the store and reads every ShootGame row, keyed by ID in a dictionary and listed
 * by ID in read order. Fetching an ID that was not loaded logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 打靶：每一轮的目标分数、时间、靶子节奏和赢的倍数（10行，ID 0-9）
/// </summary>
public class ShootGameOriData
{
	public int ID;
	public int score;
	public float sum_time;
	public float wait_min_time;
	public float wait_max_time;
	public float hold_min_time;
	public float hold_max_time;
	public int can_move;	//1:靶子会移动
	public float move_time;
	public float reward;	//赢到这一轮的倍数
}

public static class ShootGameLoader
{
	static Dictionary<int, ShootGameOriData> oriDatas = new Dictionary<int, ShootGameOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (ShootGameOriData data in DataTableReader.Read<ShootGameOriData>("ShootGame"))
		{
			oriDatas[data.ID] = data;
			// A repeated ID replaces the earlier row but is added to the list again.
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetShootGameKindIDs()
	{
		// The internal list is returned directly.
		return kindIDs;
	}

	public static ShootGameOriData GetShootGameOriData(int ID)
	{
		ShootGameOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("ShootGameOriData not found: " + ID);
		return null;
	}
}
