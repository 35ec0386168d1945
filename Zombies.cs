/*
 * A zombie run by a state machine: the constructor sets the current, previous and global states
 * and enters the first one, MyUpdate steps the machine each frame, and messages and reverts are
 * passed to it. It also tests attack range on the ground plane and picks how widely to surround
 * the player from how many enemies of its model type remain.
 */
using UnityEngine;

/// <summary>
/// 僵尸: 拥有自己的状态机(ZombiesStates).
/// </summary>
public class Zombies : PlayerBase
{
	#region Members
	private StateMachine<Zombies> m_pStateMachine;

	public ZombiesStates.DieStates m_sCurrentDieStates;
	public ZombiesStates.BeHitStates m_sCurBeHitStates;
	public ZombiesStates.AttackStates m_sCurAttackStates;
	public ZombiesStates.EnemyGenerateStates m_sCurEnemyGenerateStates;

	public AnimationType beHitAnimation;
	public Vector3 destination;

	public float bestRange;
	public float maxDistance;
	public float bestUpdateTime;

	//攻击距离(米)
	private const float AttackRange = 1.2f;
	#endregion

	#region Methods
	public Zombies(PlayerBaseType type, Player player, State<Zombies> initState) : base(type, player)
	{
		m_pStateMachine = new StateMachine<Zombies>(this);
		m_pStateMachine.SetCurrentState(initState);
		// Previous is also the initial state, so reverting before any change stays there.
		m_pStateMachine.SetPreviousState(initState);
		m_pStateMachine.SetGlobalState(ZombiesStates.GlobalPlayerState.Instance);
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

	public StateMachine<Zombies> GetFSM()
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
		// Height is dropped and squared lengths are compared: with offset 0.3 the range is 1.5,
		// squared 2.25, so a target 1 m off on both x and z (2) is in range.
		playerPos.y = 0; myPos.y = 0;
		float attackRange = offset + AttackRange;
		return attackRange * attackRange >= (playerPos - myPos).sqrMagnitude;
	}

	/// <summary>
	/// 包围玩家的距离: 同类越多, 站得越开.
	/// </summary>
	public void GetBestZombiesRange()
	{
		int aiAgentNum = GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(m_dPlayerBaseData.m_dProperty.modelType);
		// Zero or one left gives no spread; four or more gives the widest ring.
		switch (aiAgentNum)
		{
			case 0:
			case 1:
				bestRange = 0f;
				maxDistance = 1f;
				bestUpdateTime = 0.3f;
				break;
			case 2:
				bestRange = 0.8f;
				maxDistance = 1.5f;
				bestUpdateTime = 0.5f;
				break;
			case 3:
				bestRange = 1f;
				maxDistance = 2f;
				bestUpdateTime = 0.6f;
				break;
			default:
				bestRange = 1.2f;
				maxDistance = 2.5f;
				bestUpdateTime = 0.8f;
				break;
		}
	}
	#endregion
}
