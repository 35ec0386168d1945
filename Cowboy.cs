/*
 * Drives a cowboy agent on a StateMachine<Cowboy>. The constructor builds and enters the machine,
 * MyUpdate advances it each tick, HandleMessage passes telegrams to it, and RecoverPreviousState
 * reverts it.
 */
using UnityEngine;

public class Cowboy : PlayerBase
{
    #region Members
    private StateMachine<Cowboy> m_pStateMachine;
    public CowboyStates.DieStates m_sCurrentDieStates;
    public CowboyStates.QuickDrawStates m_sCurQdStates;
    public CowboyStates.FollowPlayerToDestStates m_sCurFollowPlayerStates;
    public Player tempPlayer;
    public Vector3 destination = Vector3.zero;
    #endregion

    #region Methods

    public Cowboy(PlayerBaseType type, Player player, State<Cowboy> initState) : base(type, player)
    {
        // Current and previous both start as initState. The initial Enter runs last, once the
        // global state is in place.
        m_pStateMachine = new StateMachine<Cowboy>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(CowboyStates.GlobalPlayerState.Instance);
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

    public StateMachine<Cowboy> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }
    #endregion
}
