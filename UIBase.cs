/*
 * Declares a UI contract for enabling and disabling buttons, plus enums naming the common buttons,
 * common UI element types and top-level windows.
 */
using UnityEngine;

/// <summary>
/// An implementer must provide both EnableButtons and DisableButtons; the interface itself holds no
/// state.
/// </summary>
public interface UIBase {
    void EnableButtons ();
    void DisableButtons ();
}

public enum UICommonButtons {
    GemAdd,
    GoldAdd,
    BloodAdd,
    Back,
    MiniMapPack
}

public enum UICommonType {
    UICamerRotate,
    MyJoystick,
    UIMiniMap,
    Loading,
    Coin_Gem,
    Blood,
    Back,
}

/// <summary>
/// Sixteen window values, ShootPracticeUI (0) to UISetting (15).
/// </summary>
public enum UIWindows {
    ShootPracticeUI,
    QuickDrawUI,
    HorseRideUI,
    DartUI,
    TwentyOneUI,
    MissionRelateUI,
    MissionRelateUI_MissionFailed,
    ReplayMission,
    PlayingUI,
    Shop,
    MainMenu,
    Achievement,
    Pause,
    UIMap,
    UIDieRecover,
    UISetting
}
