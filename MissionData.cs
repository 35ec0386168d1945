/*
 * Holds mini-game counters and limits. ClearSmallGame restores their start values, including a
 * static combo count held by ShootPracticeCtrl.
 */
using UnityEngine;

public class MissionData 
{
    public int CurWinSmallGameNum;
    public int ShootPracticeCurrentRounds;
    public int QuickDrawCurrentRounds;

    public int DartFinishMinRound = 100;
    public int HorseRideWinSilver = 10;

    public void ClearSmallGame()
    {
        CurWinSmallGameNum = 0;
        DartFinishMinRound = 100;
        HorseRideWinSilver = 10;
        ShootPracticeCurrentRounds = 0;
        QuickDrawCurrentRounds = 0;
        ShootPracticeCtrl.maxComboNum = 0;
    }
}
