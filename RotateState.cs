/// <summary>
/// Rotation cycle that alternates small and large turns, each followed by waiting.
/// </summary>
public enum RotateState
{
    RotatingLittle,

    LittleWatiing,

    RotatingLarge,

    LargeWaiting,

}
