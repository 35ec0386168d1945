/*
 * LoadData reads the NonTaskNonPermanentNpc table into a dictionary by ID and a list of IDs in
 * read order, discarding anything loaded before. The getters then serve rows from memory. An
 * unknown ID logs an error and returns null, so callers must check the result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景中走动的路人（npc_must_IDs 必出，npc_optional_IDs 随机选，都是 NonTaskNpc 表ID）
/// </summary>
public class NonTaskNonPermanentNpcOriData
{
	public int ID;
	public GameScenes appearScene;
	public bool appearWhenTasking;
	public int min_num;
	public int max_num;
	public List<int> npc_must_IDs = new List<int>();
	public List<int> npc_optional_IDs = new List<int>();
}

public static class NonTaskNonPermanentNpcLoader
{
	static Dictionary<int, NonTaskNonPermanentNpcOriData> oriDatas = new Dictionary<int, NonTaskNonPermanentNpcOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (NonTaskNonPermanentNpcOriData data in DataTableReader.Read<NonTaskNonPermanentNpcOriData>("NonTaskNonPermanentNpc"))
		{
			oriDatas[data.ID] = data;
			// An ID repeated in the table replaces the earlier row in the dictionary yet is added
			// to this list a second time.
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetNPCenemyKindIDs()
	{
		// This is the stored list, not a copy; changing it changes later results.
		return kindIDs;
	}

	public static NonTaskNonPermanentNpcOriData GetNPCenemyOriData(int ID)
	{
		NonTaskNonPermanentNpcOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("NonTaskNonPermanentNpcOriData not found: " + ID);
		return null;
	}
}
