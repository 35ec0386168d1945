/*
 * Step enums for enemy NPCs: dying, falling off a horse, attacking while riding, and a tutorial
 * shooting sequence.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace NPCenemyStates {
    public enum DieStates {
        Init,
        PlayingDieAnimation,
        waitingToDestroy,
        HasDisappeared
    }

    public enum FallOffHorseStates {
        Init,
        FallOffHorse_BeforeMove,
        FallOffHorse_Moving,
        FallOffHorse_Finish
    }

    /// <summary>
    /// Two being-hit members (1 and 2) come before the gun-taking steps, and RunToShootPos is last
    /// at 11, so numeric order here does not follow the gun steps' order.
    /// </summary>
    public enum RideAttackStates {
        Init,
        HorseBeingHit,
        RiderBeingHit,
        IsTakingGuns_BeforeMount,
        IsTakingGuns_AfterMount,
        GunOnHandsAimed,
        ReadyToReloadBullet,
        ReloadBullets,
        GunOnReadToShoot_BeforeShoot1,
        GunOnReadToShoot_BeforeShoot2,
        GunOnReadToShoot_AfterShoot,
        RunToShootPos
    }

    /// <summary>
    /// There is no Init or Null member, so the default value 0 is WaitingAwakeIdle.
    /// </summary>
    public enum TutorilaStates {
        WaitingAwakeIdle,
        WaitingToTakeGun,
        IsTakingGuns_BeforeMount,
        IsTakingGuns_AfterMount,
        GunOnHandsAimed,
        ReadyToReloadBullet,
        ReloadBullets,
        GunOnReadToShoot_BeforeShoot1,
        GunOnReadToShoot_BeforeShoot2,
        GunOnReadToShoot_AfterShoot
    }
}
