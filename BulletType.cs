/// <summary>
/// Ammunition kinds Pistol 0, Shotgun 1, Rilfe 2, with Null last as 3.
/// </summary>
public enum BulletType{
	Pistol,
	Shotgun,
	Rilfe,
	Null
}
