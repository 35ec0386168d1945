/// <summary>
/// Waypoint behaviours spaced by tens from 0 to 30, with Null apart at 100.
/// </summary>
public enum NonPermanentNpcPointType
{
    WanderLine = 0,
    
    Disapear = 10,
    
    CrowdOfOnlook = 20,
    
    Sitting = 30,

    Null = 100
}
