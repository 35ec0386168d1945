/*
 * Restores a save-backed state record for every ID in the "LimitedOffer" table and writes them all
 * back as JSON. The table rows are not kept after LoadData; only their IDs survive, as dictionary
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 限时抢购的商品
/// </summary>
public class LimitedOfferOriData
{
	public int ID;
}

public class LimitedOfferRealtimeData
{
	public int ID;
}

public static class LimitedOfferLoader
{
	static Dictionary<int, LimitedOfferRealtimeData> realtimeDatas = new Dictionary<int, LimitedOfferRealtimeData>();

	public static void LoadData()
	{
		realtimeDatas.Clear();
		foreach (LimitedOfferOriData data in DataTableReader.Read<LimitedOfferOriData>("LimitedOffer"))
		{
			string saved = string.Empty;
			GameDataSave.ReadLimitedOfferRealTimeData(data.ID, ref saved);
			LimitedOfferRealtimeData realData = DataTableReader.ReadSaved<LimitedOfferRealtimeData>(saved);
			// When ReadSaved returns null, a record holding just the table ID is created, so every
			// table ID has an entry to save.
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
}
