/// <summary>
/// Where a download was requested from: MainMenu 0 or GamePlaying 1.
/// </summary>
public enum DownloadingCall
{

    MainMenu = 0,

    GamePlaying
}
