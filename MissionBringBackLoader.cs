/*
 * Stores the "MissionBringBack" rows by ID after LoadData clears and refills the dictionary.
 * Lookups log and return null for IDs the table lacks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务小阶段：把物品/马/Npc带回来
/// </summary>
public class MissionBringBackOriData
{
	public int ID;
	public GameScenes gameScene;	//带回的场景
	public ScenePosType scenePosType;	//带回的位置
	public bool hasEnemy;
	public int kill_enemy_id = -1;	//MissionKillEnemy表ID
}

public static class MissionBringBackLoader
{
	static Dictionary<int, MissionBringBackOriData> oriDatas = new Dictionary<int, MissionBringBackOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (MissionBringBackOriData data in DataTableReader.Read<MissionBringBackOriData>("MissionBringBack"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static MissionBringBackOriData GetMissionBringBackOriData(int ID)
	{
		MissionBringBackOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// Null means the stage ID is not in the table, and callers decide how to handle that.
		Debug.LogError("MissionBringBackOriData not found: " + ID);
		return null;
	}
}
