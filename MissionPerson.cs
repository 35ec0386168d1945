/*
 * Drives a mission NPC on a StateMachine<MissionPerson> that is built and entered in the
 * constructor, ticked by MyUpdate, fed telegrams by HandleMessage and reverted by
 * RecoverPreviousState. The public fields hold per-NPC data that the states reach through this
 * object.
 */
using UnityEngine;

public class MissionPerson : PlayerBase
{
    #region Members
    private StateMachine<MissionPerson> m_pStateMachine;
    public MissionPersonStates.EnterMissionAreaStates m_sCurrentEnterMissionAreaState;
    public MissionPersonStates.IdleStates m_sCurrentIdleState;
    public MissionPersonStates.MissionTransforHorsesStates m_sCurMissionTransforHorsesState;
    public MissionPersonStates.NpcSheriffStates m_sNpcSheriffState;
    public MissionPersonStates.NpcGroomStates m_sNpcGroomState;
    public MissionPersonStates.NpcBlacksmithStates m_sNpcBlacksmithState;
    public MissionPersonStates.NpcShopownerStates m_sNpcShopownerState;
    public MissionPersonStates.DancerStates m_sDancerState;
    public MissionPersonStates.WaiterStates m_sWaiterState;
    public MissionPersonStates.NpcBountyHunterStates m_sNpcBountyHunterState;
    public MissionPersonStates.NpcHorseStates m_sNpcHorseState;
    public MissionPersonStates.DieStates m_sCurrentDieStates; 
    public GameObject TemGameObject;
    public PermanentNpcPosCtrl permanentNpcPosCtrl;
    public int curIndex;
    public AnimationType dieAnimation;

    #endregion

    #region Methods

    public MissionPerson(PlayerBaseType type, Player player, State<MissionPerson> initState)
        : base(type, player)
    {
        // Current and previous state both start as initState, so an early revert keeps the NPC
        // where it began. The global state is installed before the initial state's Enter, which
        // runs last.
        m_pStateMachine = new StateMachine<MissionPerson>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(MissionPersonStates.GlobalPlayerState.Instance);
        m_pStateMachine.GetCurrentState().Enter(this);
    }
    /// <summary>
    /// Does nothing while the machine is null.
    /// </summary>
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

    public StateMachine<MissionPerson> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }
    #endregion
}
