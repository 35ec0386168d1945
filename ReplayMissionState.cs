/// <summary>
/// Replay list being shown: none, main, side or daily missions.
/// </summary>
public enum ReplayMissionState
{
	Null,

	ShowingMainMission , 

	ShowingSideMission , 

	ShowingDailyMission
}
