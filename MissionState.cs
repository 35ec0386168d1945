public enum MissionState
{
	/// <summary>
	/// NoMission is 0 and the default state.
	/// </summary>
	NoMission, //没有任何任务
	DoingMission, //有任务且正在做
	FinishedAllMission, //完成了所有任务
}
