/*
 * Step enums for cowboy characters: dying, following the player to a destination, and the
 * quick-draw duel sequence.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CowboyStates {
    public enum DieStates {
        Init,
        PlayingDieAnimation,
        HasDisappeared
    }

    public enum FollowPlayerToDestStates {
        Init,
        Idle,
        IsFightingEnemy,
        FollowPlayer,
        RunToMissionNpc,
        RunToDest,
        Finish
    }

    /// <summary>
    /// Members run from the enter animation through moving and the three shoot phases to win, fail
    /// and finish; inserting a member shifts the integer value of every later one.
    /// </summary>
    public enum QuickDrawStates {
        Null,
        PlayEnterAni,
        IdleWaiting,
        ResetState,
        MoveStart,
        WaitingToMove,
        Moving_R,
        Moving_L,
        CanShoot,
        Shoot_BeforePullOutGun,
        Shoot_BeforeReachShoot,
        Shoot_BeforePullInGun,
        AfterShoot,
        PlayWinAni,
        PlayFailedAni,
        Finished_Start,
        Finished_Black
    }
}
