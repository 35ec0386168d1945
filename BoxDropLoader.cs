/*
 * Loads the BoxDrop table, keeping rows by ID and their IDs in table order. Callers walk
 * GetBoxDropKindIDs and fetch each row to see what a chest can drop.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱开出的东西（item_ID 按 dropType 是 Clothes/Gun/Knife/Goods/Horse 表ID）
/// </summary>
public class BoxDropOriData
{
	public int ID;
	public BoxType boxType;
	public BoxDropType dropType;
	public int item_ID;
	public int item_num;
	public float prob;
}

public static class BoxDropLoader
{
	static Dictionary<int, BoxDropOriData> oriDatas = new Dictionary<int, BoxDropOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (BoxDropOriData data in DataTableReader.Read<BoxDropOriData>("BoxDrop"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetBoxDropKindIDs()
	{
		// Returns the loader's own list rather than a copy, so a change made by a caller alters
		// it.
		return kindIDs;
	}

	public static BoxDropOriData GetBoxDropOriData(int ID)
	{
		BoxDropOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("BoxDropOriData not found: " + ID);
		return null;
	}
}
