/// <summary>
/// Result of an AI step: movement finished 0, or continue stepping 1.
/// </summary>
public enum QuickDrawAiMoveState
{

    MoveFinish = 0,

    ContinueStep
}
