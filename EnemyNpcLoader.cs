/*
 * Loads the bandit rows of the "EnemyNpc" table into a dictionary keyed by ID and into a list of
 * IDs kept in read order. LoadData clears both first, so calling it again reloads the table
 * instead of adding to it. Both lookups see empty data until LoadData has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敌人（强盗）
/// </summary>
public class EnemyNpcOriData
{
	public int ID;
	public AnimalType animalType;
	public int max_blood;
	public bool isUsingGun;
	public int gun_ID = -1;	//Gun表ID
	public int knife_ID = -1;	//Knife表ID，-1没有刀
	public int horse_ID = -1;	//Animal表ID，-1不骑马
	public int bullet_num;
	public int attack;
	public float shoot_time;
	public float hit_rate;
	public int item_drop = -1;	//DropItem表ID
	public int must_pick;
	public float run_speed;
	public float walk_speed;
}

public static class EnemyNpcLoader
{
	static Dictionary<int, EnemyNpcOriData> oriDatas = new Dictionary<int, EnemyNpcOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (EnemyNpcOriData data in DataTableReader.Read<EnemyNpcOriData>("EnemyNpc"))
		{
			// A repeated ID replaces the earlier row in the dictionary, but it is added to kindIDs
			// again, so the list can hold the same ID twice.
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetNPCenemyKindIDs()
	{
		// The loader's own list is returned, not a copy, so a caller that edits it changes what
		// later callers get.
		return kindIDs;
	}

	public static EnemyNpcOriData GetNPCenemyOriData(int ID)
	{
		EnemyNpcOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		// An unknown ID logs an error and returns null, so callers need a null check.
		Debug.LogError("EnemyNpcOriData not found: " + ID);
		return null;
	}
}
