/// <summary>
/// Effect ids with gaps: hits 1 to 2, then 10, 20, 30, and shots and scene effects 40 to 44.
/// </summary>
public enum EffectType{

	Null,

	//通用特效
	GunHitWood , 
	GunHitBlood ,
	MissionReceiveEffect = 10 ,
	MiniGameEffect = 20 ,
	DestinationEffect = 30 ,
	Gunshoot_Pistol = 40,
	Gunshoot_Rifle = 41,
	Gunshoot_Shotgun = 42,
	SceneTransmit = 43,
	SceneOpenDoor = 44

}
