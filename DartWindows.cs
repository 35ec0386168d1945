/// <summary>
/// Dart screens in order: Ready2Enter 0, Shooting 1, GameOver 2.
/// </summary>
public enum DartWindows
{
	 Ready2Enter 	= 0 	,
	 Shooting   		,
	 GameOver
}
