/*
 * Keeps two tables per knife ID: fixed rows from the "Knife" data table and per-player state
 * restored from the save. Getters only see data after LoadData, which rebuilds both dictionaries
 * and the ID list together. SaveKnifeRealTimeData writes the player state back as one JSON string
 * per ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnifeOriData
{
	public int ID;
	public string name;
	public int knife_src_index;	//MyString.KnifeName
	public float knife_atk;
	public float atk_range;
	public int own_at_start;	//1:新游戏就拥有
	public int price;
	public int price_type;		//PriceType
}

public class KnifeRealtimeData
{
	public int ID;
	public bool isOwned;
}

public static class KnifeLoader
{
	static Dictionary<int, KnifeOriData> oriDatas = new Dictionary<int, KnifeOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, KnifeRealtimeData> realtimeDatas = new Dictionary<int, KnifeRealtimeData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realtimeDatas.Clear();
		// A repeated ID in the table replaces the earlier row in both dictionaries but is added to
		// kindIDs a second time.
		foreach (KnifeOriData data in DataTableReader.Read<KnifeOriData>("Knife"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadKnifeRealTimeData(data.ID, ref saved);
			KnifeRealtimeData realData = DataTableReader.ReadSaved<KnifeRealtimeData>(saved);
			// No saved entry came back, so a fresh state is made; an own_at_start of exactly 1
			// gives the knife from the start, and any other value leaves it unowned.
			if (realData == null)
			{
				realData = new KnifeRealtimeData();
				realData.ID = data.ID;
				realData.isOwned = data.own_at_start == 1;
			}
			realtimeDatas[data.ID] = realData;
		}
	}

	public static void SaveKnifeRealTimeData()
	{
		foreach (KeyValuePair<int, KnifeRealtimeData> pair in realtimeDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveKnifeRealTimeData(pair.Key, ref value);
		}
	}

	/// <summary>
	/// Returns the loader's own list in table order, so a caller that changes it changes the
	/// loader's list.
	/// </summary>
	public static List<int> GetKnifeKindIDs()
	{
		return kindIDs;
	}

	public static KnifeOriData GetKnifeOriData(int ID)
	{
		KnifeOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("KnifeOriData not found: " + ID);
		return null;
	}

	/// <summary>
	/// Unlike GetKnifeOriData, an unknown ID returns null without logging.
	/// </summary>
	public static KnifeRealtimeData GetKnifeRealtimeData(int ID)
	{
		KnifeRealtimeData data;
		realtimeDatas.TryGetValue(ID, out data);
		return data;
	}

	public static int GetOwnedKnifeNum()
	{
		int num = 0;
		foreach (KnifeRealtimeData data in realtimeDatas.Values)
		{
			if (data.isOwned)
			{
				num++;
			}
		}
		return num;
	}
}
