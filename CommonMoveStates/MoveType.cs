/*
 * Lists the kinds of movement a mover can use; Null (0) is the default.
 */
namespace CommonMoveStates {
    public enum MoveType {
        Null,
        Idle,
        RockCtrl,
        NavAgentMove,
        ArriveNoNav,
        ArriveNoNavNoAni,
        ArriveBackNoNav,
        ArriveNoAnimation
    }
}
