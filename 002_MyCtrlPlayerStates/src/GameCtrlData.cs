using UnityEngine; 


public class GameCtrlData
{
    public static float updateTime = 0f;

    public static float LogicTime = 0;

    public GameCtrlData()
    {
        LogicTime = 0f;
        updateTime = ParamData.FrameUpdateTime;
    }

    public GameCtrlData(GameCtrlData copy)
    {
    }
}
