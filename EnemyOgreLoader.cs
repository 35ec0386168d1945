/*
 * Follows the same pattern as the boss loader, but for the "EnemyOgre" table. LoadData clears and
 * refills a dictionary keyed by ID, and GetOgreOriData reads rows from it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 食人魔
/// </summary>
public class EnemyOgreOriData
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

public static class EnemyOgreLoader
{
	static Dictionary<int, EnemyOgreOriData> oriDatas = new Dictionary<int, EnemyOgreOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (EnemyOgreOriData data in DataTableReader.Read<EnemyOgreOriData>("EnemyOgre"))
		{
			// Rows with duplicate IDs keep only the last one read.
			oriDatas[data.ID] = data;
		}
	}

	public static EnemyOgreOriData GetOgreOriData(int ID)
	{
		EnemyOgreOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// Missing IDs log an error and return null rather than throwing.
		Debug.LogError("EnemyOgreOriData not found: " + ID);
		return null;
	}
}
