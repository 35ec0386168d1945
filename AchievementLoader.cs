/*
 * Tracks achievement progress: AchievementOriData rows describe each level of each
 * AchievementType, and AchievementRealtimeData holds the saved counters and the IDs of claimed
 * levels. AchievementLoader ties the two together. LoadData has to run first: it fills the table
 * and restores the counters from the save string, or starts fresh when nothing comes back.
 * GetAchievementState picks the lowest unclaimed level of a type and writes its ID, rewards,
 * current count and target into public static fields that hold only the latest call's result.
 * SetReward marks that level claimed, so the next query moves on to the following level, and
 * SaveAchievementRealTimeData writes everything back as JSON.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 成就：每种成就（AchievementType）分几级，计数达到 des_num 就可以领取这一级的奖励，领过之后下一级开始
/// </summary>
public class AchievementOriData
{
	public int ID;
	public AchievementType achievementType;
	public int level;
	public string title;
	public string describe;
	public int des_num;
	public int reward_gold;
	public int reward_gem;
}

/// <summary>
/// 成就的统计和已领取的成就ID
/// </summary>
public class AchievementRealtimeData
{
	public int kill_man;
	public int kill_zombie;
	public int kill_monster;
	public int kill_animal;
	public int earn_gold;
	public int earn_gem;
	public int spend_gold;
	public int spend_gem;
	public int collect_whisky_num;
	public int play_shoot_num;
	public int finish_shoot_in_10_round;
	public int play_draw_num;
	public int finish_draw_than_5_round;
	public int play_ride_num;
	public int get_ride_gold_num;
	public int play_dart_num;
	public int finish_dart_in_2_round;
	public int play_blackjack_num;
	public int get_blackjack_num;

	/// <summary>
	/// IDs of achievement levels whose reward was claimed, one entry per level. GetCurrentLevelData
	/// skips these rows, and SetReward appends to the list.
	/// </summary>
	public List<int> rewardedIDs = new List<int>();

	/// <summary>
	/// 杀死一个敌人或动物
	/// </summary>
	public void CalculateKillEnemy(ModelBonesType modelType)
	{
		// Human types, zombies, ogres and animals each feed one counter; any other model type
		// changes nothing.
		switch (modelType)
		{
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
			case ModelBonesType.Lady:
				kill_man++;
				break;
			case ModelBonesType.Zombies:
				kill_zombie++;
				break;
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
				kill_monster++;
				break;
			case ModelBonesType.Horse:
			case ModelBonesType.Cheetah:
			case ModelBonesType.Bear:
			case ModelBonesType.Wolf:
			case ModelBonesType.Deer:
			case ModelBonesType.Eagle:
			case ModelBonesType.Fox:
				kill_animal++;
				break;
		}
	}

	/// <summary>
	/// Most types read a counter stored in this object. Chest, ownership, mission, max-level-gun
	/// and tutorial types instead ask other loaders or the save at call time, so they are never
	/// counted here. A type with no case returns 0.
	/// </summary>
	public int GetCurNum(AchievementType type)
	{
		switch (type)
		{
			case AchievementType.kill_man:
				return kill_man;
			case AchievementType.kill_zombie:
				return kill_zombie;
			case AchievementType.kill_monster:
				return kill_monster;
			case AchievementType.earn_gold:
				return earn_gold;
			case AchievementType.earn_gem:
				return earn_gem;
			case AchievementType.spend_gold:
				return spend_gold;
			case AchievementType.spend_gem:
				return spend_gem;
			case AchievementType.open_chest_num:
				// Chest openings are the sum over all chest types, and the count is 0 while
				// BoxLoader has no realtime data.
				return BoxLoader.GetBoxRealtimeData() != null ? BoxLoader.GetBoxRealtimeData().GetSumOpenNum() : 0;
			case AchievementType.own_gun_num:
				return GunLoader.GetOwnedGunNum();
			case AchievementType.own_knife_num:
				return KnifeLoader.GetOwnedKnifeNum();
			case AchievementType.own_suit_num:
				return ClothesLoader.GetOwnedSuitNum();
			case AchievementType.own_horse_num:
				return HorseLoader.GetOwnedHorseNum();
			case AchievementType.finish_main_mission_id:
				return MissionMainLoader.GetFinishedMissionNum();
			case AchievementType.finish_side_mission_id:
				return MissionBranchLoader.GetFinishedMissionNum();
			case AchievementType.collect_whisky_num:
				return collect_whisky_num;
			case AchievementType.play_shoot_num:
				return play_shoot_num;
			case AchievementType.finish_shoot_in_10_round:
				return finish_shoot_in_10_round;
			case AchievementType.play_draw_num:
				return play_draw_num;
			case AchievementType.finish_draw_than_5_round:
				return finish_draw_than_5_round;
			case AchievementType.play_ride_num:
				return play_ride_num;
			case AchievementType.get_ride_gold_num:
				return get_ride_gold_num;
			case AchievementType.play_dart_num:
				return play_dart_num;
			case AchievementType.finish_dart_in_2_round:
				return finish_dart_in_2_round;
			case AchievementType.play_blackjack_num:
				return play_blackjack_num;
			case AchievementType.get_blackjack_num:
				return get_blackjack_num;
			case AchievementType.kill_animal:
				return kill_animal;
			case AchievementType.upgrade_gun_max_level_num:
				return GunLoader.GetMaxLevelGunNum();
			case AchievementType.finish_guide:
				// The tutorial type can only report 0 or 1.
				return GameDataSave.HasPlayedTutorial ? 1 : 0;
		}
		return 0;
	}
}

public static class AchievementLoader
{
	static Dictionary<int, AchievementOriData> oriDatas = new Dictionary<int, AchievementOriData>();
	/// <summary>
	/// Row IDs in table order; GetCurrentLevelData scans this list to gather every level of one
	/// type.
	/// </summary>
	static List<int> kindIDs = new List<int>();
	static AchievementRealtimeData realtimeData;

	//最近一次 GetAchievementState 的成就（当前这一级）
	public static int ID;
	public static int rewardGold;
	public static int rewardGem;
	/// <summary>
	/// Progress count from the latest query. It is capped at desNum unless that level is already
	/// claimed, and it stays uncapped when no level was found.
	/// </summary>
	public static int curNum;
	public static int desNum;

	public static void LoadData()
	{
		oriDatas.Clear();
		kindIDs.Clear();
		// Rows are keyed by ID, so a repeated ID replaces the earlier dictionary entry while still
		// being appended to kindIDs again.
		foreach (AchievementOriData data in DataTableReader.Read<AchievementOriData>("Achievement"))
		{
			oriDatas[data.ID] = data;
			kindIDs.Add(data.ID);
		}

		string saved = string.Empty;
		GameDataSave.ReadAchievementData(ref saved);
		// When the reader returns null, the player starts with zeroed counters and nothing
		// claimed.
		realtimeData = DataTableReader.ReadSaved<AchievementRealtimeData>(saved);
		if (realtimeData == null)
		{
			realtimeData = new AchievementRealtimeData();
		}
	}

	public static void SaveAchievementRealTimeData()
	{
		if (realtimeData == null)
		{
			return;
		}
		// The whole object is serialised, including rewardedIDs.
		string value = LitJson.JsonMapper.ToJson(realtimeData);
		GameDataSave.SaveAchievementData(ref value);
	}

	/// <summary>
	/// Creates empty data on demand, so callers get a non-null object even before LoadData has run.
	/// </summary>
	public static AchievementRealtimeData GetAchievementRealtimeData()
	{
		if (realtimeData == null)
		{
			realtimeData = new AchievementRealtimeData();
		}
		return realtimeData;
	}

	/// <summary>
	/// 这种成就当前的一级：第一个还没领取奖励的等级，全部领过了就是最高一级
	/// </summary>
	static AchievementOriData GetCurrentLevelData(int achievementType)
	{
		AchievementOriData current = null;
		AchievementOriData last = null;
		for (int i = 0; i < kindIDs.Count; i++)
		{
			AchievementOriData data = oriDatas[kindIDs[i]];
			if ((int)data.achievementType != achievementType)
			{
				continue;
			}
			if (last == null || data.level > last.level)
			{
				last = data;
			}
			// Keeps the lowest unclaimed level. Example: with levels 1, 2 and 3 and level 1
			// claimed, current becomes level 2. With all three claimed, current stays null and the
			// highest row, level 3, is returned. A type with no rows returns null.
			if (!GetAchievementRealtimeData().rewardedIDs.Contains(data.ID) && (current == null || data.level < current.level))
			{
				current = data;
			}
		}
		return current != null ? current : last;
	}

	/// <summary>
	/// Complete happens only once every level is claimed, because only then is the returned row a
	/// claimed one. A type with no rows sets ID to -1 and reports NotFinish.
	/// </summary>
	public static AchievementState GetAchievementState(int achievementType)
	{
		AchievementOriData data = GetCurrentLevelData(achievementType);
		curNum = GetAchievementRealtimeData().GetCurNum((AchievementType)achievementType);
		if (data == null)
		{
			ID = -1;
			rewardGold = 0;
			rewardGem = 0;
			desNum = 0;
			return AchievementState.NotFinish;
		}
		ID = data.ID;
		rewardGold = data.reward_gold;
		rewardGem = data.reward_gem;
		desNum = data.des_num;
		if (GetAchievementRealtimeData().rewardedIDs.Contains(data.ID))
		{
			return AchievementState.Complete;
		}
		// Example: 37 kills against a des_num of 20 gives curNum 20 and the state CanReward.
		curNum = Mathf.Min(curNum, desNum);
		return curNum >= desNum ? AchievementState.CanReward : AchievementState.NotFinish;
	}

	public static string GetAchievementTitle(int achievementType)
	{
		AchievementOriData data = GetCurrentLevelData(achievementType);
		return data != null ? data.title : string.Empty;
	}

	public static string GetAchievementDescribe(int achievementType)
	{
		AchievementOriData data = GetCurrentLevelData(achievementType);
		return data != null ? data.describe : string.Empty;
	}

	/// <summary>
	/// 领取这种成就当前一级的奖励（只能领一次）
	/// </summary>
	public static void SetReward(int achievementType)
	{
		// The state query also refreshes ID, so the ID appended is the level just checked.
		// NotFinish or Complete leaves the list unchanged. Gold and gems are not added in this
		// method.
		if (GetAchievementState(achievementType) != AchievementState.CanReward)
		{
			return;
		}
		GetAchievementRealtimeData().rewardedIDs.Add(ID);
	}
}
