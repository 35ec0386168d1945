/// <summary>
/// Tags what a trigger collider stands for: mission givers, mini-game spots, destinations, scene
/// portals, nearby animals, dropped items or NPCs.
/// </summary>
public enum ColliderType
{

    Null = 0,

    MissionMainSender = 1,

    MissionBranchSender = 2,

    ShootingPractice = 3,

    QuickDraw = 4,

    HorseRide = 5,

    Dart = 6,

    TwentyOne = 7,

    DestinationArrive = 8,

    SceneInOut_Bar = 9,

    SceneInOut_Cell = 10,

    SceneInOut_Canyon = 11,

    /// <summary>
    /// From here values are implicit, running from Cemetery at 12 up to NearNpc at 18.
    /// </summary>
    SceneInOut_Cemetery,


    SceneInOut_Forest,


    SceneInOut_Mine,

    SceneInOut_NoviceVillage,


    NearAnimal,

    /// <summary>
    /// 掉落物品
    /// </summary>
    DropItem,

    NearNpc
}
