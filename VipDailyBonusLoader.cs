/*
 * Loads the VipDailyBonus table's rows into a static dictionary keyed by ID, clearing it first so
 * each load replaces the last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// VIP每日奖励：第 ID 天
/// </summary>
public class VipDailyBonusOriData
{
	public int ID;
}

public static class VipDailyBonusLoader
{
	static Dictionary<int, VipDailyBonusOriData> oriDatas = new Dictionary<int, VipDailyBonusOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (VipDailyBonusOriData data in DataTableReader.Read<VipDailyBonusOriData>("VipDailyBonus"))
		{
			// A repeated ID overwrites the earlier row instead of throwing.
			oriDatas[data.ID] = data;
		}
	}
}
