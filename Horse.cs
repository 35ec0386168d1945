/*
 * Drives a horse agent on a StateMachine<Horse>. The constructor builds and enters the machine,
 * and the other members advance it, feed it telegrams or revert it.
 */
using UnityEngine;

public class Horse : PlayerBase
{
    #region Members
    private StateMachine<Horse> m_pStateMachine;
    public HorseStates.DieStates m_sCurrentHorseDieStates;
    public HorseStates.WalkToStableStates m_sCurWalkToStableStates;
    public HorseStates.BeingRidingStates m_sCurBeingRidingStates;
    #endregion

    #region Methods

    public Horse(PlayerBaseType type, Player player, State<Horse> initState)
        : base(type, player)
    {
        // Previous state is seeded with initState, so reverting before any change stays put. The
        // initial Enter is the final step.
        m_pStateMachine = new StateMachine<Horse>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(HorseStates.GlobalPlayerState.Instance);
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

    public StateMachine<Horse> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }
    #endregion
}
