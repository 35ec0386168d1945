/*
 * Loads the Blood table and, on a first install, seeds the saved small and large potion counts
 * from each row's init_num. The two potions are told apart by the fixed IDs 0 and 1. CanExpand
 * compares the saved carry limit with the table's max_capacity.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 血药：ID 0 小血瓶，ID 1 大血瓶
/// </summary>
public class BloodOriData
{
	public int ID;
	public string name;
	public int recover_blood;
	public int init_num;		//新游戏时的数量
	public int max_capacity;	//携带上限最多能扩充到
	public int expand_num;		//每次扩充增加的上限
	public int price;
	public int price_type;		//PriceType
}

public static class BloodLoader
{
	const int MinBloodID = 0;
	const int MaxBloodID = 1;

	static Dictionary<int, BloodOriData> oriDatas = new Dictionary<int, BloodOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (BloodOriData data in DataTableReader.Read<BloodOriData>("Blood"))
		{
			oriDatas[data.ID] = data;
		}

		//新游戏：血药从配置开始
		if (GameDataSave.FirstInstallGame)
		{
			// Rows 0 and 1 must both exist here, because a missing row comes back null.
			GameDataSave.SaveMinBloodCurNum(GetBloodOriData(false).init_num);
			GameDataSave.SaveMaxBloodCurNum(GetBloodOriData(true).init_num);
		}
	}

	public static BloodOriData GetBloodOriData(int ID)
	{
		BloodOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("BloodOriData not found: " + ID);
		return null;
	}

	public static BloodOriData GetBloodOriData(bool isMax)
	{
		return GetBloodOriData(isMax ? MaxBloodID : MinBloodID);
	}

	/// <summary>
	/// 血药携带上限还能不能扩充
	/// </summary>
	public static bool CanExpand(bool isMax)
	{
		BloodOriData data = GetBloodOriData(isMax);
		if (data == null)
		{
			return false;
		}
		int curMax = isMax ? GameDataSave.MaxBloodMaxNum : GameDataSave.MinBloodMaxNum;
		// Example: a saved limit of 5 with max_capacity 8 returns true, and a limit of 8 returns
		// false. A missing row also returns false.
		return curMax < data.max_capacity;
	}
}
