/// <summary>
/// Quick-draw screens in order: Ready2Enter 0, Shooting 1, GameOver 2.
/// </summary>
public enum QuickDrawWindows
{
     Ready2Enter 	= 0 	,
     Shooting   		,
     GameOver
}
