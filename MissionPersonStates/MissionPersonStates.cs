/*
 * Step enums for mission characters. A dancer, a waiter and several NPC roles each get a short
 * Init-first cycle of idling, walking and a role action. Shared flows cover dying, idling,
 * entering a mission area and transferring horses.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MissionPersonStates {
    public enum DancerStates {
        Init,
        Idle,
        WalkingDes,
        Dancing
    }

    /// <summary>
    /// The member names match the DieStates of NPCenemyStates and NonPermanentNpcStates, but each
    /// is a distinct type, so a file that imports more than one of these namespaces must qualify
    /// the name.
    /// </summary>
    public enum DieStates {
        Init,
        PlayingDieAnimation,
        waitingToDestroy,
        HasDisappeared
    }

    /// <summary>
    /// This enum and IdleStates start at Null instead of Init, so their default value 0 is Null.
    /// </summary>
    public enum EnterMissionAreaStates {
        Null,
        WaitingToTalk,
        PlayingTalkingAni,
        FinishTalkingAni
    }

    public enum IdleStates {
        Null,
        WaitingToPlayIdle,
        PlayingIdle
    }

    /// <summary>
    /// MyCtrlPlayerStates also declares an enum with this name, with only three members; the two
    /// types convert only through an explicit cast.
    /// </summary>
    public enum MissionTransforHorsesStates {
        Init,
        RunToHorse,
        ArriveDes,
        TouchingHorse,
        Waitting,
        HorseReadyToGo,
        GroomReadtToGo,
        bringBackHorse,
        Finished
    }

    public enum NpcBlacksmithStates {
        Init,
        Idle,
        WalkingDes,
        Working
    }

    public enum NpcBountyHunterStates {
        Init,
        Idle,
        StirCoffee,
        DrinkingCoffee
    }

    public enum NpcGroomStates {
        Init,
        Idle,
        WalkingDes,
        PickWarrant
    }

    public enum NpcHorseStates {
        Init,
        Idle,
        WalkingDes,
        PlayingTouch
    }

    public enum NpcSheriffStates {
        Init,
        Idle,
        WalkingDes,
        PickWarrant
    }

    public enum NpcShopownerStates {
        Init,
        Idle,
        ClearingTable
    }

    public enum WaiterStates {
        Init,
        Walking2Des,
        Waiting2Walk
    }
}
