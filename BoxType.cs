/// <summary>
/// Box tiers ascend from Wooden 0 through Bronze and Silver to Gold 3.
/// </summary>
public enum BoxType
{

    Wooden = 0,

    Bronze = 1,

    Silver = 2,

    Gold = 3
}
