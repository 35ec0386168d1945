/*
 * Loads the quick-draw duel table into a static dictionary keyed by ID, plus an ID list in row
 * order. Each row holds one round's opponent timing ranges for idling, moving and shooting, and
 * the reward multiplier. LoadData must run before the getters, and an unknown ID logs an error and
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对枪：每一轮对手的节奏和赢的倍数（5行）
/// </summary>
public class DrawGameOriData
{
	public int ID;
	public float idle_min_time;
	public float idle_max_time;
	public int move_min_step;
	public int move_max_step;
	public int move_min_num;
	public int move_max_num;
	public float shoot_min_time;
	public float shoot_max_time;
	public float reward;	//赢到这一轮的倍数
}

public static class DrawGameLoader
{
	static Dictionary<int, DrawGameOriData> oriDatas = new Dictionary<int, DrawGameOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (DrawGameOriData data in DataTableReader.Read<DrawGameOriData>("DrawGame"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}
	}

	public static List<int> GetDrawGameKindIDs()
	{
		return kindIDs;
	}

	public static DrawGameOriData GetDrawGameOriData(int ID)
	{
		DrawGameOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("DrawGameOriData not found: " + ID);
		return null;
	}
}
