/*
 * Step enums for NPCs that come and go: being hit, watching as part of a crowd, dying,
 * disappearing, escaping, shock, sitting, talking and wandering along a line.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace NonPermanentNpcStates {
    /// <summary>
    /// The members match AnimalStates.BeHitStates and OgreStates.BeHitStates, but each is its own
    /// type.
    /// </summary>
    public enum BeHitStates {
        NULL,
        PlayingBeHitAni,
        AfterAniWaiting,
        FinishBeHit
    }

    public enum CrowdOfOnlookStates {
        Init,
        Walking2Point,
        Waiting2PlayAddIdle,
        Waitting2Change
    }

    public enum DieStates {
        Init,
        PlayingDieAnimation,
        waitingToDestroy,
        HasDisappeared
    }

    public enum DisappearStates {
        Init,
        Walking2Point,
        Waiting2Disappear,
        Disappearing,
        Waitting2Change
    }

    public enum EscapeStates {
        Init,
        LookingAround,
        Escapeing,
        WaittingToRecover
    }

    public enum ShockStates {
        Init,
        Shocking
    }

    public enum SittingStates {
        Init,
        Sleeping,
        StirCoffee,
        DrinkingCoffee
    }

    /// <summary>
    /// Init is the only member, so this flow has a single step value.
    /// </summary>
    public enum TalkingStates {
        Init
    }

    public enum WanderLineStates {
        Init,
        Wandering
    }
}
