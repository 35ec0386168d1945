/*
 * LoadData discards previous rows and reads the RideGame table into a dictionary by ID, also
 * recording each ID in table order. A getter for an unloaded ID logs an error and returns null
 * rather than throwing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 赛马：每个场景的金银铜时间和倍数
/// </summary>
public class RideGameOriData
{
	public int ID;
	public GameScenes gameScene;
	public float gold_time;
	public float gold_reward;
	public float silver_time;
	public float silver_reward;
	public float bronze_time;
	public float bronze_reward;
	public float lost;
}

public static class RideGameLoader
{
	static Dictionary<int, RideGameOriData> oriDatas = new Dictionary<int, RideGameOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (RideGameOriData data in DataTableReader.Read<RideGameOriData>("RideGame"))
		{
			oriDatas[data.ID] = data;
			// A duplicated ID overwrites the earlier row but appears twice in this list.
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetRideGameKindIDs()
	{
		// Returns the stored list, not a copy.
		return kindIDs;
	}

	public static RideGameOriData GetRideGameOriData(int ID)
	{
		RideGameOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("RideGameOriData not found: " + ID);
		return null;
	}
}
