/*
 * Loads the "Gun" table, in which each row is one level of one gun kind, and pairs each kind with
 * the player's saved progress. LoadData must run before the getters: it fills the row dictionary,
 * the kind list in table order and each kind's highest level, then reads each kind's saved JSON or
 * builds defaults. Level rows are found by adding the saved level to gun_kind_ID, so kind 100 at
 * level 2 uses row 102. SaveGunRealTimeData writes each kind back as JSON.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 枪械配置（每一行是一把枪的一个等级，ID = gun_kind_ID + level）
/// </summary>
public class GunOriData
{
	public int ID;
	public int gun_kind_ID;
	public int level;
	public string name;
	public int gun_type;		//GunType
	public int gun_src_index;	//MyString.GunName
	public int bullet_ID;		//BulletLoader
	public int bullet_num;		//弹夹容量
	public float reload_time;
	public int attack;
	public float shoot_interval;
	public int own_at_start;	//1:新游戏就拥有
	public int price;
	public int price_type;		//PriceType
	public int upgrade_price;	//升到下一级的价钱（price_type）
	public DropGoodsType upgrade_part;	//升到下一级要的枪械配件
	public int upgrade_part_num;
}

/// <summary>
/// 玩家的枪械实时数据（按 gun_kind_ID 保存）
/// </summary>
public class GunRealtimeData
{
	public int ID;
	public bool isOwned;
	public int level;
	public int bulletsNum;	//弹夹中的子弹
}

public static class GunLoader
{
	static Dictionary<int, GunOriData> oriDatas = new Dictionary<int, GunOriData>();
	static List<int> kindIDs = new List<int>();
	static Dictionary<int, GunRealtimeData> realtimeDatas = new Dictionary<int, GunRealtimeData>();
	static Dictionary<int, int> maxLevels = new Dictionary<int, int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		maxLevels.Clear();
		foreach (GunOriData data in DataTableReader.Read<GunOriData>("Gun"))
		{
			oriDatas[data.ID] = data;
			if (!kindIDs.Contains(data.gun_kind_ID))
			{
				kindIDs.Add(data.gun_kind_ID);
				// The first row of a kind seeds its maximum and later rows can only raise it, so
				// rows may come in any order.
				maxLevels[data.gun_kind_ID] = data.level;
			}
			else
			{
				maxLevels[data.gun_kind_ID] = Mathf.Max(maxLevels[data.gun_kind_ID], data.level);
			}
		}

		realtimeDatas.Clear();
		for (int i = 0; i < kindIDs.Count; i++)
		{
			string saved = string.Empty;
			GameDataSave.ReadGunRealTimeData(kindIDs[i], ref saved);
			GunRealtimeData realData = DataTableReader.ReadSaved<GunRealtimeData>(saved);
			if (realData == null)
			{
				// Defaults come from the row whose ID equals the kind ID, so each kind needs such
				// a row in the table.
				GunOriData oriData = GetGunOriData(kindIDs[i]);
				realData = new GunRealtimeData();
				realData.ID = kindIDs[i];
				realData.level = 0;
				realData.isOwned = oriData.own_at_start == 1;
				// A gun owned from the start begins with a full clip of bullet_num; any other gun
				// begins with none.
				realData.bulletsNum = realData.isOwned ? oriData.bullet_num : 0;
			}
			realtimeDatas[kindIDs[i]] = realData;
		}
	}

	public static void SaveGunRealTimeData()
	{
		foreach (KeyValuePair<int, GunRealtimeData> pair in realtimeDatas)
		{
			string value = LitJson.JsonMapper.ToJson(pair.Value);
			GameDataSave.SaveGunRealTimeData(pair.Key, ref value);
		}
	}

	/// <summary>
	/// 所有枪的种类（每种枪0级的ID）
	/// </summary>
	public static List<int> GetGunKindIDs()
	{
		// Returns the live list, so a caller that changes it changes the loader's kinds.
		return kindIDs;
	}

	public static GunOriData GetGunOriData(int ID)
	{
		GunOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("GunOriData not found: " + ID);
		return null;
	}

	public static GunRealtimeData GetGunRealtimeData(int gunKindID)
	{
		GunRealtimeData data;
		if (realtimeDatas.TryGetValue(gunKindID, out data))
		{
			return data;
		}
		// Also accepts a level row ID: 102 is not a key, but its row names kind 100, so kind 100's
		// data is returned.
		GunOriData oriData = GetGunOriData(gunKindID);
		if (oriData != null && realtimeDatas.TryGetValue(oriData.gun_kind_ID, out data))
		{
			return data;
		}
		Debug.LogError("GunRealtimeData not found: " + gunKindID);
		return null;
	}

	/// <summary>
	/// 玩家拥有的这种枪当前等级的数据
	/// </summary>
	public static GunOriData GetOwnedGunLevelData(int gunKindID)
	{
		GunRealtimeData realData = GetGunRealtimeData(gunKindID);
		GunOriData oriData = GetGunOriData(gunKindID);
		if (realData == null || oriData == null)
		{
			return oriData;
		}
		GunOriData levelData;
		// If the saved level has no matching row, the kind's own row is returned instead.
		if (oriDatas.TryGetValue(oriData.gun_kind_ID + realData.level, out levelData))
		{
			return levelData;
		}
		return oriData;
	}

	public static int GetGunMaxLevel(int gunKindID)
	{
		int level;
		if (maxLevels.TryGetValue(gunKindID, out level))
		{
			return level;
		}
		// Unknown kinds report 0, the same as a kind that has only a level 0 row.
		return 0;
	}

	public static int GetOwnedGunNum()
	{
		int num = 0;
		foreach (GunRealtimeData data in realtimeDatas.Values)
		{
			if (data.isOwned)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// 升到最高等级的枪的数量
	/// </summary>
	public static int GetMaxLevelGunNum()
	{
		int num = 0;
		foreach (GunRealtimeData data in realtimeDatas.Values)
		{
			// Requiring a maximum above 0 keeps single-level kinds out of the count.
			if (data.isOwned && data.level >= GetGunMaxLevel(data.ID) && GetGunMaxLevel(data.ID) > 0)
			{
				num++;
			}
		}
		return num;
	}
}
