/// <summary>
/// Joystick touch phases: not touching 0, begin 1, touching 2, end 3.
/// </summary>
public enum RockerState
{

    NoTouching = 0,

    Begin = 1,

    Touching = 2,

    End = 3
}
