/*
 * Loads branch mission rows from "MissionBranch" together with one saved progress record per ID,
 * and answers finished and unlocked queries. Unlocking reads main mission progress through
 * MissionMainLoader, so that loader's data must be loaded for IfMissionUnlock to give meaningful
 * answers. SaveMissionBranchRealTimeData writes every record back as JSON.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 支线任务：完成主线任务 unlock_main_ID 后解锁（-1 一开始就解锁）
/// </summary>
public class MissionBranchOriData : MissionBaseOriData
{
	public int unlock_main_ID = -1;
}

public class MissionBranchRealData
{
	public int ID;
	public bool hasFinished;
	public bool hasFinishedSpecial1;
	public bool hasFinishedSpecial2;
}

public static class MissionBranchLoader
{
	static Dictionary<int, MissionBranchOriData> oriDatas = new Dictionary<int, MissionBranchOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, MissionBranchRealData> realDatas = new Dictionary<int, MissionBranchRealData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		realDatas.Clear();
		foreach (MissionBranchOriData data in DataTableReader.Read<MissionBranchOriData>("MissionBranch"))
		{
			// Whatever the table says, every branch row is marked as not a main mission.
			data.isMissionMain = false;
			oriDatas[data.ID] = data;
			// A repeated table ID overwrites the dictionaries but is listed twice in kindIDs.
			kindIDs.Add(data.ID);

			string saved = string.Empty;
			GameDataSave.ReadMissionBranchRealTimeData(data.ID, ref saved);
			MissionBranchRealData realData = DataTableReader.ReadSaved<MissionBranchRealData>(saved);
			// No record came back from the save, so progress starts with every flag false.
			if (realData == null)
			{
				realData = new MissionBranchRealData();
				realData.ID = data.ID;
			}
			realDatas[data.ID] = realData;
		}
	}

	public static void SaveMissionBranchRealTimeData()
	{
		foreach (KeyValuePair<int, MissionBranchRealData> pair in realDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveMissionBranchRealTimeData(pair.Key, ref value);
		}
	}

	public static List<int> GetMissionBranchKindIDs()
	{
		return kindIDs;
	}

	public static MissionBranchOriData GetMissionBranchOriData(int ID)
	{
		MissionBranchOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("MissionBranchOriData not found: " + ID);
		return null;
	}

	public static MissionBranchRealData GetMissionBranchRealData(int ID)
	{
		MissionBranchRealData data;
		if (realDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("MissionBranchRealData not found: " + ID);
		return null;
	}

	public static bool IfMissionFinished(int ID)
	{
		MissionBranchRealData data = GetMissionBranchRealData(ID);
		// An unknown ID logs an error and counts as not finished.
		return data != null && data.hasFinished;
	}

	/// <summary>
	/// 解锁它的主线任务完成了
	/// </summary>
	public static bool IfMissionUnlock(int ID)
	{
		MissionBranchOriData data = GetMissionBranchOriData(ID);
		if (data == null)
		{
			return false;
		}
		// Any negative unlock_main_ID unlocks at once, not only -1.
		if (data.unlock_main_ID < 0)
		{
			return true;
		}
		MissionMainRealData mainData = MissionMainLoader.GetMissionMainRealData(data.unlock_main_ID);
		// A main ID with no record logs an error in MissionMainLoader and leaves the branch
		// locked; with unlock_main_ID 3, the branch unlocks once main mission 3 hasFinished.
		return mainData != null && mainData.hasFinished;
	}

	/// <summary>
	/// 已经完成的支线任务数
	/// </summary>
	public static int GetFinishedMissionNum()
	{
		int num = 0;
		foreach (MissionBranchRealData data in realDatas.Values)
		{
			if (data.hasFinished)
			{
				num++;
			}
		}
		return num;
	}
}
