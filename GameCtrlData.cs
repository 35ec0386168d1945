/*
 * Holds the game controller's state machine, three time regulators, the current sub-state of each
 * game mode, a destination and a few tutorial flags. The two static timers are shared by all
 * instances. The default constructor resets them.
 */
using UnityEngine; 


public class GameCtrlData
{
    /// <summary>
    /// Static, so one value is shared by every GameCtrlData and can be read without an instance.
    /// </summary>
    public static float updateTime = 0f;

    public static float LogicTime = 0;

    public StateMachine<GameCtrlEntity> m_pStateMachine;
    public FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
    public FlexibleTimeRegulator m_tTimeRegulator2 = new FlexibleTimeRegulator();
    public FlexibleTimeRegulatorFirstTime m_tTimeFirstRegulator = new FlexibleTimeRegulatorFirstTime();
    public GameCtrlStates.GameFinishStates m_sCurFinishState;
    public GameCtrlStates.HRstates m_sCurHrState;
    public GameCtrlStates.QDstates m_sCurQdState;
    public GameCtrlStates.ReplayMissionStates m_sCurReplayState;
    public GameCtrlStates.SPstates m_sCurSpState;
    public GameCtrlStates.TutorialStates m_sCurTutorialState;
    public GameCtrlStates.Dartstates m_sCurDartState;
    public GameCtrlStates.TwentyOnestates m_sCurTwentyOneState;
    public Vector3 Destination;
    public bool SaveFlurryBulletFirstShoot;
    public bool tutorialHasPressHorseSprint;
    public bool tutorialHasShowHorseSprint;

    /// <summary>
    /// Building a new instance sets the shared LogicTime back to zero and updateTime to
    /// ParamData.FrameUpdateTime, which affects any other instance too.
    /// </summary>
    public GameCtrlData()
    {
        LogicTime = 0f;
        updateTime = ParamData.FrameUpdateTime;
    }

    public GameCtrlData(GameCtrlData copy)
    {
    }
}
