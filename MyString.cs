/*
 * Holds static lookup tables of resource paths, icon names and English UI text. GunName, KnifeName
 * and AchievementIcon are read by position: the summaries name a configured index and the
 * AchievementType value as the index, so inserting or reordering entries shifts every later
 * lookup. Character texts are keyed by AnimalType, each with a name, a description and a spoken
 * line. A type missing from the table falls back to its enum name, with empty text for the other
 * two.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏中用到的资源名、图标名和文字
/// </summary>
public static class MyString
{
	//资源路径
	public static string DropItemPrefab = "Prefabs/DropItem";
	/// <summary>
	/// These are plain static fields, not const or readonly, so any code can reassign them at
	/// runtime.
	/// </summary>
	public static string CollectableBottlePrefab = "Prefabs/CollectableBottle";

	//通用图标
	public static string CommonGoldName = "common_gold";
	public static string CommonGemName = "common_gem";

	public static string NotSupport = "Your device does not support this feature.";

	/// <summary>
	/// 枪的模型配置名（GunOriData.gun_src_index）
	/// </summary>
	public static string[] GunName = 
	{
		"Gun_Peacemaker",
		"Gun_TwinColts",
		"Gun_CoachShotgun",
		"Gun_Winchester",
	};

	/// <summary>
	/// 刀的模型配置名（KnifeOriData.knife_src_index）
	/// </summary>
	public static string[] KnifeName = 
	{
		"Knife_Bowie",
		"Knife_Hunting",
		"Knife_Tomahawk",
	};

	/// <summary>
	/// 成就图标（下标 = AchievementType）
	/// </summary>
	public static string[] AchievementIcon = 
	{
		"ach_kill_man",
		"ach_kill_zombie",
		"ach_kill_monster",
		"ach_earn_gold",
		"ach_earn_gem",
		"ach_spend_gold",
		"ach_spend_gem",
		"ach_open_chest",
		"ach_own_gun",
		"ach_own_knife",
		"ach_own_suit",
		"ach_own_horse",
		"ach_main_mission",
		"ach_side_mission",
		"ach_whisky",
		"ach_play_shoot",
		"ach_shoot_round",
		"ach_play_draw",
		"ach_draw_round",
		"ach_play_ride",
		"ach_ride_gold",
		"ach_play_dart",
		"ach_dart_round",
		"ach_play_blackjack",
		"ach_blackjack",
		"ach_kill_animal",
		"ach_gun_max_level",
		"ach_guide",
	};

	/// <summary>
	/// 物品图标名
	/// </summary>
	public static string GetDropItemUIName(DropGoodsType dropGoodsType)
	{
		// Each listed drop type maps to its own icon, while Gold and Diamond reuse the common
		// currency icons.
		switch (dropGoodsType)
		{
			case DropGoodsType.BloodVial:
				return "item_blood_small";
			case DropGoodsType.BigBloodVial:
				return "item_blood_big";
			case DropGoodsType.PistolAmmo:
				return "item_ammo_pistol";
			case DropGoodsType.ShotgunAmmo:
				return "item_ammo_shotgun";
			case DropGoodsType.RifleAmmo:
				return "item_ammo_rifle";
			case DropGoodsType.DeerSkin:
				return "item_skin_deer";
			case DropGoodsType.CheetahSkin:
				return "item_skin_cheetah";
			case DropGoodsType.BearSkin:
				return "item_skin_bear";
			case DropGoodsType.WolfSkin:
				return "item_skin_wolf";
			case DropGoodsType.FoxSkin:
				return "item_skin_fox";
			case DropGoodsType.GunPart1:
				return "item_gunpart1";
			case DropGoodsType.GunPart2:
				return "item_gunpart2";
			case DropGoodsType.GunPart3:
				return "item_gunpart3";
			case DropGoodsType.GunPart4:
				return "item_gunpart4";
			case DropGoodsType.WHISKY:
				return "item_whisky";
			case DropGoodsType.Gold:
				// Reads the field at call time, so reassigning CommonGoldName or CommonGemName
				// also changes these results.
				return CommonGoldName;
			case DropGoodsType.Diamond:
				return CommonGemName;
		}
		// Any drop type not listed above gives an empty name.
		return string.Empty;
	}

	/// <summary>
	/// 人物图鉴：名字、介绍、台词
	/// </summary>
	static Dictionary<AnimalType, string[]> characterTexts = new Dictionary<AnimalType, string[]>()
	{
		{ AnimalType.Sheriff, new string[] { "Sheriff", "The law in town. He has more wanted posters than deputies.", "This town needs a fast gun on the right side of the law." } },
		{ AnimalType.Groom, new string[] { "Groom", "Looks after every horse in the stable.", "Treat a horse right and it'll carry you through hell." } },
		{ AnimalType.Shopowner, new string[] { "Shop Owner", "Sells anything a cowboy needs, for a price.", "Cash first, questions never." } },
		{ AnimalType.Blacksmith, new string[] { "Blacksmith", "Mends guns and makes them shoot straighter.", "Bring me parts and I'll make that iron sing." } },
		{ AnimalType.Villager01, new string[] { "Villager", "A townsman who keeps his head down.", "Trouble's been coming from the canyon lately." } },
		{ AnimalType.Villager02, new string[] { "Villager", "A townswoman who hears all the gossip.", "They say the dead walk in the cemetery at night." } },
		{ AnimalType.Farmer01, new string[] { "Farmer", "Works the fields outside town.", "Wolves took three of my sheep this week." } },
		{ AnimalType.Farmer02, new string[] { "Farmer", "Was dragged off to the old jail by outlaws.", "Get me out of here, stranger!" } },
		{ AnimalType.Farmer03, new string[] { "Farmer", "Hunts deer on the canyon road.", "Fresh venison beats beans every time." } },
		{ AnimalType.Dandy, new string[] { "Bar Owner", "Runs the saloon and its card tables.", "The house always wins. Mostly." } },
		{ AnimalType.Gambler, new string[] { "Gambler", "Never leaves the saloon without a full purse.", "Care for a game of darts, partner?" } },
		{ AnimalType.Pro01, new string[] { "Saloon Girl", "Dances in the saloon every night.", "Buy a girl a drink?" } },
		{ AnimalType.Bid01, new string[] { "Drifter", "Nobody knows where he came from.", "Just passing through." } },
		{ AnimalType.Robber, new string[] { "Robber", "A small-time outlaw.", "Hand over the gold!" } },
		{ AnimalType.Liar, new string[] { "Swindler", "Cheats at cards and at life.", "Trust me, friend." } },
		{ AnimalType.BountyHunter, new string[] { "Bounty Hunter", "Hunts men for money and asks no questions.", "Dead or alive, pays the same." } },
		{ AnimalType.Pro02, new string[] { "Dancer", "A saloon dancer who begged a stranger to rescue Ned.", "You brought Ned back. I won't forget it." } },
		{ AnimalType.Cowboy7, new string[] { "Gunslinger", "The first gunman to call you out, and the first to fall.", "Draw, stranger. If you dare." } },
		{ AnimalType.Cowboy5, new string[] { "Outlaw", "Rode with the gang that held the old jail.", "This jail's ours now." } },
		{ AnimalType.Cowboy2, new string[] { "Lookout", "Kept watch at the old jail for the gang.", "Nobody gets past me." } },
		{ AnimalType.Cowboy3, new string[] { "Hired Gun", "Sells his gun to whoever pays the most.", "Nothing personal. Just business." } },
		{ AnimalType.Ogre, new string[] { "Ogre", "A giant that lurks in the forest.", "..." } },
		{ AnimalType.OgreBoss, new string[] { "Ogre Chief", "The master of the old mine.", "..." } },
	};

	/// <summary>
	/// The index selects 0 for name, 1 for description and 2 for the spoken line. Every table entry
	/// has three strings, so the three public getters stay in range.
	/// </summary>
	static string GetCharacterText(AnimalType animalType, int index)
	{
		string[] texts;
		if (characterTexts.TryGetValue(animalType, out texts))
		{
			return texts[index];
		}
		// For a type missing from the table, index 0 returns its enum name from ToString(), and
		// the other indices return an empty string.
		return index == 0 ? animalType.ToString() : string.Empty;
	}

	/// <summary>
	/// Each getter below passes a fixed index.
	/// </summary>
	public static string GetUICharacterName(AnimalType animalType)
	{
		return GetCharacterText(animalType, 0);
	}

	public static string GetUICharacterDescribe(AnimalType animalType)
	{
		return GetCharacterText(animalType, 1);
	}

	public static string GetUICharacterWords(AnimalType animalType)
	{
		return GetCharacterText(animalType, 2);
	}
}
