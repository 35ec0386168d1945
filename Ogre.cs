/*
 * An ogre is a PlayerBase driven by its own state machine. The constructor installs the starting
 * state as both current and previous, attaches the shared global state and calls Enter at once.
 * After that, each MyUpdate ticks the machine and incoming telegrams are forwarded to it. The
 * range helpers give states a flat-ground reach test and spacing values that widen as more enemies
 * of the same model type remain.
 */
using UnityEngine;

/// <summary>
/// 食人魔: 拥有自己的状态机(OgreStates).
/// </summary>
public class Ogre : PlayerBase
{
	#region Members
	private StateMachine<Ogre> m_pStateMachine;

	public OgreStates.DieStates m_sCurrentDieStates;
	public OgreStates.BeHitStates m_sCurBeHitStates;
	public OgreStates.AttackStates m_sCurAttackStates;
	public OgreStates.EnemyGenerateStates m_sCurEnemyGenerateStates;

	public AnimationType beHitAnimation;
	public Vector3 destination;

	public float bestRange;
	public float maxDistance;
	public float bestUpdateTime;

	//攻击距离(米), Boss更大
	private const float AttackRange = 2f;
	private const float BossAttackRange = 2.5f;
	#endregion

	#region Methods
	public Ogre(PlayerBaseType type, Player player, State<Ogre> initState) : base(type, player)
	{
		m_pStateMachine = new StateMachine<Ogre>(this);
		m_pStateMachine.SetCurrentState(initState);
		// With previous set to the initial state, the machine has a previous state to revert to
		// from the start.
		m_pStateMachine.SetPreviousState(initState);
		m_pStateMachine.SetGlobalState(OgreStates.GlobalPlayerState.Instance);
		m_pStateMachine.GetCurrentState().Enter(this);
	}

	public override void MyUpdate()
	{
		if (m_pStateMachine != null)
		{
			m_pStateMachine.Update();
		}
	}

	public override bool HandleMessage(Telegram msg)
	{
		return m_pStateMachine.HandleMessage(msg);
	}

	public StateMachine<Ogre> GetFSM()
	{
		return m_pStateMachine;
	}

	public override void RecoverPreviousState()
	{
		m_pStateMachine.RevertToPreviousState();
	}

	public bool IsInAttackRange(Vector3 playerPos, float offset)
	{
		Vector3 myPos = m_dPlayer.GetPosition();
		// Heights are zeroed so only horizontal distance counts, and squared values are compared.
		// Example: offset 0.5 on a normal ogre gives range 2.5, squared 6.25; a player 2.4 m away
		// (5.76) is in range.
		playerPos.y = 0; myPos.y = 0;
		float attackRange = offset + (m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.OgreBoss ? BossAttackRange : AttackRange);
		return attackRange * attackRange >= (playerPos - myPos).sqrMagnitude;
	}

	/// <summary>
	/// 包围玩家的距离: 同类越多, 站得越开.
	/// </summary>
	public void GetBestOgreRange()
	{
		// Counts the remaining mission enemies of this ogre's model type. Counts 0 and 1 share the
		// tight setting, and 4 or more use the widest one.
		int aiAgentNum = GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(m_dPlayerBaseData.m_dProperty.modelType);
		switch (aiAgentNum)
		{
			case 0:
			case 1:
				bestRange = 0f;
				maxDistance = 1.5f;
				bestUpdateTime = 0.3f;
				break;
			case 2:
				bestRange = 1.5f;
				maxDistance = 2.5f;
				bestUpdateTime = 0.5f;
				break;
			case 3:
				bestRange = 2f;
				maxDistance = 3f;
				bestUpdateTime = 0.6f;
				break;
			default:
				bestRange = 2.5f;
				maxDistance = 3.5f;
				bestUpdateTime = 0.8f;
				break;
		}
	}
	#endregion
}
