/// <summary>
/// Mission dialogs: accept, success, two retry variants, and give up.
/// </summary>
public enum MissionRelateWindows{
	MissionAccept,
	MissionSuccess,
	MissionFailed_Retry,
	MissionFailed_RetryContinue,
	MissionGiveUp
}
