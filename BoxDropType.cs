/// <summary>
/// Categories a box drop can fall into, with Null 0 for none.
/// </summary>
public enum BoxDropType
{

    Null = 0,

    Clothes = 1,

    Guns = 2,

    Knifes = 3,

    Goods = 4,

    Horse = 5
}
