/*
 * Reads the "MissionArriveDes" table into a dictionary keyed by ID. LoadData clears it first, so
 * calling it again reloads rather than appends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务小阶段：到达地点
/// </summary>
public class MissionArriveDesOriData
{
	public int ID;
	public GameScenes gameScene;
	public ScenePosType scenePosType;
}

public static class MissionArriveDesLoader
{
	static Dictionary<int, MissionArriveDesOriData> oriDatas = new Dictionary<int, MissionArriveDesOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (MissionArriveDesOriData data in DataTableReader.Read<MissionArriveDesOriData>("MissionArriveDes"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static MissionArriveDesOriData GetMissionArriveDesOriData(int ID)
	{
		MissionArriveDesOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// An unknown ID is logged as an error and yields null, so callers must check the result.
		Debug.LogError("MissionArriveDesOriData not found: " + ID);
		return null;
	}
}
