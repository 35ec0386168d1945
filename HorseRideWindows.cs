/// <summary>
/// Horse-ride screens in order: Ready2Enter 0, Riding 1, GameOver 2.
/// </summary>
public enum HorseRideWindows
{
    Ready2Enter = 0,

    Riding,

    GameOver
}
