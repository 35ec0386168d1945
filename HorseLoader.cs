/*
 * Loads the "Horse" table, one row per horse, and pairs each horse with the player's saved
 * ownership. LoadData fills the row dictionary, the ID list in table order and the realtime data
 * in one pass. For each ID it reads saved JSON, or otherwise starts from own_at_start.
 * SaveHorseRealTimeData writes each entry back as JSON.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseOriData
{
	public int ID;
	public string name;
	public int src_index;		//CharacterGenerate.GetHorseConfig
	public float max_run_speed;
	public float sprintAcc;
	public float max_run_time;
	public int own_at_start;	//1:新游戏就拥有
	public int price;
	public int price_type;		//PriceType
}

public class HorseRealtimeData
{
	public int ID;
	public bool isOwned;
}

public static class HorseLoader
{
	static Dictionary<int, HorseOriData> oriDatas = new Dictionary<int, HorseOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, HorseRealtimeData> realtimeDatas = new Dictionary<int, HorseRealtimeData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realtimeDatas.Clear();
		foreach (HorseOriData data in DataTableReader.Read<HorseOriData>("Horse"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadHorseRealTimeData(data.ID, ref saved);
			HorseRealtimeData realData = DataTableReader.ReadSaved<HorseRealtimeData>(saved);
			if (realData == null)
			{
				realData = new HorseRealtimeData();
				realData.ID = data.ID;
				// A horse with no saved data is owned only when own_at_start is 1.
				realData.isOwned = data.own_at_start == 1;
			}
			realtimeDatas[data.ID] = realData;
		}
	}

	public static void SaveHorseRealTimeData()
	{
		foreach (KeyValuePair<int, HorseRealtimeData> pair in realtimeDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveHorseRealTimeData(pair.Key, ref value);
		}
	}

	public static List<int> GetHorseKindIDs()
	{
		// Returns the live list, so callers that change it change the loader's IDs.
		return kindIDs;
	}

	public static HorseOriData GetHorseOriDataID(int ID)
	{
		HorseOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("HorseOriData not found: " + ID);
		return null;
	}

	public static HorseRealtimeData GetHorseRealtimeData(int ID)
	{
		HorseRealtimeData data;
		// Unlike GetHorseOriDataID, a missing ID gives null without logging.
		realtimeDatas.TryGetValue(ID, out data);
		return data;
	}

	public static int GetOwnedHorseNum()
	{
		int num = 0;
		foreach (HorseRealtimeData data in realtimeDatas.Values)
		{
			if (data.isOwned)
			{
				num++;
			}
		}
		return num;
	}
}
