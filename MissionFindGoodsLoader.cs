/*
 * Keeps the "MissionFindGoods" rows keyed by ID. LoadData drops any earlier rows first, and
 * GetMissionFindGoodsOriData returns null with an error log for an ID not in the table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务小阶段：找马/找Npc/找物品（goods_ID：找马时是Animal表ID，找物品时是Collectable表ID，找Npc时是NonTaskNpc表ID）
/// </summary>
public class MissionFindGoodsOriData
{
	public int ID;
	public GameScenes gameScene;
	public ScenePosType scenePosType;
	public int goods_ID;
	/// <summary>
	/// hasEnemy and kill_enemy_id are separate columns, and nothing in this loader checks that they
	/// agree.
	/// </summary>
	public bool hasEnemy;
	public int kill_enemy_id = -1;	//MissionKillEnemy表ID
}

public static class MissionFindGoodsLoader
{
	static Dictionary<int, MissionFindGoodsOriData> oriDatas = new Dictionary<int, MissionFindGoodsOriData>();

	public static void LoadData()
	{
		oriDatas.Clear();
		foreach (MissionFindGoodsOriData data in DataTableReader.Read<MissionFindGoodsOriData>("MissionFindGoods"))
		{
			oriDatas[data.ID] = data;
		}
	}

	public static MissionFindGoodsOriData GetMissionFindGoodsOriData(int ID)
	{
		MissionFindGoodsOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("MissionFindGoodsOriData not found: " + ID);
		return null;
	}
}
