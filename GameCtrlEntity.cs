/*
 * Wraps the game flow state machine as an entity that receives messages. The constructor installs
 * the global state and the initial state, GameCtrl.Update calls MyUpdate once per frame to advance
 * the machine, and incoming telegrams are passed straight to it.
 */
using UnityEngine;

/// <summary>
/// 游戏流程实体: 持有游戏流程的状态机(GameCtrlStates), 接收游戏流程的消息.
/// </summary>
public class GameCtrlEntity : BaseEntity
{
	public GameCtrl gameCtrl;
	public GameCtrlData m_dGCEdata;

	public GameCtrlEntity(GameCtrl _gameCtrl)
	{
		gameCtrl = _gameCtrl;
		m_dGCEdata = new GameCtrlData();
		m_dGCEdata.m_pStateMachine = new StateMachine<GameCtrlEntity>(this);
		m_dGCEdata.m_pStateMachine.SetGlobalState(GameCtrlStates.GlobalPlayerState.Instance);
		m_dGCEdata.m_pStateMachine.InitState(GameCtrlStates.InitialState.Instance);
	}

	public void MyUpdate()
	{
		if (m_dGCEdata.m_pStateMachine != null)
		{
			m_dGCEdata.m_pStateMachine.Update();
		}
	}

	public override bool HandleMessage(Telegram msg)
	{
		return m_dGCEdata.m_pStateMachine.HandleMessage(msg);
	}

	public StateMachine<GameCtrlEntity> GetFSM()
	{
		return m_dGCEdata.m_pStateMachine;
	}
}
