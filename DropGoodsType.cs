/// <summary>
/// Values differ from same-named AnimalSkinMapType members; FoxSkin is 10 here, 1 there.
/// </summary>
public enum DropGoodsType{
	Null , 
	BloodVial, //1 小血瓶
	BigBloodVial ,// 2 大血瓶
	PistolAmmo , // 3 手枪子弹
	ShotgunAmmo, //猎枪子弹
	RifleAmmo, //步枪子弹
	DeerSkin, // 鹿皮
	CheetahSkin, // 豹皮
	BearSkin , // 熊皮
	WolfSkin, // 狼皮
	FoxSkin, // 狐狸皮
	GunPart1, // 枪械配件1 x
	GunPart2 , //枪械配件2 x
	GunPart3,// 枪械配件3x
	GunPart4, // 枪械配件4x
	WHISKY, // 威士忌 x

	//以下为道具类型
	Gold,
	Diamond ,
}
