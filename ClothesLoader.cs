/*
 * Holds the clothes table and the player's ownership of each item in static dictionaries keyed by
 * ID. LoadData must run before any getter: it clears everything, then rebuilds the table rows from
 * "Clothes" and pairs each with its saved realtime record. An item with no save falls back to
 * own_at_start. SaveClothesRealTimeData writes every realtime record back as JSON under its ID.
 * GetOwnedSuitNum counts owned head, body and pants pieces to find how many full suits exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothesOriData
{
	public int ID;
	public string name;
	public int clothesType;		//ClothesType
	public int own_at_start;	//1:新游戏就拥有
	public int price;
	public int price_type;		//PriceType
}

public class ClothesRealtimeData
{
	public int ID;
	public bool isOwned;
}

public static class ClothesLoader
{
	static Dictionary<int, ClothesOriData> oriDatas = new Dictionary<int, ClothesOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, ClothesRealtimeData> realtimeDatas = new Dictionary<int, ClothesRealtimeData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realtimeDatas.Clear();
		foreach (ClothesOriData data in DataTableReader.Read<ClothesOriData>("Clothes"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadClothesRealTimeData(data.ID, ref saved);
			ClothesRealtimeData realData = DataTableReader.ReadSaved<ClothesRealtimeData>(saved);
			// An empty saved string gives null, so a new item starts owned only when own_at_start
			// is exactly 1.
			if (realData == null)
			{
				realData = new ClothesRealtimeData();
				realData.ID = data.ID;
				realData.isOwned = data.own_at_start == 1;
			}
			realtimeDatas[data.ID] = realData;
		}
	}

	public static void SaveClothesRealTimeData()
	{
		foreach (KeyValuePair<int, ClothesRealtimeData> pair in realtimeDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveClothesRealTimeData(pair.Key, ref value);
		}
	}

	public static List<int> GetClothesKindIDs()
	{
		return kindIDs;
	}

	public static ClothesOriData GetClothesOriData(int ID)
	{
		ClothesOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("ClothesOriData not found: " + ID);
		return null;
	}

	public static ClothesRealtimeData GetClothesRealtimeData(int ID)
	{
		ClothesRealtimeData data;
		// Unlike the table lookup, a missing ID here returns null without logging an error.
		realtimeDatas.TryGetValue(ID, out data);
		return data;
	}

	/// <summary>
	/// 拥有的整套衣服数量（头、身体、裤子中拥有最少的那一种）
	/// </summary>
	public static int GetOwnedSuitNum()
	{
		int head = 0;
		int body = 0;
		int pants = 0;
		foreach (ClothesRealtimeData data in realtimeDatas.Values)
		{
			if (!data.isOwned)
			{
				continue;
			}
			switch ((ClothesType)oriDatas[data.ID].clothesType)
			{
				case ClothesType.Head:
					head++;
					break;
				case ClothesType.Body:
					body++;
					break;
				case ClothesType.Pants:
					pants++;
					break;
			}
		}
		// A suit needs one piece of each type, so the smallest count decides. For example, 3
		// heads, 2 bodies and 5 pants give 2. Owned items of any other clothes type are not
		// counted.
		return Mathf.Min(head, Mathf.Min(body, pants));
	}
}
