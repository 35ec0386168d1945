/*
 * Loads the collectable placements from the "Collectable" table and pairs each with a saved
 * realtime record of whether it has been collected. LoadData clears and rebuilds all three static
 * collections, so it must run before any getter. The save method writes every realtime record back
 * as JSON under its ID. Lookups with an unknown ID log an error and return null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景中的收集品（威士忌瓶）
/// </summary>
public class CollectableOriData
{
	public int ID;
	public GameScenes gameScene;
	public float Pos_X;
	public float Pos_Y;
	public float Pos_Z;
	public int hidden;	//1:只在任务中出现
}

public class CollectableRealtimeData
{
	public int ID;
	public bool destroy;	//已经被收集
}

public static class CollectableLoader
{
	static Dictionary<int, CollectableOriData> oriDatas = new Dictionary<int, CollectableOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, CollectableRealtimeData> realtimeDatas = new Dictionary<int, CollectableRealtimeData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realtimeDatas.Clear();
		foreach (CollectableOriData data in DataTableReader.Read<CollectableOriData>("Collectable"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadCollectableRealTimeData(data.ID, ref saved);
			CollectableRealtimeData realData = DataTableReader.ReadSaved<CollectableRealtimeData>(saved);
			if (realData == null)
			{
				// With no save, destroy keeps its default of false, so the collectable starts
				// uncollected.
				realData = new CollectableRealtimeData();
				realData.ID = data.ID;
			}
			realtimeDatas[data.ID] = realData;
		}
	}

	public static void SaveCollectableRealTimeData()
	{
		foreach (KeyValuePair<int, CollectableRealtimeData> pair in realtimeDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveCollectableRealTimeData(pair.Key, ref value);
		}
	}

	public static List<int> GetCollectableKindIDs()
	{
		// Returns the loader's own list, in table row order, so a caller that changes it changes
		// the loader's state.
		return kindIDs;
	}

	public static CollectableOriData GetCollectableOriData(int ID)
	{
		CollectableOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("CollectableOriData not found: " + ID);
		return null;
	}

	public static CollectableRealtimeData GetCollectableRealtimeData(int ID)
	{
		CollectableRealtimeData data;
		if (realtimeDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("CollectableRealtimeData not found: " + ID);
		return null;
	}
}
