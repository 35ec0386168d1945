using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// VIP每日奖励：第 ID 天的奖励（Goods表ID）
/// </summary>
public class VipDailyBonusOriData
{
	public int ID;
	public int reward_ID;
	public int reward_num;
}

public static class VipDailyBonusLoader
{
	static Dictionary<int, VipDailyBonusOriData> oriDatas = new Dictionary<int, VipDailyBonusOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (VipDailyBonusOriData data in DataTableReader.Read<VipDailyBonusOriData>("VipDailyBonus"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetVipDailyBonusKindIDs()
	{
		return kindIDs;
	}

	public static VipDailyBonusOriData GetVipDailyBonusOriData(int ID)
	{
		VipDailyBonusOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("VipDailyBonusOriData not found: " + ID);
		return null;
	}
}
