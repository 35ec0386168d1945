public enum MissionUnlockType
{

    Main = 0,

    Branch =1,

    Daily =2
}
