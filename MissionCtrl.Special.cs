/*
 * Each Special* entry point fetches the current mission's special record through SpecialData,
 * updates it, and then calls SaveGameData. Outside a mission, or with no MissionCtrl instance,
 * every entry point returns without doing anything.
 */
using UnityEngine;

/// <summary>
/// 任务的特殊目标: 任务中发生的事(开枪、打中、刀杀、受伤、小游戏成绩; 喝药在用血瓶处记)记到 m_dMissionSpecialData, 并存档.
/// CheckSpecialFinished 在任务结算时读这些数据.
/// </summary>
public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
	//任务中才记
	static MissionSpecialData SpecialData()
	{
		if (GetInstance() == null || !IsInMission())
		{
			return null;
		}
		return GetInstance().m_dMissionSpecialData;
	}

	/// <summary>
	/// 玩家开了一枪(用当前枪的子弹)
	/// </summary>
	public static void SpecialShot()
	{
		MissionSpecialData data = SpecialData();
		if (data == null)
		{
			return;
		}
		GunOriData gunData = GunLoader.GetOwnedGunLevelData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID);
		data.AddHitSumNum();
		// The bullet type comes from the owned gun level of the player's current gun kind, and
		// then from that gun's bullet row.
		data.SetCurHitGunType((BulletType)BulletLoader.GetBulletOriData(gunData.bullet_ID).bullet_type);
		GetInstance().SaveGameData();
	}

	/// <summary>
	/// 玩家打中了一个角色(枪或刀); 任务的敌人死了记杀敌(是否在马上、是否一枪一个、是否刀杀)
	/// </summary>
	public static void SpecialHit(PlayerBase target, bool isHead, bool byKnife, bool fromFullBlood, bool killed)
	{
		MissionSpecialData data = SpecialData();
		if (data == null)
		{
			return;
		}
		if (byKnife)
		{
			data.SetHasUsedKnife();
		}
		else
		{
			data.AddHitNum(isHead);
		}
		// Hits and knife use are recorded for any target, but a kill counts only when the target
		// belongs to the current mission's enemies.
		if (killed && GameCtrl.GetInstance().m_MissionEntity.ContainEnemy(target))
		{
			data.AddKillEnemyNum(GameCtrl.GetInstance().GetIsOnHorse());
			//一枪一个: 每个敌人都死在打中它的第一枪(第一个死的敌人也是任务里第一次打中)
			data.SetKillEnemyOneShoot(!byKnife && fromFullBlood && (data.KillEnemyOneShoot || data.HitNum == 1));
			if (byKnife)
			{
				data.AddKnifeKillNum();
			}
		}
		GetInstance().SaveGameData();
	}

	/// <summary>
	/// 玩家受伤了
	/// </summary>
	public static void SpecialPlayerHurt()
	{
		MissionSpecialData data = SpecialData();
		// Only the first hurt is stored and saved; later hurts return early.
		if (data == null || data.hasBeHurt)
		{
			return;
		}
		data.SetPlayerBeHit(true);
		GetInstance().SaveGameData();
	}

	/// <summary>
	/// 小游戏一局的成绩: 用了几轮(飞镖)、名次(赛马)、赢的钱(21点)、最大连击(打靶)
	/// </summary>
	public static void SpecialSmallGame(int rounds, int ranking, int winGold, int maxCombo)
	{
		MissionSpecialData data = SpecialData();
		if (data == null)
		{
			return;
		}
		if (rounds > 0)
		{
			data.AddFinishRound(rounds, true);
		}
		// Keeps the best placing, meaning the lowest non-zero one: 3 then 2 keeps 2, and a later 4
		// still leaves 2.
		if (ranking > 0 && (data.WinRanking == 0 || ranking < data.WinRanking))
		{
			data.SetWinRanking(ranking);
		}
		if (winGold > 0)
		{
			data.AddWinGoldNumber(winGold);
		}
		// Only a larger combo replaces the stored maximum.
		if (maxCombo > data.MaxComboNum)
		{
			data.SetMaxComboNum(maxCombo);
		}
		GetInstance().SaveGameData();
	}
}
