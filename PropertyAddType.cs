/// <summary>
/// Stat bonus kinds 1 to 8, such as HP, knife, headshot and gold, with Null as 0.
/// </summary>
public enum PropertyAddType
{

    Null = 0,

    HpAdd = 1,

    KnifeUp = 2,

    HeadshotUp = 3,

    GoldUp = 4,

    MoveUp = 5,

    HumanUp = 6,

    NonhumanUp = 7,

    Defense = 8
}
