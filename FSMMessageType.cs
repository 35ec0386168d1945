/// <summary>
/// Names each message passed to the state machines, from game flow and mini-game events to
/// character states, player control, mission steps, NPC behaviour and UI clicks. Only NULL is given
/// a number; the other 148 members count up by one in declaration order.
/// </summary>
public enum FSMMessageType
{

    NULL = 0
    , 

    /// <summary>
    /// GameStart is 1; from here to GameFinish_CreditSkip at 7 come overall game-flow messages.
    /// </summary>
    GameStart

    , 

    GameNormalMission

    , 

    GameReady2ReplayMission

    , 

    GameAcceptedMission

    , 

    GameTutorial

    , 

    GameFinish

    , 

    GameFinish_CreditSkip

    , 

    /// <summary>
    /// Shooting practice messages take 8 to 11.
    /// </summary>
    GameShootPracticeBegin

    , 

    GameShootPracticeHitSuccess

    , 

    GameShootPracticeLeave

    , 

    GameShootPracticeGiveUp

    , 

    /// <summary>
    /// Quick draw messages take 12 to 22, including enter-animation start and finish.
    /// </summary>
    GameQuickDrawBegin

    , 

    GameQuickDrawCanFire

    , 

    GameQuickDrawMyFire

    , 

    GameQuickDrawAIFire

    , 

    GameQuickDrawMove

    , 

    GameQuickDrawResetState

    , 

    GameQuickDrawLeave

    , 

    GameQuickDrawGiveUp

    , 

    GameQuickDrawRetry

    , 

    GameQuickDrawPlayEnterAni

    , 

    GameQuickDrawFinishEnterAni

    , 

    /// <summary>
    /// Horse ride messages take 23 to 26.
    /// </summary>
    GameHorseRideBegin

    , 

    GameHorseRideLeave

    , 

    GameHorseRideGiveUp

    , 

    GameHorseRideArrive

    , 

    /// <summary>
    /// Dart messages take 27 to 31.
    /// </summary>
    GameDartBegin

    , 

    GameDartLeave

    , 

    GameDartGiveUp

    , 

    GameDartNextRound

    , 

    GameDartFinish

    , 

    /// <summary>
    /// Twenty-one messages take 32 to 34; per-hand player actions follow under MyCtrl_.
    /// </summary>
    GameTwentyOneBegin

    , 

    GameTwentyOneLeave

    , 

    GameTwentyOneGiveUp

    , 

    /// <summary>
    /// InitState is 35; from here to PlayerAttackNpc at 56 come generic character and horse states.
    /// </summary>
    InitState

    , 

    Idle

    , 

    BeControlled

    , 

    WalkRondom

    , 

    Die

    , 

    BeHit

    , 

    ToBeHitState

    , 

    GetOnHorse

    , 

    GetOffHorse

    , 

    ModelGenerate

    , 

    EnterMissionArea

    , 

    ExitMissionArea

    , 

    EnemyAttack

    , 

    /// <summary>
    /// Escape is 48, a separate value from Npc_Escape at 136.
    /// </summary>
    Escape

    , 

    FollowPlayerToDest

    , 

    RideAttack

    , 

    BeingRide

    , 

    HorseDie

    , 

    FallOffHorse

    , 

    HorseBeHit

    , 

    RiderDie

    , 

    PlayerAttackNpc

    , 

    /// <summary>
    /// MyCtrl_ messages, for the player's own character, take 57 to 91.
    /// </summary>
    MyCtrl_ChangedWeapon

    , 

    MyCtrl_ReloadBullets

    , 

    MyCtrl_RunWithoutHorse

    , 

    /// <summary>
    /// WakeUp and WakeUpA are separate values, 60 and 61.
    /// </summary>
    MyCtrl_WakeUp,

    MyCtrl_WakeUpA

    , 

    MyCtrl_KnifeAttack

    , 

    MyCtrl_RunWithHorse

    , 

    MyCtrl_ShootWithoutHorse

    , 

    MyCtrl_ShootWithHorse

    , 

    MyCtrl_ReadyToDie

    , 

    MyCtrl_RecoverSuccess

    , 

    MyCtrl_RecoverFailed

    , 

    MyCtrl_HorseDead

    , 

    MyCtrl_AcceptShootGame

    , 

    MyCtrl_AcceptDrawGame

    , 

    MyCtrl_AcceptRideGame

    , 

    MyCtrl_AcceptDartGame

    , 

    MyCtrl_DartBeginShoot

    , 

    MyCtrl_DartFlying

    , 

    MyCtrl_DartShootFailed

    , 

    MyCtrl_TwentyOneBeginPlay

    , 

    MyCtrl_TwentyOneFinishBet

    , 

    MyCtrl_TwentyOneStand

    , 

    MyCtrl_TwentyOneHit

    , 

    MyCtrl_TwentyOneDouble

    , 

    MyCtrl_TwentyOneInsuranceYes

    , 

    MyCtrl_TwentyOneInsuranceNo

    , 

    MyCtrl_TwentyOneRetry

    , 

    MyCtrl_AcceptTwentyOneGame

    , 

    MyCtrl_IsBlackInitPlayer

    , 

    MyCtrl_HorseRideGo

    , 

    MyCtrl_ArriveDes

    , 

    MyCtrl_GameFinishWalkOutTown

    , 

    MyCtrl_TutorialWalkToTown

    , 

    MyCtrl_TutorialFinished
    , 

    /// <summary>
    /// Mission_ messages take 92, this one, through Mission_NpcHorse at 130.
    /// </summary>
    Mission_RunToScene

    , 

    Mission_RunToDes

    , 

    Mission_DestinationArrive

    , 

    Mission_KillEnemy

    , 

    Mission_KilledOneEnemy

    , 

    Mission_TimeFinished

    , 

    Mission_PickedSkin

    , 

    Mission_PlaySmallGame

    , 

    Mission_SmallGameWin

    , 

    Mission_Idle

    , 

    Mission_FindHorse

    , 

    Mission_ClickAnimalButton

    , 

    /// <summary>
    /// Mission_GetOnHorse is 104, distinct from the plain GetOnHorse at 42.
    /// </summary>
    Mission_GetOnHorse

    , 

    Mission_FinishedGetOnHorse

    , 

    Mission_BringHorseBack

    , 

    Mission_TransferHorse

    , 

    Mission_ArrivePos

    , 

    Mission_PlayTouchAni

    , 

    Mission_TouchAniFinish

    , 

    Mission_GetOffFinish

    , 

    Mission_BringHorseFinished

    , 

    Mission_BringBootyBack

    , 

    Mission_SaveNpc

    , 

    Mission_BringNpcBack

    , 

    Mission_FollowPlayer

    , 

    Mission_RunToMissionNPC

    , 

    Mission_ReachMissionNPC

    , 

    Mission_FindGoods

    , 

    Mission_Giveuped

    , 

    Mission_HitCollectableBottle

    , 

    Mission_KillAllPeople

    , 

    Mission_NpcSheriff

    , 

    Mission_NpcGroom

    , 

    Mission_NpcBlacksmith

    , 

    Mission_NpcShopowner

    , 

    Mission_NpcDancer

    , 

    Mission_NpcWaiter

    , 

    Mission_NpcBountyHunter

    , 

    Mission_NpcHorse

    , 

    /// <summary>
    /// Npc_ messages take 131 to 137.
    /// </summary>
    Npc_WanderLine

    , 

    Npc_Disapear

    , 

    Npc_CrowdOfOnlook

    , 

    Npc_Sitting

    , 

    Npc_Shock

    , 

    Npc_Escape

    , 

    Npc_Tutorial

    , 

    ClickedButtonStore

    , 

    ClickedButtonWeapon

    , 

    WeaponlistKnifeReached

    , 

    ClickedButtonEquiped

    , 

    ClickedShopBack

    , 

    /// <summary>
    /// DropItem is 143 here but 17 in ColliderType, so matching the two by number fails.
    /// </summary>
    DropItem

    , 

    PickItem

    , 

    ClickedButtonMap

    , 

    ClickedMapUseBlood

    , 

    ClickedMapBack

    , 
    /// <summary>
    /// ClickedRideHorse is 148; adding members after it keeps earlier numbers, while inserting
    /// above shifts each later value.
    /// </summary>
    ClickedRideHorse
}
