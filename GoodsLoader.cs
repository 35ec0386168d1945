/*
 * Loads the "Goods" table into a dictionary keyed by ID and looks up rows by ID or by drop type.
 * On a miss, a lookup logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物品（掉落、奖励、背包）：ID = (int)dropGoodsType - 1
/// </summary>
public class GoodsOriData
{
	public int ID;
	public DropGoodsType dropGoodsType;
	public string name;
	public int sell_price;	//卖出得到的金币
}

public static class GoodsLoader
{
	static Dictionary<int, GoodsOriData> oriDatas = new Dictionary<int, GoodsOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (GoodsOriData data in DataTableReader.Read<GoodsOriData>("Goods"))
		{
			// Indexer assignment, so a repeated ID keeps the last row instead of throwing.
			oriDatas[data.ID] = data;
		}
	}

	public static GoodsOriData GetGoodsOriData(int ID)
	{
		GoodsOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("GoodsOriData not found: " + ID);
		return null;
	}

	public static GoodsOriData GetGoodsOriData(DropGoodsType dropGoodsType)
	{
		// Linear scan; if several rows share a type, the method returns the first one the
		// dictionary enumerates.
		foreach (GoodsOriData data in oriDatas.Values)
		{
			if (data.dropGoodsType == dropGoodsType)
			{
				return data;
			}
		}
		Debug.LogError("GoodsOriData not found: " + dropGoodsType);
		return null;
	}
}
