/*
 * LoadData empties both stores and refills them from the NonTaskPermanentNpc table: a dictionary
 * by ID for lookups and a list of IDs in read order for iteration. Asking for an ID that was not
 * loaded logs an error and yields null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景中固定位置的Npc
/// </summary>
public class NonTaskPermanentNpcOriData
{
	public int ID;
	public GameScenes appearScene;
	public ScenePosType appearPosType;
	public bool appearWhenTasking;
	public int animal_ID;	//NonTaskNpc表ID
	public AnimalType animalType;
}

public static class NonTaskPermanentNpcLoader
{
	static Dictionary<int, NonTaskPermanentNpcOriData> oriDatas = new Dictionary<int, NonTaskPermanentNpcOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (NonTaskPermanentNpcOriData data in DataTableReader.Read<NonTaskPermanentNpcOriData>("NonTaskPermanentNpc"))
		{
			oriDatas[data.ID] = data;
			// A duplicate ID overwrites the dictionary entry but is listed twice here.
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetNonTaskPermanentNpcKindIDs()
	{
		// The live list is returned, not a copy.
		return kindIDs;
	}

	public static NonTaskPermanentNpcOriData GetNonTaskPermanentNpcOriData(int ID)
	{
		NonTaskPermanentNpcOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("NonTaskPermanentNpcOriData not found: " + ID);
		return null;
	}
}
