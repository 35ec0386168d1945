/*
 * The Police table is loaded into memory by LoadData, which first clears earlier data. Rows are
 * kept in a dictionary for lookup by ID and in an ID list that preserves table order. A lookup of
 * a missing ID logs an error and gives null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 警察（通缉等级越高越强，至少9行）
/// </summary>
public class PoliceOriData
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

public static class PoliceLoader
{
	static Dictionary<int, PoliceOriData> oriDatas = new Dictionary<int, PoliceOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (PoliceOriData data in DataTableReader.Read<PoliceOriData>("Police"))
		{
			oriDatas[data.ID] = data;
			// An ID given twice replaces the earlier row but is listed twice.
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetNPCenemyKindIDs()
	{
		// Hands out the stored list itself, so callers share it.
		return kindIDs;
	}

	public static PoliceOriData GetNPCenemyOriData(int ID)
	{
		PoliceOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("PoliceOriData not found: " + ID);
		return null;
	}
}
