/// <summary>
/// Unlock categories 0 to 2; the two extra names alias Main and Branch, so a switch cannot hold
/// separate cases for them.
/// </summary>
public enum MissionUnlockType
{

    Main = 0,

    Branch =1,

    Daily =2,

    MissionMainUnlock = Main,

    MissionBranchUnlock = Branch
}
