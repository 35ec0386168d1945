/*
 * Holds the player's default loadout, read from the first row of the "MyPlayer" table, and the
 * live loadout and health. LoadData restores the live data from the save. With no save, it seeds
 * the live data from the defaults at full health. Both getters return the shared instances, so
 * edits made by callers to the realtime object are what SaveMyPlayerRealtimeData writes out as
 * JSON. The getters return null until LoadData has run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家新游戏时的装备和属性
/// </summary>
public class MyPlayerOriData
{
	public int head_ID;		//ClothesLoader
	public int body_ID;
	public int pant_ID;
	public int gun_kind_ID;	//GunLoader
	public int pistol_ID;
	public int knife_ID;	//KnifeLoader
	public int horse_ID;	//HorseLoader
	public bool isUsingGun;
	public int max_blood;
}

/// <summary>
/// 玩家当前的装备和血量
/// </summary>
public class MyPlayerRealtimeData
{
	public int head_ID;
	public int body_ID;
	public int pant_ID;
	public int gun_kind_ID;
	public int pistol_ID;
	public int knife_ID;
	public int horse_ID;
	public bool isUsingGun;
	public int max_blood;
	public int current_blood;
}

public static class MyPlayerLoader
{
	static MyPlayerOriData oriData;
	static MyPlayerRealtimeData realtimeData;

	public static void LoadData()
	{
		List<MyPlayerOriData> rows = DataTableReader.Read<MyPlayerOriData>("MyPlayer");
		// Only the first row is used. An empty table gives a default object with every field at
		// zero or false.
		oriData = rows.Count > 0 ? rows[0] : new MyPlayerOriData();

		string saved = string.Empty;
		GameDataSave.ReadMyPlayerRealTimeData(ref saved);
		realtimeData = DataTableReader.ReadSaved<MyPlayerRealtimeData>(saved);
		if (realtimeData == null)
		{
			realtimeData = new MyPlayerRealtimeData();
			realtimeData.head_ID = oriData.head_ID;
			realtimeData.body_ID = oriData.body_ID;
			realtimeData.pant_ID = oriData.pant_ID;
			realtimeData.gun_kind_ID = oriData.gun_kind_ID;
			realtimeData.pistol_ID = oriData.pistol_ID;
			realtimeData.knife_ID = oriData.knife_ID;
			realtimeData.horse_ID = oriData.horse_ID;
			realtimeData.isUsingGun = oriData.isUsingGun;
			realtimeData.max_blood = oriData.max_blood;
			// A new game starts at full health.
			realtimeData.current_blood = oriData.max_blood;
		}
	}

	public static void SaveMyPlayerRealtimeData()
	{
		// Does nothing before LoadData has created the realtime data.
		if (realtimeData == null)
		{
			return;
		}
		string value = LitJson.JsonMapper.ToJson(realtimeData);
		GameDataSave.SaveMyPlayerRealTimeData(ref value);
	}

	public static MyPlayerOriData GetMyPlayerOriData()
	{
		return oriData;
	}

	public static MyPlayerRealtimeData GetMyPlayerRealtimeData()
	{
		return realtimeData;
	}
}
