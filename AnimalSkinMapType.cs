/// <summary>
/// Numbers the droppable items 0 to 15: skins first, then vials, ammo, gun parts and whisky, with
/// Null as 0.
/// </summary>
public enum AnimalSkinMapType
{
    Null = 00,
    FoxSkin = 1,
    DeerSkin = 2,
    WolfSkin = 3,
    BearSkin = 4,
    JaguarSkin = 5, 
    BloodVial = 6,
    BigBloodVial = 7,
    PistolAmmo = 8,
    ShotgunAmmo = 9,
    RifleAmmo = 10,
    GunPart1 = 11,
    GunPart2 = 12,
    GunPart3 = 13,
    GunPart4 = 14,
    WHISKY = 15
}
