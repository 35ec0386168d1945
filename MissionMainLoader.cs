/*
 * Loads main mission rows from "MissionMain" together with one saved progress record per ID.
 * LoadData has to run before lookups, and SaveMissionMainRealTimeData writes each record back as a
 * JSON string keyed by its ID. MissionBranchLoader reads these records to decide which branch
 * missions are unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 主线任务（ID 从0开始连续，完成第11个任务游戏结束）
/// </summary>
public class MissionMainOriData : MissionBaseOriData
{
}

public class MissionMainRealData
{
	public int ID;
	public bool hasFinished;
	public bool hasFinishedSpecial1;
	public bool hasFinishedSpecial2;
}

public static class MissionMainLoader
{
	static Dictionary<int, MissionMainOriData> oriDatas = new Dictionary<int, MissionMainOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, MissionMainRealData> realDatas = new Dictionary<int, MissionMainRealData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realDatas.Clear();
		foreach (MissionMainOriData data in DataTableReader.Read<MissionMainOriData>("MissionMain"))
		{
			// Every row from this table is marked as a main mission, overriding the column.
			data.isMissionMain = true;
			oriDatas[data.ID] = data;
			// kindIDs keeps the table's order; a repeated ID appears twice here but only once in
			// the dictionaries.
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadMissionMainRealTimeData(data.ID, ref saved);
			MissionMainRealData realData = DataTableReader.ReadSaved<MissionMainRealData>(saved);
			// No saved record was read, so progress starts with all three flags false.
			if (realData == null)
			{
				realData = new MissionMainRealData();
				realData.ID = data.ID;
			}
			realDatas[data.ID] = realData;
		}
	}

	public static void SaveMissionMainRealTimeData()
	{
		foreach (KeyValuePair<int, MissionMainRealData> pair in realDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveMissionMainRealTimeData(pair.Key, ref value);
		}
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public static List<int> GetMissionKindIDs()
	{
		return kindIDs;
	}

	public static MissionMainOriData GetMissionOriData(int ID)
	{
		MissionMainOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("MissionMainOriData not found: " + ID);
		return null;
	}

	public static MissionMainRealData GetMissionMainRealData(int ID)
	{
		MissionMainRealData data;
		if (realDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("MissionMainRealData not found: " + ID);
		return null;
	}

	/// <summary>
	/// 已经完成的主线任务数
	/// </summary>
	public static int GetFinishedMissionNum()
	{
		int num = 0;
		// This counts loaded records, so before LoadData the result is 0.
		foreach (MissionMainRealData data in realDatas.Values)
		{
			if (data.hasFinished)
			{
				num++;
			}
		}
		return num;
	}
}
