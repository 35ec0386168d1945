/// <summary>
/// Sequential effect ids 0 to 22 for hits, mission and mini-game markers, gunshots and scene
/// transfers.
/// </summary>
public enum Effects{

	Null,

	//通用特效
	GunHitWood , 
	GunHitBlood ,

	MissionMainEffect , 
	MissionBranchEffect, 
	ShootPracticeEffect ,
	QuickDrawEffect ,
	HorseRideEffect , 
	DartEffect, 
	TwentyOneEffect ,
	/// <summary>
	/// DestinationEffect is 10 here but 30 in EffectType, so casting a number across the two enums
	/// maps to a different name.
	/// </summary>
	DestinationEffect ,
	Gunshoot_Pistol ,
	Gunshoot_Rifle ,
	Gunshoot_Shotgun ,
	SceneInOut_Cell_Transmit ,
	SceneInOut_Canyon_Transmit ,
	SceneInOut_Bar_Door,
	SceneInOut_Cemetery_Transmit ,
	SceneInOut_Forest_Transmit ,
	SceneInOut_Forest_Door ,
	SceneInOut_Mine_Door ,

	SceneInOut_NoviceVillage_Transmit,
	SceneInOut_NoviceVillage_Door,

}
