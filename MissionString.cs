/// <summary>
/// 任务的标题、各阶段描述、特殊条件描述和提示文字（下标 = 任务ID）
/// </summary>
public static class MissionString
{
	/// <summary>
	/// These three are fixed English messages; the fields are public and not readonly, so other
	/// code can replace them.
	/// </summary>
	public static string MissionAcceptPos = "Go to the marked spot to accept the mission.";
	public static string MissionFindHorseCanNotRide = "Lead the horse back, you can't ride it yet.";
	public static string MissionFindHorseMustRide = "You must be on your horse to do this.";

	/// <summary>
	/// Six tips, and this array is not indexed by mission ID.
	/// </summary>
	public static string[] LoadingTips = 
	{
		"Headshots deal extra damage.",
		"Use tonics from your backpack to heal.",
		"Sell animal skins to the shop for gold.",
		"Gun parts let the blacksmith upgrade your guns.",
		"Ride your horse to travel between places faster.",
		"Win at blackjack and darts in the saloon to earn gold.",
	};

	/// <summary>
	/// Twelve titles, one for each main mission ID from 0 to 11.
	/// </summary>
	public static string[] MissionMainTitle = 
	{
		"A Stranger in Town",
		"A Horse of Your Own",
		"Target Practice",
		"The Quick and the Dead",
		"A Night at the Saloon",
		"Into the Canyon",
		"Wolves at the Door",
		"Jailbreak",
		"Restless Dead",
		"The Lost Whisky",
		"Ogre of the Woods",
		"The Last Showdown",
	};

	/// <summary>
	/// 主线任务每个阶段的描述
	/// </summary>
	static string[][] MissionMainDescribe = 
	{
		new string[] { "Go to the old house at the edge of town.", "Defeat the outlaws hiding in the old house." },
		new string[] { "Find the runaway horse near the stable.", "Lead the horse back to the groom." },
		new string[] { "Pass 3 rounds of shooting practice." },
		new string[] { "Win 3 rounds of quick draw." },
		new string[] { "Go to the saloon.", "Win a game of blackjack." },
		new string[] { "Ride to the canyon.", "Defeat the outlaw gang in the canyon." },
		new string[] { "Hunt down the wolves in the canyon." },
		new string[] { "Go to the old jail.", "Find the captured farmer.", "Bring the farmer back to the sheriff." },
		new string[] { "Go to the cemetery.", "Put down the zombies in the cemetery." },
		new string[] { "Find the lost whisky in the forest.", "Bring the whisky back to the bar owner." },
		new string[] { "Go to the forest.", "Slay the ogre." },
		new string[] { "Go to the old house at the edge of town.", "Defeat the last of the outlaw gang." },
	};

	/// <summary>
	/// Twelve entries that match the main titles; an entry of "" still fills its slot, so each
	/// index stays aligned with its mission ID.
	/// </summary>
	public static string[] SpecialMissionMainDescibe1 = 
	{
		"Land a headshot",
		"Finish within 2 minutes",
		"Hit rate above 60%",
		"",
		"Win 500 coins",
		"Don't get hurt",
		"Kill every wolf with one shot",
		"Don't use tonics",
		"Land 3 headshots",
		"Finish without failing",
		"Kill the ogre with a knife",
		"Finish without failing",
	};

	/// <summary>
	/// Same length and order as SpecialMissionMainDescibe1, holding the text of the second special
	/// condition.
	/// </summary>
	public static string[] SpecialMissionMainDescibe2 = 
	{
		"Don't use tonics",
		"",
		"",
		"",
		"",
		"Only use pistols",
		"",
		"",
		"Finish within 3 minutes",
		"",
		"Don't get hurt",
		"",
	};

	/// <summary>
	/// Six titles for branch IDs 0 to 5.
	/// </summary>
	public static string[] MissionBranchTitle = 
	{
		"Dart Champion",
		"Horse Race",
		"Bandit Bounty",
		"Deer Hunt",
		"Outlaw Town",
		"Trouble at the Mine",
	};

	static string[][] MissionBranchDescribe = 
	{
		new string[] { "Finish a game of darts within 5 rounds." },
		new string[] { "Win a silver medal or better in the horse race." },
		new string[] { "Hunt down the wanted bandits in the canyon within 2 minutes." },
		new string[] { "Hunt 2 deer on the canyon road." },
		new string[] { "Take down everyone in town." },
		new string[] { "Go deep into the mine.", "Defeat the ogre chief and his outlaws." },
	};

	/// <summary>
	/// Six entries, one for each branch title, in the same index order.
	/// </summary>
	public static string[] SpecialMissionBranchDescibe1 = 
	{
		"Finish within 3 rounds",
		"Win a gold medal",
		"Kill all enemies on horseback",
		"Only use a shotgun",
		"Land 3 headshots",
		"Don't get hurt",
	};

	/// <summary>
	/// Six entries like the other branch arrays, so the same ID indexes all of them.
	/// </summary>
	public static string[] SpecialMissionBranchDescibe2 = 
	{
		"",
		"",
		"",
		"",
		"",
		"",
	};

	/// <summary>
	/// Shared lookup for both private stage tables. An out-of-range mission ID, or a mission with
	/// no stages, gives an empty string, and the stage index is clamped into range.
	/// </summary>
	static string GetDescribe(string[][] describes, int missionID, int index)
	{
		if (missionID < 0 || missionID >= describes.Length)
		{
			return string.Empty;
		}
		string[] stages = describes[missionID];
		if (stages.Length == 0)
		{
			return string.Empty;
		}
		// The index is clamped both ways: for mission 2 (one stage) index 5 returns stage 0, and
		// for mission 7 (three stages) index -1 returns stage 0 and index 9 returns stage 2.
		if (index < 0)
		{
			index = 0;
		}
		if (index >= stages.Length)
		{
			index = stages.Length - 1;
		}
		return stages[index];
	}

	/// <summary>
	/// Stage text for a main mission, where index is the stage within that mission.
	/// </summary>
	public static string GetLittleMissionMainDescribe(int missionID, int index)
	{
		return GetDescribe(MissionMainDescribe, missionID, index);
	}

	/// <summary>
	/// Same lookup over the branch stages; branch 5 has two stages, so index 3 gives the second.
	/// </summary>
	public static string GetLittleMissionBranchDescribe(int missionID, int index)
	{
		return GetDescribe(MissionBranchDescribe, missionID, index);
	}
}
