/// <summary>
/// One drag area exists; its sole member, Fullscreen, is 0.
/// </summary>
public enum CameraDragArea
{

    Fullscreen = 0
    //FullScreenDragger:全屏拖动
}
