/// <summary>
/// Mini-games numbered QuickDraw 0, HorseRide, TwentyOne, ShootPractice, Dart 4.
/// </summary>
public enum MiniGameType
{

    QuickDraw = 0,

    HorseRide,

    TwentyOne,

    ShootPractice,

    Dart
}
