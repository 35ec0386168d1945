/*
 * LoadData clears the store and reads every NonTaskAnimal row into a dictionary keyed by ID, plus
 * a list of IDs in read order. LoadData must run before any lookup, and calling it again drops the
 * previous rows. A lookup of an unknown ID logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 没有任务时场景中出现的动物（animal_IDs 至少 max_num 个）
/// </summary>
public class NonTaskAnimalOriData
{
	public int ID;
	public GameScenes appearScene;
	public ScenePosType appearPosType;
	public bool appearWhenTasking;
	public int earliest_time_hour;
	public int latest_time_hour;
	public int min_num;
	public int max_num;
	public List<int> animal_IDs = new List<int>();	//Animal表ID
}

public static class NonTaskAnimalLoader
{
	static Dictionary<int, NonTaskAnimalOriData> oriDatas = new Dictionary<int, NonTaskAnimalOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (NonTaskAnimalOriData data in DataTableReader.Read<NonTaskAnimalOriData>("NonTaskAnimal"))
		{
			oriDatas[data.ID] = data;
			// A repeated ID replaces the earlier row in the dictionary but is appended here again,
			// so it appears twice in the list.
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetNonTaskAnimalKindIDs()
	{
		// Returns the stored list itself, not a copy.
		return kindIDs;
	}

	public static NonTaskAnimalOriData GetNonTaskAnimalOriData(int ID)
	{
		NonTaskAnimalOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("NonTaskAnimalOriData not found: " + ID);
		return null;
	}
}
