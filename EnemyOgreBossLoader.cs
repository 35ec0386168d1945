/*
 * Loads the ogre boss rows of the "EnemyOgreBoss" table into a dictionary keyed by ID. LoadData
 * clears the dictionary first, so a second call reloads the table rather than adding to it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 食人魔首领
/// </summary>
public class EnemyOgreBossOriData
{
	public int ID;
	public AnimalType animalType;
	public int max_blood;
	public int attack;
	public float attack_wait_time;
	public int item_drop = -1;
	public int must_pick;
	public float run_speed;
	public float walk_speed;
}

public static class EnemyOgreBossLoader
{
	static Dictionary<int, EnemyOgreBossOriData> oriDatas = new Dictionary<int, EnemyOgreBossOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (EnemyOgreBossOriData data in DataTableReader.Read<EnemyOgreBossOriData>("EnemyOgreBoss"))
		{
			// When two rows share an ID, the one read later replaces the earlier one.
			oriDatas[data.ID] = data;
		}
	}

	public static EnemyOgreBossOriData GetOgreBossOriData(int ID)
	{
		EnemyOgreBossOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// An unknown ID logs an error and returns null instead of throwing.
		Debug.LogError("EnemyOgreBossOriData not found: " + ID);
		return null;
	}
}
