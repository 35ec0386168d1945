/*
 * Step enums for a horse: being ridden, dying and walking to a stable, each starting at Init (0).
 */
using System.Runtime.CompilerServices;

namespace HorseStates {
    public enum BeingRidingStates {
        Init,
        Riding,
        BeHiting
    }

    public enum DieStates {
        Init,
        PlayingDieAnimation,
        HasDisappeared
    }

    public enum WalkToStableStates {
        Init,
        Walking,
        Reached
    }
}
