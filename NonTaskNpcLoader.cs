/*
 * Rows of the NonTaskNpc table are kept only in a dictionary by ID, which LoadData fills after
 * clearing it, so this loader has no ID list to iterate. A lookup logs an error and returns null
 * for a missing ID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 镇上的人（发任务的人、路人）
/// </summary>
public class NonTaskNpcOriData
{
	public int ID;
	public AnimalType animalType;
	public int max_blood;
	public int gun_ID = -1;
	public int horse_ID = -1;
	public int bullet_num;
	public int attack;
	public float shoot_time;
	public float hit_rate;
	public int item_drop = -1;
	public int must_pick;
	public float run_speed;
	public float walk_speed;
}

public static class NonTaskNpcLoader
{
	static Dictionary<int, NonTaskNpcOriData> oriDatas = new Dictionary<int, NonTaskNpcOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (NonTaskNpcOriData data in DataTableReader.Read<NonTaskNpcOriData>("NonTaskNpc"))
		{
			// A later row with the same ID replaces the earlier one.
			oriDatas[data.ID] = data;
		}
	}

	public static NonTaskNpcOriData GetNPCenemyOriData(int ID)
	{
		NonTaskNpcOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("NonTaskNpcOriData not found: " + ID);
		return null;
	}
}
