/*
 * Loads the drop table into a static dictionary keyed by ID. Each row holds three item slots, each
 * with a probability and a min-max count, and the item IDs start at -1 unless the table sets them.
 * Unlike the other loaders it keeps no ID list. An unknown ID logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 掉落表：三种物品按概率掉落其一（item_id 为 Goods表ID，-1 为无）
/// </summary>
public class DropItemOriData
{
	public int ID;
	public int item1_id = -1;
	public float item1_prob;
	public int item1_min;
	public int item1_max;
	public int item2_id = -1;
	public float item2_prob;
	public int item2_min;
	public int item2_max;
	public int item3_id = -1;
	public float item3_prob;
	public int item3_min;
	public int item3_max;
}

public static class DropItemLoader
{
	static Dictionary<int, DropItemOriData> oriDatas = new Dictionary<int, DropItemOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (DropItemOriData data in DataTableReader.Read<DropItemOriData>("DropItem"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static DropItemOriData GetDropItemOriData(int ID)
	{
		DropItemOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("DropItemOriData not found: " + ID);
		return null;
	}
}
