/*
 * PlayerBase ties a model (Player) to a fresh PlayerBaseData record. It gives subclasses empty
 * MyUpdate, RecoverPreviousState and HandleMessage hooks to override, as Ogre does with its state
 * machine. Its helpers read and change the AI numbers in m_dAIdata, such as bullets counted down
 * by SubAIBullets and refilled by AIReloadBullets. Other helpers pick a sound by gun type or model
 * type. ReportDeath sends the kill to the mission entity when that entity tracks this character,
 * and then informs MissionCtrl.
 */
using UnityEngine;

/// <summary>
/// 所有AI角色（牛仔、敌人、马、动物、任务人物、路人、僵尸、食人魔）的基类.
/// 持有自己的模型(Player)、数据，并注册到EntityManager以接收消息.
/// </summary>
public partial class PlayerBase : BaseEntity
{
	#region Members
	public Player m_dPlayer;
	public PlayerBaseData m_dPlayerBaseData;
	//骑的马，或者骑在马上的人
	public Player m_dMyHorseOrPlayer;
	#endregion

	#region Methods
	public PlayerBase(PlayerBaseType type, Player player)
	{
		m_dPlayer = player;
		// Only baseType is set here; modelType and the AI values keep their defaults until
		// assigned.
		m_dPlayerBaseData = new PlayerBaseData();
		m_dPlayerBaseData.m_dProperty.baseType = type;
	}

	public virtual void MyUpdate()
	{
	}

	public virtual void RecoverPreviousState()
	{
	}

	/// <summary>
	/// Returning false reports the message as not handled; subclasses with a state machine override
	/// this.
	/// </summary>
	public override bool HandleMessage(Telegram telegram)
	{
		return false;
	}

	public void SetMyHorseOrRider(Player player)
	{
		m_dMyHorseOrPlayer = player;
	}

	/// <summary>
	/// The field holds the horse for a rider and the rider for a horse, so a horse also returns
	/// true while someone rides it.
	/// </summary>
	public bool GetPlayerIsOnHorse()
	{
		return m_dMyHorseOrPlayer != null;
	}

	public int GetAttackBlood()
	{
		return m_dPlayerBaseData.m_dAIdata.attack;
	}

	public float GetAttackWaitTime()
	{
		return m_dPlayerBaseData.m_dAIdata.attackWaitTime;
	}

	public float GetHitRate()
	{
		return m_dPlayerBaseData.m_dAIdata.HitRate;
	}

	public bool NeedReloadBullets()
	{
		// Zero means empty; SubAIBullets never takes the count below zero.
		return m_dPlayerBaseData.m_dAIdata.currentBulletNum <= 0;
	}

	public void SubAIBullets(int num)
	{
		// Clamped at zero: with 2 bullets left, firing 3 leaves 0, not -1.
		m_dPlayerBaseData.m_dAIdata.currentBulletNum = Mathf.Max(0, m_dPlayerBaseData.m_dAIdata.currentBulletNum - num);
	}

	public void AIReloadBullets()
	{
		m_dPlayerBaseData.m_dAIdata.currentBulletNum = m_dPlayerBaseData.m_dAIdata.maxBulletNum;
	}

	#region Audio
	private void PlayAudio(AudioName name)
	{
		AudioController audio = AudioController.GetInstance();
		// With no AudioController the sound is skipped instead of failing.
		if (audio != null)
		{
			audio.PlaySound(name);
		}
	}

	public void AudioGunShoot()
	{
		// Any gun type other than shotgun or rifle plays the pistol sound.
		switch (m_dPlayer.GetCurrentGunType())
		{
			case GunType.LongGunShotgun:
				PlayAudio(AudioName.npc_shoot_shotgun);
				break;
			case GunType.LongGunRilfe:
				PlayAudio(AudioName.npc_shoot_rifle);
				break;
			default:
				PlayAudio(AudioName.npc_shoot_pistol);
				break;
		}
	}

	public void AudioAttack()
	{
		// Model types without a case here, such as Deer, Horse, Cowboy or NPC, make no attack
		// sound.
		switch (m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Wolf:
			case ModelBonesType.Fox:
				PlayAudio(AudioName.animal_wolf_atk);
				break;
			case ModelBonesType.Bear:
				PlayAudio(AudioName.animal_bear_atk);
				break;
			case ModelBonesType.Cheetah:
				PlayAudio(AudioName.animal_jaguar_atk);
				break;
			case ModelBonesType.Zombies:
				PlayAudio(AudioName.zombie_bg);
				break;
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
				PlayAudio(AudioName.monster_atk);
				break;
		}
	}

	public void AudioBeHit()
	{
		// Animals and horses have no case, so they stay silent when hit.
		switch (m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Zombies:
				PlayAudio(AudioName.zombie_hit);
				break;
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
				PlayAudio(AudioName.monster_hit);
				break;
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
				PlayAudio(AudioName.npc_man_hit);
				break;
			case ModelBonesType.Lady:
				PlayAudio(AudioName.npc_woman_hit);
				break;
		}
	}

	public void AudioDie()
	{
		// Unlisted types, including Cowboy and NPC, fall through to the male death sound.
		switch (m_dPlayerBaseData.m_dProperty.modelType)
		{
			case ModelBonesType.Deer:
				PlayAudio(AudioName.animal_deer_die);
				break;
			case ModelBonesType.Wolf:
			case ModelBonesType.Fox:
				PlayAudio(AudioName.animal_wolf_die);
				break;
			case ModelBonesType.Bear:
				PlayAudio(AudioName.animal_bear_die);
				break;
			case ModelBonesType.Cheetah:
				PlayAudio(AudioName.animal_jaguar_die);
				break;
			case ModelBonesType.Zombies:
				PlayAudio(AudioName.zombie_die);
				break;
			case ModelBonesType.Ogre:
				PlayAudio(AudioName.monster_die);
				break;
			case ModelBonesType.OgreBoss:
				PlayAudio(AudioName.monster_boss_die);
				break;
			case ModelBonesType.Horse:
				PlayAudio(AudioName.horse_stop);
				break;
			case ModelBonesType.Lady:
				PlayAudio(AudioName.npc_woman_die);
				break;
			default:
				PlayAudio(AudioName.npc_man_die);
				break;
		}
	}

	public void AudioNpcGroomShow()
	{
		PlayAudio(AudioName.npc_groom);
	}

	public void AudioNpcSheriffShow()
	{
		PlayAudio(AudioName.npc_sheriff);
	}
	#endregion
	#endregion
}

/// <summary>
/// AI角色的数据: 属性、AI参数、子状态机、计时器以及各状态的当前步骤.
/// </summary>
public class PlayerBaseData
{
	public PlayerProperty m_dProperty = new PlayerProperty();
	public AIData m_dAIdata = new AIData();
	public StateMachine<PlayerBase> m_dSubMathchine;

	/// <summary>
	/// These are four separate regulator instances, each with its own timing state.
	/// </summary>
	public FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tTimeRegulator2 = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tTimeRegulator3 = new FlexibleTimeRegulator();
	public FlexibleTimeRegulatorFirstTime m_tFirstTimeRegulator = new FlexibleTimeRegulatorFirstTime();

	public CommonBeHitStates m_sCurrentBeHitStates;
	public CommonGunShootStates m_sCurrentGunShootStates;
	public NonPermanentNpcStates.BeHitStates m_NonPermaBeHitState;
	public AnimationType curAnimationType;
	public int curShootCount;
	public bool gunShootHasEscape;

	//决斗(QuickDraw)对手的移动
	public int QdCurNum;
	public int QdCurStep;
	public int QdMoveNum;
	public int QdMoveStep;
	public bool isMoveLeft;
	public bool isMoving;
}

/// <summary>
/// 角色属性: 类型、模型骨骼类型、血量.
/// </summary>
public class PlayerProperty
{
	public PlayerBaseType baseType;
	public ModelBonesType modelType;
	/// <summary>
	/// Both start at 100, so a character whose blood values are never assigned has 100 of 100.
	/// </summary>
	public float m_dMaxBlood = 100;
	public float m_dCurrentBlood = 100;
}

/// <summary>
/// AI参数: 表格ID、攻击、命中率、子弹、掉落、出生位置等.
/// </summary>
public class AIData
{
	public int ID;
	public AnimalType animalType;
	public int gunID;
	public int attack;
	/// <summary>
	/// Defaults to one second unless assigned.
	/// </summary>
	public float attackWaitTime = 1f;
	public float HitRate;
	public bool canAttack;
	public int maxBulletNum;
	public int currentBulletNum;
	public bool hasDropItem;
	public int dropItemID;
	public bool mustPickDropItem;
	public ScenePosType scenePosType;
	public ShootPos shootPos;
	public bool zombiesIsCrawl;
}

public partial class PlayerBase
{
	/// <summary>
	/// 死亡时: 任务的敌人通知任务(Mission_KilledOneEnemy, 附带自己), 再交给任务控制(路人死了叫警察).
	/// </summary>
	public void ReportDeath()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		// Each link is null-checked, so a death with no GameCtrl or no mission entity skips the
		// mission message.
		if (gameCtrl != null && gameCtrl.m_MissionEntity != null && gameCtrl.m_MissionEntity.ContainEnemy(this))
		{
			// This character is passed as the message's extra info, so the mission can tell which
			// enemy died.
			MessageDispatcher.Instance.DispatchMsg(ID(), gameCtrl.m_MissionEntity.ID(), FSMMessageType.Mission_KilledOneEnemy, this);
		}
		// Runs for every death, whether or not the mission tracked this character.
		if (MissionCtrl.GetInstance() != null)
		{
			MissionCtrl.GetInstance().KilledAI(m_dPlayer);
		}
	}
}
