/// <summary>
/// Grades drop rarity from VeryRare 0 up to Common 3; a lower value means rarer.
/// </summary>
public enum BoxDropLevel
{

    VeryRare = 0,

    Rare = 1,

    Uncommon = 2,

    Common = 3
}
