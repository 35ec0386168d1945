/*
 * Drives an enemy NPC on a StateMachine<enemy_npc>. The constructor builds and enters the machine,
 * MyUpdate advances it, HandleMessage passes telegrams on, and RecoverPreviousState reverts to the
 * recorded prior state.
 */
using UnityEngine;

public class enemy_npc : PlayerBase
{
    #region Members
    private StateMachine<enemy_npc> m_pStateMachine;

    public NPCenemyStates.DieStates m_sCurrentDieStates;
    public NPCenemyStates.RideAttackStates m_sCurRideAttackStates;
    public NPCenemyStates.FallOffHorseStates m_sCurFallOffHorseStates;
    public NPCenemyStates.TutorilaStates m_sCurTutorial;
    public AnimationType dieAnimation;

    #endregion

    #region Methods
    public enemy_npc(PlayerBaseType type, Player player, State<enemy_npc> initState) : base(type, player)
    {
        // Current and previous both start as initState, so reverting before any transition keeps
        // the enemy there. The initial Enter runs only after the global state is set.
        m_pStateMachine = new StateMachine<enemy_npc>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(NPCenemyStates.GlobalPlayerState.Instance);
        m_pStateMachine.GetCurrentState().Enter(this);
    }
    /// <summary>
    /// Skips the update while the machine is null.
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

    public StateMachine<enemy_npc> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }
    #endregion
}
