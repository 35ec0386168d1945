/// <summary>
/// Weapon kinds numbered 0 to 6; Null is 5 and Normal follows it as 6.
/// </summary>
public enum GunType{
	RightGun,//0

	DoubleGun,

	LongGunShotgun,

	LongGunRilfe,

	Knife,

	Null,

	Normal
}
