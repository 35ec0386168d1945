/// <summary>
/// Eagle flight states: NULL 0, Flying 1, IdleFly 2.
/// </summary>
public enum EagleState
{

    NULL = 0,

    Flying = 1,

    IdleFly = 2
}
