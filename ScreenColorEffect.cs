/// <summary>
/// Screen overlay colours and blood-edge effects; Black is 0, so it is the default.
/// </summary>
public enum ScreenColorEffect
{
    Black,
    Red,
    BloodLeft,
    BloodRight,
    BloodTop,
    BloodDown
}
