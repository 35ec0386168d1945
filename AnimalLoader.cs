/*
 * Loads the Animal table into a dictionary keyed by ID and serves rows by ID; LoadData has to run
 * before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 动物（马、狼、鹿、熊、豹、狐狸）
/// </summary>
public class AnimalOriData
{
	public int ID;
	public AnimalType animalType;
	public int max_blood;
	public bool canAttack;
	public int attack;
	public float attack_wait_time;
	public float attack_range;
	public int item_drop = -1;	//DropItem表ID，-1不掉落
	public int must_pick;	//1:必须拾取
	public float run_speed;
	public float walk_speed;
}

public static class AnimalLoader
{
	static Dictionary<int, AnimalOriData> oriDatas = new Dictionary<int, AnimalOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (AnimalOriData data in DataTableReader.Read<AnimalOriData>("Animal"))
		{
			oriDatas[data.ID] = data;
		}
	}

	/// <summary>
	/// An unknown ID logs an error and returns null instead of throwing, so callers must handle
	/// null.
	/// </summary>
	public static AnimalOriData GetAnimalOriData(int ID)
	{
		AnimalOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("AnimalOriData not found: " + ID);
		return null;
	}
}
