/// <summary>
/// Buttons of the shared dialog: Back 0, Retry 1, GiveUp 2.
/// </summary>
public enum CommonWindowButtons
{
	Back,
	Retry, 
	GiveUp
}
