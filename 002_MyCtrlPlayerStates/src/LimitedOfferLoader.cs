using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 限时抢购：每件商品（Goods表ID）限购 limit_num 次
/// </summary>
public class LimitedOfferOriData
{
	public int ID;
	public string name;
	public int reward_ID;
	public int reward_num;
	public int price;
	public int price_type;	//PriceType
	public int limit_num;
}

public class LimitedOfferRealtimeData
{
	public int ID;
	public int buyNum;
}

public static class LimitedOfferLoader
{
	static Dictionary<int, LimitedOfferOriData> oriDatas = new Dictionary<int, LimitedOfferOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, LimitedOfferRealtimeData> realtimeDatas = new Dictionary<int, LimitedOfferRealtimeData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realtimeDatas.Clear();
		foreach (LimitedOfferOriData data in DataTableReader.Read<LimitedOfferOriData>("LimitedOffer"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadLimitedOfferRealTimeData(data.ID, ref saved);
			LimitedOfferRealtimeData realData = DataTableReader.ReadSaved<LimitedOfferRealtimeData>(saved);
			if (realData == null)
			{
				realData = new LimitedOfferRealtimeData();
				realData.ID = data.ID;
			}
			realtimeDatas[data.ID] = realData;
		}
	}

	public static void SaveLimitedOfferRealTimeData()
	{
		foreach (KeyValuePair<int, LimitedOfferRealtimeData> pair in realtimeDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveLimitedOfferRealTimeData(pair.Key, ref value);
		}
	}

	public static List<int> GetLimitedOfferKindIDs()
	{
		return kindIDs;
	}

	public static LimitedOfferOriData GetLimitedOfferOriData(int ID)
	{
		LimitedOfferOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("LimitedOfferOriData not found: " + ID);
		return null;
	}

	public static LimitedOfferRealtimeData GetLimitedOfferRealtimeData(int ID)
	{
		LimitedOfferRealtimeData data;
		realtimeDatas.TryGetValue(ID, out data);
		return data;
	}

	public static bool CanBuy(int ID)
	{
		LimitedOfferOriData oriData = GetLimitedOfferOriData(ID);
		LimitedOfferRealtimeData realData = GetLimitedOfferRealtimeData(ID);
		return oriData != null && realData != null && realData.buyNum < oriData.limit_num;
	}
}
