/// <summary>
/// Rotation axis choice: X 0, Y 1, Z 2.
/// </summary>
public enum RotatePlane
{

    X = 0,

    Y = 1,

    Z = 2
}
