/// <summary>
/// What turns to look: nothing, head, gun, or head and gun.
/// </summary>
public enum LookType
{
    Null,
    head_look,
    gun_look,
    head_and_gun_look
}
