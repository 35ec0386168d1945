/*
 * Step enums for mission kinds: bringing booty, a horse or an NPC back, finding goods or a horse,
 * killing, running to a destination or a scene, saving an NPC, and a small game. Every enum here
 * starts at Init (0).
 */
using System.Runtime.CompilerServices;

namespace MissionStates {
    public enum BringBootyBackStates {
        Init,
        RunToTargetDest,
        TransferBootyFinsh
    }

    /// <summary>
    /// Twelve members, from Init (0) to TransferHorseFinsh (11); the getting-on and getting-off
    /// steps sit between FindingAnimal and the black-effect steps.
    /// </summary>
    public enum BringHorseBackStates {
        Init,
        RunToTargetScene,
        RunToTargetDest,
        FindingAnimal,
        ReadyToGetOn,
        GettingOnHorse,
        ReadyToGetOffHorse,
        GettingOffHorse,
        PlayingBlackEffect,
        IsTouchingHorse,
        PlayingBlackEffect2Finsih,
        TransferHorseFinsh
    }

    public enum BringNpcBackStates {
        Init,
        KillingEnemy,
        JudgeRunToDesOrScene,
        RunToTargetScene,
        RunToTargetDest,
        WaitingNpc2MissionPlayer,
        TransferNpcFinsh
    }

    public enum FindGoodsStates {
        Init,
        KillingEnemy,
        FindngGoods,
        Finish
    }

    public enum FindHorseStates {
        Init,
        FindingAnimal,
        ReadyToGetOn,
        GettingOnHorse,
        Finished
    }

    /// <summary>
    /// KillEnemyStates has the same members but is a separate type, so a value of one becomes the
    /// other only through an explicit cast.
    /// </summary>
    public enum KillAllPeopleStates {
        Init,
        Killing
    }

    public enum KillEnemyStates {
        Init,
        Killing
    }

    public enum RunToDestinationStates {
        Init,
        RunToDes,
        Finished
    }

    public enum RunToSceneStates {
        Init,
        RunToScene,
        Finished
    }

    public enum SaveNpcStates {
        Init,
        KillingEnemy,
        FindngNpc,
        Finish
    }

    public enum SmallGameStates {
        Init,
        Playing
    }
}
