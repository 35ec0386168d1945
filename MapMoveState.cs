/// <summary>
/// Map gesture state: none as Null, Scaling, or Moving.
/// </summary>
public enum MapMoveState
{
    Null,
    Scaling,
    Moving
}
