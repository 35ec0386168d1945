/// <summary>
/// Look toggling with transition steps: Disable, ToDisable, ToEnable, Enable, numbered 0 to 3.
/// </summary>
public enum LookStates
{
    Disable,
    ToDisable,
    ToEnable,
    Enable,
}
