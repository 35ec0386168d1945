/*
 * Loads the zombie rows of the "EnemyZombies" table into a dictionary keyed by ID.
 * GetZombiesEnemyOriData returns the matching row, or logs an error and returns null. LoadData
 * must run first, or every lookup misses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 僵尸
/// </summary>
public class EnemyZombiesOriData
{
	public int ID;
	public AnimalType animalType;
	public int max_blood;
	public bool isCrawl;
	public int attack;
	public float attack_wait_time;
	public int item_drop = -1;
	public int must_pick;
	public float run_speed;
	public float walk_speed;
}

public static class EnemyZombiesLoader
{
	static Dictionary<int, EnemyZombiesOriData> oriDatas = new Dictionary<int, EnemyZombiesOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (EnemyZombiesOriData data in DataTableReader.Read<EnemyZombiesOriData>("EnemyZombies"))
		{
			// Rows that share an ID leave only the last one read.
			oriDatas[data.ID] = data;
		}
	}

	public static EnemyZombiesOriData GetZombiesEnemyOriData(int ID)
	{
		EnemyZombiesOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("EnemyZombiesOriData not found: " + ID);
		return null;
	}
}
