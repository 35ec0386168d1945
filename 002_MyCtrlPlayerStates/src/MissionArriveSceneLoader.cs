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
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (MissionArriveSceneOriData data in DataTableReader.Read<MissionArriveSceneOriData>("MissionArriveScene"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetMissionArriveSceneKindIDs()
	{
		return kindIDs;
	}

	public static MissionArriveSceneOriData GetMissionArriveSceneOriData(int ID)
	{
		MissionArriveSceneOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("MissionArriveSceneOriData not found: " + ID);
		return null;
	}
}
