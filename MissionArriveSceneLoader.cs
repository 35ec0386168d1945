/*
 * Holds the "MissionArriveScene" rows by ID for lookup. LoadData empties the dictionary and
 * refills it, and a repeated ID keeps its last row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务小阶段：进入场景
/// </summary>
public class MissionArriveSceneOriData
{
	public int ID;
	public GameScenes gameScene;
}

public static class MissionArriveSceneLoader
{
	static Dictionary<int, MissionArriveSceneOriData> oriDatas = new Dictionary<int, MissionArriveSceneOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (MissionArriveSceneOriData data in DataTableReader.Read<MissionArriveSceneOriData>("MissionArriveScene"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static MissionArriveSceneOriData GetMissionArriveSceneOriData(int ID)
	{
		MissionArriveSceneOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// A missing ID is logged as an error and gives null rather than throwing.
		Debug.LogError("MissionArriveSceneOriData not found: " + ID);
		return null;
	}
}
