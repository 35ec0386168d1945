/// <summary>
/// Minimap marker kinds grouped by tens: mini-games 31 to 35, player 50, drops 100.
/// </summary>
public enum MiniMapHintsType{
	MissionMainPos = 00,
	MissionBranchPos = 01,
	EnemyPos = 10,
	ArrivePos = 20,
	ShootPractice = 31,
	Dart = 32,
	QuickDraw = 33,
	TwentyOne = 34,
	RideHorse = 35,
	PlayerPos = 50,
 	DropItem = 100 
}
