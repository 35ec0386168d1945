/*
 * Loads the daily sign-in reward table into a static dictionary keyed by day ID, plus an ID list
 * in row order. LoadData must run before the lookups, which log an error and return null for an
 * unknown day.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每日签到：第 ID 天的奖励（Goods表ID）
/// </summary>
public class DailyBonusOriData
{
	public int ID;
	public int reward_ID;
	public int reward_num;
}

public static class DailyBonusLoader
{
	static Dictionary<int, DailyBonusOriData> oriDatas = new Dictionary<int, DailyBonusOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (DailyBonusOriData data in DataTableReader.Read<DailyBonusOriData>("DailyBonus"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetDailyBonusKindIDs()
	{
		return kindIDs;
	}

	public static DailyBonusOriData GetDailyBonusOriData(int ID)
	{
		DailyBonusOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("DailyBonusOriData not found: " + ID);
		return null;
	}
}
