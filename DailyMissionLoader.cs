/*
 * Tracks daily missions through a static table of definitions and one saved record. The record
 * holds today's chosen missions, their reward flags and per-day activity counters. LoadData reads
 * both, then CheckNewDay replaces the record when its stored day is not today. That zeroes every
 * counter and draws up to MissionNumPerDay missions at random without repeats.
 * GetDailyMissionRealtimeData repeats the day check on every access, so a session that runs past
 * midnight rolls over. IsDailyMissionFinished compares a mission's counter with its target and
 * leaves the result in the shared progress and labelProgress fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每日任务：每天从表中随机选出几个，当天完成 des_num 次可领取奖励
/// </summary>
public class DailyMissionOriData
{
	public int ID;
	public DailyMissionType dailyMissionType;
	public int des_num;
	public int reward_gold;
	public int reward_gem;
	public string description;
}

/// <summary>
/// 今天的每日任务和今天的统计（每天清零）
/// </summary>
public class DailyMissionRealtimeData
{
	/// <summary>
	/// -1 never equals GetToday, so a fresh record always triggers a new-day draw.
	/// </summary>
	public int day = -1;
	/// <summary>
	/// This list and hasReward are parallel: CheckNewDay adds one false flag for each mission it
	/// picks, so index i of each refers to the same mission.
	/// </summary>
	public List<int> curMissionID = new List<int>();
	public List<bool> hasReward = new List<bool>();

	public int PlayShootNum;
	public int PlayDrawNum;
	public int PlayRiderNum;
	public int PlayDartsNum;
	public int PlayBlackjackNum;
	public int FinishMainMissionNum;
	public int FinishSideMissionNum;
	public int KillEnemyNum;
	public int KillZombieNum;
	public int KillMonsterNum;
	public int OpenWoodenNum;
	public int OpenBronzeNum;
	public int OpenSilverNum;
	public int OpenGoldenNum;
	public int hasSpendGold;
	public int hasSpendGem;

	/// <summary>
	/// 任务中杀死一个敌人
	/// </summary>
	public void CalculateEnemy(PlayerBase player)
	{
		if (player == null)
		{
			return;
		}
		// Cowboy, NPC and Lady models count as enemies, zombies as zombies, and both ogre types as
		// monsters. Any other model type is not counted.
		switch (player.m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
			case ModelBonesType.Lady:
				KillEnemyNum++;
				break;
			case ModelBonesType.Zombies:
				KillZombieNum++;
				break;
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
				KillMonsterNum++;
				break;
		}
	}

	public void AddOpenBox(BoxType boxType)
	{
		switch (boxType)
		{
			case BoxType.Wooden:
				OpenWoodenNum++;
				break;
			case BoxType.Bronze:
				OpenBronzeNum++;
				break;
			case BoxType.Silver:
				OpenSilverNum++;
				break;
			case BoxType.Gold:
				OpenGoldenNum++;
				break;
		}
	}

	/// <summary>
	/// Maps a mission type to its counter. A type with no counter here reads as 0, so a mission of
	/// that type can only finish if its des_num is 0 or less.
	/// </summary>
	public int GetCurNum(DailyMissionType type)
	{
		switch (type)
		{
			case DailyMissionType.play_shoot:
				return PlayShootNum;
			case DailyMissionType.play_draw:
				return PlayDrawNum;
			case DailyMissionType.play_rider:
				return PlayRiderNum;
			case DailyMissionType.play_darts:
				return PlayDartsNum;
			case DailyMissionType.play_blackjack:
				return PlayBlackjackNum;
			case DailyMissionType.complete_main:
				return FinishMainMissionNum;
			case DailyMissionType.complete_side:
				return FinishSideMissionNum;
			case DailyMissionType.kill_enemy:
				return KillEnemyNum;
			case DailyMissionType.kill_zombie:
				return KillZombieNum;
			case DailyMissionType.kill_monster:
				return KillMonsterNum;
			case DailyMissionType.open_wooden:
				return OpenWoodenNum;
			case DailyMissionType.open_bronze:
				return OpenBronzeNum;
			case DailyMissionType.open_silver:
				return OpenSilverNum;
			case DailyMissionType.open_golden:
				return OpenGoldenNum;
			case DailyMissionType.spend_gold:
				return hasSpendGold;
			case DailyMissionType.spend_gem:
				return hasSpendGem;
		}
		return 0;
	}
}

public static class DailyMissionLoader
{
	/// <summary>
	/// 每天的任务数
	/// </summary>
	public const int MissionNumPerDay = 3;

	static Dictionary<int, DailyMissionOriData> oriDatas = new Dictionary<int, DailyMissionOriData>();
	static List<int> kindIDs = new List<int>();
	static DailyMissionRealtimeData realtimeData;

	/// <summary>
	/// 最近一次 IsDailyMissionFinished 的进度（0-1）和进度文字（cur/des）
	/// </summary>
	public static float progress;
	public static string labelProgress = string.Empty;

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		foreach (DailyMissionOriData data in DataTableReader.Read<DailyMissionOriData>("DailyMission"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}

		string saved = string.Empty;
		GameDataSave.ReadDailyMissionData(ref saved);
		realtimeData = DataTableReader.ReadSaved<DailyMissionRealtimeData>(saved);
		if (realtimeData == null)
		{
			realtimeData = new DailyMissionRealtimeData();
		}
		CheckNewDay();
	}

	public static void SaveDailyMissionRealTimeData()
	{
		if (realtimeData == null)
		{
			return;
		}
		string value = LitJson.JsonMapper.ToJson(realtimeData);
		GameDataSave.SaveDailyMissionData(ref value);
	}

	public static int GetToday()
	{
		System.DateTime now = System.DateTime.Now;
		// Encodes the local date as year*1000 + DayOfYear, so day 45 gives year*1000 + 45.
		// DayOfYear never exceeds 366, so two different days never produce the same number.
		return now.Year * 1000 + now.DayOfYear;
	}

	/// <summary>
	/// 新的一天：重新选出今天的任务，统计清零
	/// </summary>
	public static void CheckNewDay()
	{
		int today = GetToday();
		if (realtimeData.day == today)
		{
			return;
		}
		// The whole record is replaced rather than reset, which drops the old missions, reward
		// flags and counters together.
		realtimeData = new DailyMissionRealtimeData();
		realtimeData.day = today;

		// Drawing from a copy and removing each pick prevents duplicates. If the table has fewer
		// than MissionNumPerDay rows, all of them are chosen.
		List<int> pool = new List<int>(kindIDs);
		while (realtimeData.curMissionID.Count < MissionNumPerDay && pool.Count > 0)
		{
			int index = Random.Range(0, pool.Count);
			realtimeData.curMissionID.Add(pool[index]);
			realtimeData.hasReward.Add(false);
			pool.RemoveAt(index);
		}
	}

	public static DailyMissionOriData GetDailyMissionOriData(int ID)
	{
		DailyMissionOriData data;
		if (oriDatas.TryGetValue(ID, out data))
		{
			return data;
		}
		Debug.LogError("DailyMissionOriData not found: " + ID);
		return null;
	}

	public static DailyMissionRealtimeData GetDailyMissionRealtimeData()
	{
		if (realtimeData == null)
		{
			realtimeData = new DailyMissionRealtimeData();
		}
		CheckNewDay();
		return realtimeData;
	}

	/// <summary>
	/// 今天的这个任务完成了没有（同时更新 progress 和 labelProgress）
	/// </summary>
	public static bool IsDailyMissionFinished(int ID)
	{
		DailyMissionOriData oriData = GetDailyMissionOriData(ID);
		if (oriData == null)
		{
			progress = 0;
			labelProgress = string.Empty;
			return false;
		}
		// The count is capped at des_num so progress never exceeds 1. For example, 7 kills against
		// a des_num of 5 gives 5, a progress of 1 and the label "5/5".
		int curNum = Mathf.Min(GetDailyMissionRealtimeData().GetCurNum(oriData.dailyMissionType), oriData.des_num);
		// A des_num of 0 or less counts as full progress instead of dividing by zero.
		progress = oriData.des_num > 0 ? (float)curNum / (float)oriData.des_num : 1f;
		labelProgress = curNum.ToString() + "/" + oriData.des_num.ToString();
		return curNum >= oriData.des_num;
	}
}
