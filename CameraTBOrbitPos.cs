/// <summary>
/// Camera orbit presets: Null 0, five mini-game views, running on foot or on horseback with their
/// mount and death transitions, and scripted walk animations.
/// </summary>
public enum CameraTBOrbitPos{
	Null,
	MiniGame_ShootPractice ,
	MiniGame_QuickDraw ,
	MiniGame_HorseRide ,
	MiniGame_Dart ,
	MiniGame_TwentyOne ,
	RunWithoutHorse ,
	RunWithoutHorse2On ,
	RunWithoutHorse2Die ,
	RunWithHorse,
	RunWithHorse2Off , 
	RunWithHorse2Die ,

	PlayWakeUpAni ,
	PlayWalkToTownAni ,
	PlayWalkOutTownAni ,
}
