/*
 * Step enums for the player-controlled character: mini-game flows (darts, horse ride, quick draw,
 * shooting practice, twenty-one), getting on and off a horse, running and shooting with or without
 * a horse, knife attacks, near-death recovery, waking up and scripted walks. The five mini-game
 * flows share the same opening members, Null, WaitingBlackEffect and IsBlackInitPlayer. Each
 * enum's first member is its default value 0.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MyCtrlPlayerStates {
    /// <summary>
    /// CameraFly2Target, CameraReachTarget and CameraBackToNormal follow DartFlying in that order,
    /// at values 9 to 11.
    /// </summary>
    public enum DartStates {
        Null,
        WaitingBlackEffect,
        IsBlackInitPlayer,
        WaitingToStart,
        Waiting2StartTouch,
        WaitingTouchScreen,
        TouchingScreen,
        TouchScreenEnd,
        DartFlying,
        CameraFly2Target,
        CameraReachTarget,
        CameraBackToNormal,
        WaitingGameFinish,
        GameFinish
    }

    public enum GameFinishWalkOutTownStates {
        Init,
        Walking
    }

    public enum GetOffHorseStates {
        Null,
        PlayingGetOffAnimation,
        Finished
    }

    /// <summary>
    /// Two Init-suffixed members, GetOnFromBackOutInit (1) and GetOnDirectInit (2), both come
    /// before PlayerAdjustPos.
    /// </summary>
    public enum GetOnHorseStates {
        Null,
        GetOnFromBackOutInit,
        GetOnDirectInit,
        PlayerAdjustPos,
        ReadyGetOnHorse,
        PlayingGetOnHorse,
        Finished
    }

    public enum HorseRideStates {
        Null,
        WaitingBlackEffect,
        IsBlackInitPlayer,
        WaitingToStart,
        GoGoGo,
        ArriveDes,
        Finished
    }

    /// <summary>
    /// Null (0) is the only member, so Enum.IsDefined is true for 0 alone.
    /// </summary>
    public enum HorseToDies {
        Null
    }

    /// <summary>
    /// The two before-hit steps (2 and 3) come before KnifeAfterHit, and KnifePullIn (5) is last.
    /// </summary>
    public enum KnifeAttackStates {
        Null,
        KnifeOnHandsIdle,
        KnifeBeforeHit1,
        KnifeBeforeHit2,
        KnifeAfterHit,
        KnifePullIn
    }

    public enum MissionGetOnHorseStates {
        Init,
        GetOffHorse,
        RunToPosInit,
        RunningToGetOnPos,
        GetOnHorse,
        GetOnHorseFinish
    }

    /// <summary>
    /// MissionPersonStates declares an enum with the same name and nine members; this one has
    /// three.
    /// </summary>
    public enum MissionTransforHorsesStates {
        Init,
        GetOffHorse,
        GetOffFinished
    }

    /// <summary>
    /// Unlike CowboyStates.QuickDrawStates with Moving_R and Moving_L, this flow puts MoveDecide
    /// (8) before MoveLeft and MoveRight, and ends with a single Finished (18).
    /// </summary>
    public enum QuickDrawStates {
        Null,
        WaitingBlackEffect,
        IsBlackInitPlayer,
        WaitingPlayEnterAni,
        PlayEnterAni,
        IdleWaiting,
        ResetState,
        MoveStart,
        MoveDecide,
        MoveLeft,
        MoveRight,
        CanShoot,
        Shoot_BeforePullOutGun,
        Shoot_BeforeReachShoot,
        Shoot_BeforePullInGun,
        AfterShoot,
        PlayWinAni,
        PlayFailedAni,
        Finished
    }

    public enum ReadyToDieStates {
        Null,
        PlayingReadyToDieAni,
        WaitingPlayerMakeChoose,
        ReadyToRecover,
        RecoverSuccess
    }

    public enum RunWithHorseStates {
        Null,
        Idle,
        Running,
        Running2Idle,
        PlayingIdleAnimation
    }

    /// <summary>
    /// This enum has the same members as RunWithHorseStates except Running2Idle, so
    /// PlayingIdleAnimation is 3 here but 4 there; casting between the two types mismatches steps.
    /// </summary>
    public enum RunWithoutHorseStates {
        Null,
        Idle,
        Running,
        PlayingIdleAnimation
    }

    public enum ShootingPracticeStates {
        Null,
        WaitingBlackEffect,
        IsBlackInitPlayer,
        SetParentToCamera,
        GunOnHandsAimed,
        GunOnReadToShoot_BeforeShoot,
        GunOnReadToShoot_AfterShoot,
        Finished
    }

    /// <summary>
    /// This enum adds IsTakingGuns_AfterMountEnableGunLook and
    /// IsPullInGuns_BeforeMountDisableGunLook, so shared step names get different integers in the
    /// two enums: GunOnHandsIdle is 6 here and 5 in ShootWithoutHorseStates.
    /// </summary>
    public enum ShootWithHorseStates {
        Null,
        NoGunOnHands,
        IsTakingGuns_BeforeMount,
        IsTakingGuns_AfterMountEnableGunLook,
        IsTakingGuns_AfterMount,
        GunBulletReload,
        GunOnHandsIdle,
        GunOnHandsAimed,
        GunOnReadToShoot_BeforeShoot1,
        GunOnReadToShoot_BeforeShoot2,
        GunOnReadToShoot_AfterShoot,
        IsPullInGuns_BeforeMountDisableGunLook,
        IsPullInGuns_BeforeMount,
        IsPullInGuns_AfterMount
    }

    /// <summary>
    /// It ends with GunMountInFinished (12), which the mounted version has no member for.
    /// </summary>
    public enum ShootWithoutHorseStates {
        Null,
        NoGunOnHands,
        IsTakingGuns_BeforeMount,
        IsTakingGuns_AfterMount,
        GunBulletReload,
        GunOnHandsIdle,
        GunOnHandsAimed,
        GunOnReadToShoot_BeforeShoot1,
        GunOnReadToShoot_BeforeShoot2,
        GunOnReadToShoot_AfterShoot,
        IsPullInGuns_BeforeMount,
        IsPullInGuns_AfterMount,
        GunMountInFinished
    }

    public enum TutorialWalkToTownStates {
        Init,
        Walking
    }

    /// <summary>
    /// The DealFirst4Card steps are consecutive, _Waiting at 6 and _One to _Four at 7 to 10;
    /// WaitingInsurance (11) comes before WaitingHitStandDouble.
    /// </summary>
    public enum TwentyOneStates {
        Null,
        WaitingBlackEffect,
        IsBlackInitPlayer,
        WaitingToStart,
        ResetPoker,
        WaitingSetBet,
        DealFirst4Card_Waiting,
        DealFirst4Card_One,
        DealFirst4Card_Two,
        DealFirst4Card_Three,
        DealFirst4Card_Four,
        WaitingInsurance,
        WaitingHitStandDouble,
        ClickedHit,
        ClickedStand,
        ClickedDouble,
        DealerJudge,
        DealerTurnCard,
        TwentyOneVS,
        ReadyToShowResult,
        ShowingResult,
        GameFinish
    }

    /// <summary>
    /// Starts at Init rather than Null, like the two walking enums.
    /// </summary>
    public enum WakeUpStates {
        Init,
        WakingUp,
        Ready2PlayBlack,
        PlayingBlack,
        Finish
    }
}
