/*
 * Enumerations naming the steps of animal behaviours: attacking, being hit, dying, escaping and
 * random walking. Each enum's first member has value 0, which is also the value an unassigned
 * field of that type holds.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AnimalStates {
    public enum AttackStates {
        Init,
        RunToAttackRange,
        ReadyToAttack,
        BeforeHit1,
        AfterHit
    }

    /// <summary>
    /// Unlike the other enums here, this one starts with NULL rather than Init.
    /// </summary>
    public enum BeHitStates {
        NULL,
        PlayingBeHitAni,
        AfterAniWaiting,
        FinishBeHit
    }

    public enum DieStates {
        Init,
        PlayingDieAnimation,
        WaitingToGenerateSkin,
        DestroyObject,
        Finished
    }

    public enum EscapeStates {
        Init,
        Escaping,
        Finish
    }

    public enum WalkRandomStates {
        Init,
        Walk,
        Idle,
        PlayingIdle2Ani
    }
}
