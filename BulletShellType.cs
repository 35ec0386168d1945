/// <summary>
/// Two ejected shell kinds: pistol shells 0 and shotgun shells 1.
/// </summary>
public enum BulletShellType
{
    BulletPistol = 00,

    BullestShotgun =01
}
