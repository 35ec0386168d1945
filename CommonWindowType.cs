/// <summary>
/// Shared dialog contents: none 0, UseSunFlower 1, WantSunFlower 2.
/// </summary>
public enum CommonWindowType
{
	NULL,
	UseSunFlower,
	WantSunFlower,
 
}
