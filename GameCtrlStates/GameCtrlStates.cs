/*
 * Step enums for the game controller's modes. Dartstates, HRstates, QDstates, SPstates and
 * TwentyOnestates each run from a black screen effect to a finished state, while GameFinishStates,
 * ReplayMissionStates and TutorialStates cover leaving, replaying a mission and the tutorial.
 * Every enum starts at Null or Init, value 0, which is also what an unassigned field holds.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GameCtrlStates {
    public enum Dartstates {
        Null,
        PlayingBlack,
        Waiting2Round,
        ShowingRound,
        Shooting,
        Waiting2ShowGameOver,
        ShowingGameOver,
        FinishedPlayingBlack,
        FinishedGame
    }

    public enum GameFinishStates {
        Init,
        PlayingEffect,
        Walking,
        Ready2Exit,
        Exiting
    }

    public enum HRstates {
        Null,
        PlayingBlack,
        Waiting2ShowReady,
        ShowingReady,
        ShowingGo,
        Runing,
        ArriveDes,
        Waiting2ShowGameOver,
        ShowingGameOver,
        FinishedPlayingBlack,
        FinishedGame
    }

    /// <summary>
    /// Nineteen members, from Null (0) to FinishedGame (18); inserting a step renumbers every
    /// member after it.
    /// </summary>
    public enum QDstates {
        Null,
        PlayingBlack,
        GenerateAi,
        PlayingEnterAni,
        Ready2Blacking,
        GeneratingAI,
        Waiting2ShowRound,
        ShowRounding,
        ShowReady,
        WaitingToShowFire,
        ShowFire,
        AIMove,
        WaitingGunFire,
        AfterGunFire,
        ResetPlayerState,
        ShowFinishUI,
        WaitingClickFinish,
        FinishedPlayingBlack,
        FinishedGame
    }

    public enum ReplayMissionStates {
        Init,
        PlayingBlackEffect,
        Waitting2ShowMissionDis,
        Finished
    }

    /// <summary>
    /// The last member is FinshedSP (10), not FinishedGame as in the other mini-game flows.
    /// </summary>
    public enum SPstates {
        Null,
        PlayingBlack,
        Waiting2ShowRound,
        ShowRounding,
        Waiting2StartFirstTarget,
        Waiting2ShowTarget,
        ShowingTarget,
        ShowFinishUI,
        WaitingClickFinish,
        FinishedPlayingBlack,
        FinshedSP
    }

    /// <summary>
    /// The ShowWords members follow a fixed order, ThisIsWest to Disappear at values 10 to 14;
    /// Waiting2Show7Day comes last at 17, after TutorialFinished.
    /// </summary>
    public enum TutorialStates {
        Init,
        RuningToDest,
        ArriveDest1,
        GeneratingEnemy,
        ReadyToShootEnemy,
        ShootingEnemy,
        WaitingClickButton,
        NavRunningToDes,
        ArriveTownPlayingBlackEffect,
        WaitingToShowWords,
        ShowWordsThisIsWest,
        ShowWordsYouNotNew,
        ShowWordsButDoYou,
        ShowWordsAndWhat,
        ShowWordsDisappear,
        PlayingBlackEffect,
        TutorialFinished,
        Waiting2Show7Day
    }

    public enum TwentyOnestates {
        Null,
        PlayingBlack,
        WaitingCamFlying,
        Playing,
        FinishedPlayingBlack,
        FinishedGame
    }
}
