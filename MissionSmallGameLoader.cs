/*
 * Keeps the "MissionSmallGame" rows keyed by ID. LoadData clears and refills the dictionary, so a
 * repeated ID keeps its last row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务小阶段：小游戏竞赛
/// </summary>
public class MissionSmallGameOriData
{
	public int ID;
	public GameScenes gameScene;
	public MiniGameType miniGameType;
	public int finish_time;	//完成条件（赢的局数/轮数）
}

public static class MissionSmallGameLoader
{
	static Dictionary<int, MissionSmallGameOriData> oriDatas = new Dictionary<int, MissionSmallGameOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (MissionSmallGameOriData data in DataTableReader.Read<MissionSmallGameOriData>("MissionSmallGame"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static MissionSmallGameOriData GetMissionSmallGameOriData(int ID)
	{
		MissionSmallGameOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// An unknown ID is logged as an error, and null is returned.
		Debug.LogError("MissionSmallGameOriData not found: " + ID);
		return null;
	}
}
