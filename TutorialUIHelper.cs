/// <summary>
/// Step enums for tutorial prompts on the map, in-game and shop screens; each starts at 0 with its
/// first step, not with a Null member.
/// </summary>
public enum UIMapTutorialStep
{
    Step_ClickUseBlood,
    Step_ClickBack,
    Step_Recoiver
}
/// <summary>
/// Ten steps, Setp_MoveToDest (0) to Step_WalkingToTown (9).
/// </summary>
public enum UIPlayingTutorialStep
{
    Setp_MoveToDest,
    Setp_ShootEnemy,
    Step_WaitingClickStore,
    Step_UseKnifeAttack,
    Step_EnemyDied,
    Step_GoPickDrops,
    Step_GetBlood,
    Step_CallHorse,
    Step_RidingHorse,
    Step_WalkingToTown
}
public enum UIShopTutorialStep
{
    Step_WaitingClickWeapon,
    Step_ScrollWeapon,
    Step_WaitingClickBack,
    Step_Recover
}
