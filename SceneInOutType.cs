/// <summary>
/// Scene transfer targets 1 to 9, with Null 0 and PlayerBurn last at 10.
/// </summary>
public enum SceneInOutType
{

    Null = 0,

    ToBar = 1,

    ToCanyon = 2,

    ToCell = 3,

    ToCemetery = 4,

    ToForest = 5,

    ToForest1 = 6,

    ToForest2 = 7,

    ToMine = 8,

    ToNoviceVillage = 9,

    PlayerBurn = 10
}
