/// <summary>
/// Selects the health-vial prompt: none 0, small or big 1 to 2, buy small or big 3 to 4.
/// </summary>
public enum BloodAddState
{

    Null = 0,

    ShowSmall = 1,

    ShowBig = 2,

    ShowBuySmall = 3,

    ShowBuyBig = 4
}
