/*
 * Holds the runtime data that MyCtrlPlayer and its states share: the state machine, timers, one
 * sub-state field per top-level state, and stat bonuses. HorseTimeCtrl runs a sprint stamina
 * cycle: Nothing, Running, Waiting2Recover, Recovering and back to Nothing. CanMaxRunning drives
 * it on sprint frames and MyUpdate drives it every frame. PlayerPropertyAdd holds fractional
 * bonuses that the damage code reads.
 */
using UnityEngine;

/// <summary>
/// 玩家(MyCtrlPlayer)的数据: 每个状态的子状态, 计时器, 换弹标记, 马的冲刺时间, 属性加成.
/// </summary>
public class MyCtrlPlayerData
{
	public StateMachine<MyCtrlPlayer> m_pStateMachine;

	/// <summary>
	/// General step timer; GetOnHorse uses it to cap how long a summoned horse may take to arrive.
	/// </summary>
	public FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tTimeShootRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tTimeUpdateAimTarget = new FlexibleTimeRegulator();
	public HorseTimeCtrl m_tHorseTimeCtrl = new HorseTimeCtrl();
	public PlayerPropertyAdd m_dPropertyAdd = new PlayerPropertyAdd();

	//按了换弹, 等可以换的时候换
	public bool ReadyToReloadBullets = false;

	public MyCtrlPlayerStates.RunWithoutHorseStates currentRunWithoutHorseState;
	public MyCtrlPlayerStates.RunWithHorseStates currentRunWithHorseStates;
	public MyCtrlPlayerStates.ShootWithoutHorseStates currentShootWithoutHorseStates;
	public MyCtrlPlayerStates.ShootWithHorseStates currentShootWithHorseStates;
	public MyCtrlPlayerStates.KnifeAttackStates currentKnifeAttackStates;
	public MyCtrlPlayerStates.GetOnHorseStates currentGetOnHorseStates;
	public MyCtrlPlayerStates.GetOffHorseStates currentGetOffHorseStates;
	public MyCtrlPlayerStates.ReadyToDieStates currentReadyToDieStates;
	public MyCtrlPlayerStates.ShootingPracticeStates currentShootPracticeStates;
	public MyCtrlPlayerStates.DartStates curDartStates;
	public MyCtrlPlayerStates.GameFinishWalkOutTownStates curGameFinishWalkOutTownStates;
	public MyCtrlPlayerStates.HorseRideStates curHRStates;
	public MyCtrlPlayerStates.MissionGetOnHorseStates curMissionGetOnHorseState;
	public MyCtrlPlayerStates.MissionTransforHorsesStates curMissionTransforHorsesState;
	public MyCtrlPlayerStates.QuickDrawStates curQDStates;
	public MyCtrlPlayerStates.TwentyOneStates curTOStates;
	public MyCtrlPlayerStates.TutorialWalkToTownStates curTutorialWalkToTownStates;
	public MyCtrlPlayerStates.WakeUpStates curWakeUpStates;
}

/// <summary>
/// 马冲刺的时间: 冲刺最多maxRunTime秒, 用完后要等一会儿再慢慢恢复.
/// </summary>
public class HorseTimeCtrl
{
	public HorseSprintTimeState state = HorseSprintTimeState.Nothing;
	public float maxRunTime = 5f;
	public float leftRunTime = 5f;
	//用完后等多久开始恢复
	public float waitToRecoverTime = 1.5f;
	//恢复速度(每秒恢复最大时间的比例)
	public float recoverSpeed = 0.25f;
	private float waitTimer = 0f;

	public void SetMaxRunTime(float time)
	{
		// Clamped to at least 0.1 seconds; refills the gauge and resets the state.
		maxRunTime = Mathf.Max(0.1f, time);
		leftRunTime = maxRunTime;
		state = HorseSprintTimeState.Nothing;
	}

	/// <summary>
	/// 这一帧能不能冲刺(能的话消耗冲刺时间).
	/// </summary>
	public bool CanMaxRunning()
	{
		// When the gauge is empty, a Running state turns into waiting once, and sprinting is
		// refused until time has been recovered.
		if (leftRunTime <= 0f)
		{
			if (state == HorseSprintTimeState.Running)
			{
				state = HorseSprintTimeState.Waiting2Recover;
				waitTimer = waitToRecoverTime;
			}
			return false;
		}
		state = HorseSprintTimeState.Running;
		// Each allowed call uses one GameCtrlData.updateTime of the gauge; if that is 1/60, a 5
		// second gauge lasts 300 calls.
		leftRunTime = Mathf.Max(0f, leftRunTime - GameCtrlData.updateTime);
		return true;
	}

	/// <summary>
	/// 每帧调用: 没在冲刺时恢复时间.
	/// </summary>
	public void MyUpdate(bool sprinting, float deltaTime)
	{
		// Releasing sprint starts a 1.5 second wait, after which recovery adds maxRunTime *
		// recoverSpeed per second. 0.25 of 5 is 1.25 per second, so an empty gauge refills in 4
		// seconds.
		switch (state)
		{
			case HorseSprintTimeState.Running:
				if (!sprinting)
				{
					state = HorseSprintTimeState.Waiting2Recover;
					waitTimer = waitToRecoverTime;
				}
				break;
			case HorseSprintTimeState.Waiting2Recover:
				waitTimer -= deltaTime;
				if (waitTimer <= 0f)
				{
					state = HorseSprintTimeState.Recovering;
				}
				break;
			case HorseSprintTimeState.Recovering:
				leftRunTime = Mathf.Min(maxRunTime, leftRunTime + maxRunTime * recoverSpeed * deltaTime);
				if (leftRunTime >= maxRunTime)
				{
					state = HorseSprintTimeState.Nothing;
				}
				break;
		}
	}
}

/// <summary>
/// 玩家的属性加成(皮肤, 道具等给的), 比例值, 0为没有加成.
/// </summary>
public class PlayerPropertyAdd
{
	/// <summary>
	/// Each is a fraction added to 1 as a multiplier; for example KnifeUp 0.2 makes knife damage
	/// 1.2 times. Defense instead is subtracted from 1.
	/// </summary>
	public float KnifeUp = 0f;
	public float HeadshotUp = 0f;
	public float GetMoreGold = 0f;
	public float HumanUp = 0f;
	public float NonhumanUp = 0f;
	public float Defense = 0f;
}
