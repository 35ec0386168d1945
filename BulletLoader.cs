/*
 * Loads the Bullet table and, on a first install, writes each bullet type's starting count and
 * starting carry limit to the save. Rows are found either by ID or by scanning for a bullet type.
 * The current limit comes from the save, and CanExpand compares it with the row's max_capacity.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletOriData
{
	public int ID;
	public string name;
	public int bullet_type;		//BulletType
	public int init_num;		//新游戏时的子弹数
	public int init_max_num;	//新游戏时的携带上限
	public int max_capacity;	//携带上限最多能扩充到
	public int expand_num;		//每次扩充增加的上限
	public int buy_num;			//每次购买的数量
	public int price;
	public int price_type;		//PriceType
}

public static class BulletLoader
{
	static Dictionary<int, BulletOriData> oriDatas = new Dictionary<int, BulletOriData>();
	static List<int> kindIDs = new List<int>();

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (BulletOriData data in DataTableReader.Read<BulletOriData>("Bullet"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}

		//新游戏：子弹从配置开始
		if (GameDataSave.FirstInstallGame)
		{
			// Each row is matched on bullet_type, and rows of any other type write nothing. A
			// later row of the same type overwrites the values saved by an earlier one.
			for (int i = 0; i < kindIDs.Count; i++)
			{
				BulletOriData data = oriDatas[kindIDs[i]];
				switch ((BulletType)data.bullet_type)
				{
					case BulletType.Pistol:
						GameDataSave.SavePistolBullet(data.init_num);
						GameDataSave.SavePistolBulletMax(data.init_max_num);
						break;
					case BulletType.Shotgun:
						GameDataSave.SaveShotgunBullet(data.init_num);
						GameDataSave.SaveShotgunBulletMax(data.init_max_num);
						break;
					case BulletType.Rilfe:
						GameDataSave.SaveRilfeBullet(data.init_num);
						GameDataSave.SaveRilfeBulletMax(data.init_max_num);
						break;
				}
			}
		}
	}

	public static List<int> GetBulletKindIDs()
	{
		return kindIDs;
	}

	public static BulletOriData GetBulletOriData(int ID)
	{
		BulletOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("BulletOriData not found: " + ID);
		return null;
	}

	public static BulletOriData GetBulletOriData(BulletType bulletType)
	{
		// A linear scan that returns the first row whose bullet_type matches; when nothing matches
		// it logs an error and returns null.
		foreach (BulletOriData data in oriDatas.Values)
		{
			if (data.bullet_type == (int)bulletType)
			{
				return data;
			}
		}
		Debug.LogError("BulletOriData not found: " + bulletType);
		return null;
	}

	/// <summary>
	/// 当前的携带上限
	/// </summary>
	public static int GetBulletMaxNum(BulletType bulletType)
	{
		switch (bulletType)
		{
			case BulletType.Pistol:
				return GameDataSave.PistolBulletMax;
			case BulletType.Shotgun:
				return GameDataSave.ShotgunBulletMax;
			case BulletType.Rilfe:
				return GameDataSave.RilfeBulletMax;
		}
		// Any type other than the three listed has a limit of 0.
		return 0;
	}

	/// <summary>
	/// 携带上限还能不能扩充
	/// </summary>
	public static bool CanExpand(BulletType bulletType)
	{
		BulletOriData data = GetBulletOriData(bulletType);
		if (data == null)
		{
			return false;
		}
		// Example: a limit of 60 with max_capacity 120 can still expand. A missing row returns
		// false.
		return GetBulletMaxNum(bulletType) < data.max_capacity;
	}
}
