/*
 * Loads the "MissionKillEnemy" rows into a dictionary by ID; the find and bring-back stage rows
 * point here through their kill_enemy_id fields. LoadData replaces any earlier contents, and a
 * missing ID gives null after an error log.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务小阶段：击杀敌人（enemyTypes[i] 对应表中的 enemy_IDs[i]）
/// </summary>
public class MissionKillEnemyOriData
{
	public int ID;
	public GameScenes gameScene;
	public ScenePosType scenePosType;	//敌人出现的位置
	public List<ModelBonesType> enemyTypes = new List<ModelBonesType>();
	public List<int> enemy_IDs = new List<int>();	//EnemyNpc/EnemyZombies/EnemyOgre/EnemyOgreBoss/Animal 表的ID
	public float mission_limited_time;	//限时（秒），0为不限时
	public float wait_time;	//上一阶段完成后等待多久出现敌人
}

public static class MissionKillEnemyLoader
{
	static Dictionary<int, MissionKillEnemyOriData> oriDatas = new Dictionary<int, MissionKillEnemyOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (MissionKillEnemyOriData data in DataTableReader.Read<MissionKillEnemyOriData>("MissionKillEnemy"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static MissionKillEnemyOriData GetMissionKillEnemyOriData(int ID)
	{
		MissionKillEnemyOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// Callers get null for IDs missing from the table and must check it before reading the
		// enemy lists.
		Debug.LogError("MissionKillEnemyOriData not found: " + ID);
		return null;
	}
}
