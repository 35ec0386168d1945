public enum ButtonState {
    Click,
    PressDown,
    Release,
    PressMove
}

public enum ExitCollider {
    Null,
    ToMiddle
}

public enum ShootPracticeWindows {
    Ready2Enter,
    Shooting,
    GameOver
}

#if DUPLICATE_ENUMS //编译用的是ShootTargetRotate.cs里的
public enum ShootTargetRotateState {
    DoNothing,
    IsUping,
    IsDowing,
    isMoving
}
#endif

public enum ShootTargetType {
    ahead = 1,
    middle = 2,
    back = 3
}

public enum TutorialStep {
    Null,
    MainMenuStart,
    SwipeMoveToDes,
    ShootTheEnemy,
    ClickStore,
    ShopClickWeapon,
    ShopScrollWeapon,
    ShopWaitingClickBuy,
    ShopWaitingClickBack,
    UseKnifeAttack,
    EnmeyDied,
    GoPickDrops,
    PickdedBlood,
    MapClickUse,
    MapClickBack,
    CallHorse,
    RidingHorse,
    Walk_WordsThisWest,
    Walk_WordsYouNotNew,
    Walk_WordsButDoYou,
    Walk_WordsAndWhat,
    Walk_DisappearWords,
    FinishedAll,
    QuickDraw_MoveLeft,
    QuickDraw_MoveRight,
    Dart_MoveTop,
    QuickDrawTap,
    Claim7DailyReward,
    UpgradWeapon,
    MissionFailedBuyWeapon,
    MissionFailedCloseGiveUp,
    MapItem0_Expand,
    MapItem1_Expand,
    MapItem2_Expand,
    MapItem3_Expand,
    MapItem4_Expand,
    ClickSideMission
}

public enum TutorialWords {
    SwipeToMove,
    ShootTheEnemy,
    DrawYourGun,
    ClickWeapon,
    KillTheEnemy,
    PickDrop,
    GetBlood,
    CallHorse,
    MiniTapTheRightTime,
    Reload
}

public enum TwentyOneWindows {
    Null,
    Ready2Enter,
    Playing_Bet
}

public enum TwentyOneWindowState {
    HideBetShowScore,
    ShowHSD,
    ShowHS,
    ShowS,
    ShowInsurance,
    HideHSD,
    HideInsurance,
    ShowGameOver
}

public enum UIAnimationType {
    Null,
    Alpha,
    Scale,
    Position,
    Alpha_Scale
}

public enum WeaponType {
    Gun_Short,
    Gun_Long,
    Knife,
    Null
}
