/*
 * Loads chest definitions and the saved count of openings per chest type, which the chest
 * achievement sums. LoadData restores the counts from the save string, and SaveBoxRealtimeData
 * writes them back as JSON.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱：ID = (int)BoxType
/// </summary>
public class BoxOriData
{
	public int ID;
	public BoxType boxType;
	public string name;
	public int price;
	public int price_type;	//PriceType
}

/// <summary>
/// 每种宝箱打开过的次数（下标 = (int)BoxType）
/// </summary>
public class BoxRealtimeData
{
	/// <summary>
	/// Indexed by the BoxType value; the list only grows as far as the highest type opened so far.
	/// </summary>
	public List<int> openNum = new List<int>();

	public void AddOpenNum(BoxType boxType)
	{
		int index = (int)boxType;
		// Pads with zeros so the index is always valid. Example: opening type 2 on an empty list
		// gives [0, 0, 1].
		while (openNum.Count <= index)
		{
			openNum.Add(0);
		}
		openNum[index]++;
	}

	public int GetSumOpenNum()
	{
		int sum = 0;
		for (int i = 0; i < openNum.Count; i++)
		{
			sum += openNum[i];
		}
		return sum;
	}
}

public static class BoxLoader
{
	static Dictionary<int, BoxOriData> oriDatas = new Dictionary<int, BoxOriData>();
	static List<int> kindIDs = new List<int>();
	static BoxRealtimeData realtimeData;

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (BoxOriData data in DataTableReader.Read<BoxOriData>("Box"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}

		string saved = string.Empty;
		GameDataSave.ReadBoxRealtimeData(ref saved);
		realtimeData = DataTableReader.ReadSaved<BoxRealtimeData>(saved);
		if (realtimeData == null)
		{
			realtimeData = new BoxRealtimeData();
		}
	}

	public static void SaveBoxRealtimeData()
	{
		if (realtimeData == null)
		{
			return;
		}
		string value = LitJson.JsonMapper.ToJson(realtimeData);
		GameDataSave.SaveBoxRealtimeData(ref value);
	}

	public static List<int> GetBoxKindIDs()
	{
		return kindIDs;
	}

	public static BoxOriData GetBoxOriData(int ID)
	{
		BoxOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("BoxOriData not found: " + ID);
		return null;
	}

	public static BoxRealtimeData GetBoxRealtimeData()
	{
		// Null until LoadData has run, unlike the achievement data, which is created on demand.
		return realtimeData;
	}
}
