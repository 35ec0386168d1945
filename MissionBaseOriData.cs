/*
 * Shared row shape for the main and branch mission tables, since MissionMainOriData and
 * MissionBranchOriData both derive from it. The loaders set isMissionMain themselves, so any table
 * value for it is overwritten.
 */
using System.Collections.Generic;

/// <summary>
/// 主线和支线任务共有的配置：任务由若干小阶段组成（missionTypes[i] 的数据是对应表中的 mission_IDs[i]）
/// </summary>
public class MissionBaseOriData
{
	public int ID;
	public bool isMissionMain;
	public List<MissionType> missionTypes = new List<MissionType>();
	public List<int> mission_IDs = new List<int>();
	public GameScenes missionReceiveScene;		//接任务的场景
	public ScenePosType missionRecPosType;		//接任务的位置
	public int mission_animal_ID;				//发任务的NPC（NonTaskNpcLoader）

	//第一次完成的奖励（GoodsLoader的ID，0以下为无）
	public int reward_ID1 = -1;
	public int reward_num1;
	public int reward_ID2 = -1;
	public int reward_num2;
	public int reward_ID3 = -1;
	public int reward_num3;

	//重玩的奖励
	public int replay_ID1 = -1;
	public int replay_num1;
	public int replay_ID2 = -1;
	public int replay_num2;

	//特殊条件和其奖励
	public MissionSpecialType specialMission01;
	/// <summary>
	/// Each of the two special conditions carries its own parameter, reward ID and reward count,
	/// and its reward ID starts at -1 like the other reward IDs.
	/// </summary>
	public int special_01_para;
	public int special_ID1 = -1;
	public int special_num1;
	public MissionSpecialType specialMission02;
	public int special_02_para;
	public int special_ID2 = -1;
	public int special_num2;
}
