/*
 * Step enums for the ogre: attacking and being hit, with the same members as the animal enums, and
 * a three-step death where the animal version has five.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace OgreStates {
    public enum AttackStates {
        Init,
        RunToAttackRange,
        ReadyToAttack,
        BeforeHit1,
        AfterHit
    }

    public enum BeHitStates {
        NULL,
        PlayingBeHitAni,
        AfterAniWaiting,
        FinishBeHit
    }

    public enum DieStates {
        Init,
        PlayingDieAnimation,
        HasDisappeared
    }
}
