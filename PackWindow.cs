/// <summary>
/// Inventory tabs: none 0, then blood, bullet, gun part and animal skin 1 to 4.
/// </summary>
public enum PackWindow
{
	Null,
	Blood ,
	Bullet, 
	GunPart,
	AniSkin
}
