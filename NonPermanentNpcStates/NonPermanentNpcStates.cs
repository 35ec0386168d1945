/*
 * Drives non-permanent NPCs through a set of states, each a singleton created on first use whose
 * Enter, Execute, Exit and OnMessage receive the NPC. Per-NPC progress lives on the NPC itself, in
 * enum sub-step fields and the two time regulators in m_dPlayerBaseData, so one state object
 * serves every NPC. Enter resets that sub-step and must run before Execute. Execute advances at
 * most one sub-step per call, usually when a regulator's IsTimeEnd reports true or IsArriveXZ
 * reports arrival. Hit reactions never switch state here: they dispatch a message to the NPC's own
 * ID, and the ambient states finish by calling ChangeNonPermanentState(false).
 */
using UnityEngine;

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Walks the NPC to its slot's target, turns to that target's yaw, hides it for 5 to 8 seconds,
    /// then shows it again turned around before calling ChangeNonPermanentState(false).
    /// </summary>
    class Disappear : State<NonPermanentNpc>
    {
        /// <summary>
        /// Created on first read of Instance and shared by every NPC, so it must not hold per-NPC
        /// data; that data lives on the NPC passed to each method.
        /// </summary>
        private static Disappear instance;
        private Disappear()
        {
        }

        public static Disappear Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Disappear();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            // Marks the NPC's position slot as owned in the area controller before any movement
            // starts, then restarts the sub-step at Init so that re-entering this state does not
            // resume part-way through.
            NonPermanentNpcAreaCtrl.GetInstance().SetAreaOwned(player.nonPermanentNpcPos);
            player.m_sCurDisappearStates = DisappearStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sCurDisappearStates)
            {
                case DisappearStates.Init:
                    {
                        // Init runs once: it starts navmesh movement at walking speed toward the
                        // slot's target transform and moves straight on to Walking2Point.
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                        player.m_dPlayer.SetNavMesDestination(player.nonPermanentNpcPos.GetCommonTargetTransform().position);
                        player.m_sCurDisappearStates = DisappearStates.Walking2Point;
                        break;
                    }
                case DisappearStates.Walking2Point:
                    {
                        // Stays in this step, re-checking IsArriveXZ on each call, until it
                        // reports arrival.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                            // Short random pause of 0.2 to 0.5 seconds before hiding, while the
                            // NPC turns to the yaw of the target transform.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.2f, 0.5f));
                            player.m_dPlayer.RotateToDes(player.nonPermanentNpcPos.GetCommonTargetTransform().rotation.eulerAngles.y);
                            player.m_sCurDisappearStates = DisappearStates.Waiting2Disappear;
                        }
                        break;
                    }

                case DisappearStates.Waiting2Disappear:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // The NPC is hidden, and the same regulator is reused to time the
                            // hidden period of 5 to 8 seconds.
                            player.m_dPlayer.SetActive(false);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(5f, 8f));
                            player.m_sCurDisappearStates = DisappearStates.Disappearing;
                        }
                        break;
                    }
                case DisappearStates.Disappearing:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // Adds 180 degrees to the current yaw before reappearing, so the NPC
                            // comes back facing the other way; for example, a yaw of 90 becomes
                            // 270.
                            player.m_dPlayer.SetRotation(player.m_dPlayer.GetRotation().eulerAngles.y + 180);
                            player.m_dPlayer.SetActive(true);
                            player.m_sCurDisappearStates = DisappearStates.Waitting2Change;
                        }
                        break;
                    }

                case DisappearStates.Waitting2Change:
                    {
                        // The sub-step is not advanced here, so ChangeNonPermanentState(false) is
                        // called on every Execute until the NPC leaves Disappear.
                        player.ChangeNonPermanentState(false);
                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {
        }

        /// <summary>
        /// BeHit and PlayerAttackNpc are consumed by returning true; any other message returns
        /// false, which reports it as not handled.
        /// </summary>
        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    {
                        // A hit does not change state directly. The NPC sends itself EnemyAttack
                        // when PlayerHasGun is true and ToBeHitState otherwise, and the receiver
                        // of that message performs the switch.
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                        }

                        return true;
                    }

                case FSMMessageType.PlayerAttackNpc:
                    {
                        // While hidden by SetActive(false) in Waiting2Disappear, the message is
                        // consumed with no reaction.
                        if (!player.m_dPlayer.IsActive())
                        {
                            return true;
                        }

                        // BeScared is called only when IsDangerousRange holds; otherwise the
                        // message is still reported as handled.
                        if (player.IsDangerousRange())
                        {
                            player.BeScared();
                        }
                        return true;
                    }

                default:
                    return false;
            }
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Starts with the same walk to the slot as Disappear. On arrival the NPC idles 3 to 6 seconds,
    /// plays an extra idle animation, waits another 5 to 10 seconds, then calls
    /// ChangeNonPermanentState(false).
    /// </summary>
    class CrowdOfOnlook : State<NonPermanentNpc>
    {
        private static CrowdOfOnlook instance;
        private CrowdOfOnlook()
        {
        }

        public static CrowdOfOnlook Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CrowdOfOnlook();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            NonPermanentNpcAreaCtrl.GetInstance().SetAreaOwned(player.nonPermanentNpcPos);
            // Restarting at Init on each Enter means a later visit to this state walks to the slot
            // again.
            player.m_sCurCrowdOfOnlookStates = CrowdOfOnlookStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sCurCrowdOfOnlookStates)
            {
                case CrowdOfOnlookStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                        player.m_dPlayer.SetNavMesDestination(player.nonPermanentNpcPos.GetCommonTargetTransform().position);
                        player.m_sCurCrowdOfOnlookStates = CrowdOfOnlookStates.Walking2Point;
                        break;
                    }

                case CrowdOfOnlookStates.Walking2Point:
                    {
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                            // Timer for the first idle: a random 3 to 6 seconds before PlayIdleAdd
                            // runs.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(3f, 6f));
                            player.m_dPlayer.RotateToDes(player.nonPermanentNpcPos.GetCommonTargetTransform().rotation.eulerAngles.y);
                            player.m_sCurCrowdOfOnlookStates = CrowdOfOnlookStates.Waiting2PlayAddIdle;
                        }
                        break;
                    }

                case CrowdOfOnlookStates.Waiting2PlayAddIdle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayer.PlayIdleAdd();
                            // The second wait of 5 to 10 seconds starts as soon as the extra idle
                            // animation is triggered, so that animation plays inside this window.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(5f, 10f));
                            player.m_sCurCrowdOfOnlookStates = CrowdOfOnlookStates.Waitting2Change;
                        }
                        break;
                    }

                case CrowdOfOnlookStates.Waitting2Change:
                    {
                        // Unlike the last step of Disappear, this one waits for the regulator
                        // before calling ChangeNonPermanentState(false).
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.ChangeNonPermanentState(false);
                        }

                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {

        }
        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    {
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                        }
                        return true;
                    }

                // There is no visibility check here, because this state never hides the NPC.
                case FSMMessageType.PlayerAttackNpc:
                    {
                        if (player.IsDangerousRange())
                        {
                            player.BeScared();
                        }
                        return true;
                    }

                default:
                    return false;
            }
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Holds the NPC idle in a shock animation for at most 5 to 9 seconds. A second, 2-second
    /// regulator allows an earlier exit through IsSafeRange.
    /// </summary>
    class Shock : State<NonPermanentNpc>
    {
        private static Shock instance;
        private Shock()
        {
        }

        public static Shock Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Shock();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            // Unlike the ambient states, Enter claims no area slot; it only restarts the sub-step.
            player.m_sShockState = ShockStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sShockState)
            {
                case ShockStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        player.m_dPlayer.PlayShockAni();
                        player.m_sShockState = ShockStates.Shocking;
                        // Two regulators run at once: m_tTimeRegulator caps the whole shock at a
                        // random 5 to 9 seconds, and m_tTimeRegulator2 paces the safety check at 2
                        // seconds.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(5f, 9f));
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(2f);
                        break;
                    }

                case ShockStates.Shocking:
                    {
                        // The cap is tested first, so once it runs out the NPC leaves even if
                        // IsSafeRange is false. PlayLayerTopTransition plays before each exit, and
                        // return skips the remaining checks in this call.
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayer.PlayLayerTopTransition();
                            player.ChangeNonPermanentState(false);
                            return;
                        }

                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            // ReEnableRegulator is called on the check timer before IsSafeRange is
                            // tested, so it runs whether or not the NPC turns out to be safe.
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            if (player.IsSafeRange())
                            {
                                player.m_dPlayer.PlayLayerTopTransition();
                                player.ChangeNonPermanentState(false);
                                return;
                            }
                        }

                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {

        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    {
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                        }

                        return true;
                    }

                case FSMMessageType.PlayerAttackNpc:
                    {
                        // An attack during shock only calls ReEnableRegulator on the cap timer;
                        // the state stays Shock and the message counts as handled.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();
                        return true;
                    }

                default:
                    return false;
            }
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Makes the NPC look toward the controlled player, run to a point from GetEscapePos, then
    /// stand facing the player until it recovers. If no escape point is found, or danger persists
    /// on arrival, it sends itself Npc_Shock.
    /// </summary>
    class Escape : State<NonPermanentNpc>
    {
        private static Escape instance;
        private Escape()
        {
        }

        public static Escape Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Escape();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            player.m_sEscapeState = EscapeStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sEscapeState)
            {
                case EscapeStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        player.m_sEscapeState = EscapeStates.LookingAround;
                        // The look-around lasts a random 1 to 1.5 seconds on the main regulator.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(1f, 1.5f));

                        // The side of the look animation follows IsStandingOnYourRight, called
                        // with the controlled player's position: look_R when it returns true,
                        // look_L otherwise.
                        if (player.m_dPlayer.IsStandingOnYourRight(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition()))
                        {
                            player.m_dPlayer.PlayLookAround(AnimationType.look_R);
                        }
                        else
                        {
                            player.m_dPlayer.PlayLookAround(AnimationType.look_L);
                        }
                        break;
                    }

                case EscapeStates.LookingAround:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // tarPos starts at Vector3.zero, is filled through ref, and is used
                            // only when GetEscapePos returns true.
                            Vector3 tarPos = Vector3.zero;
                            if (player.GetEscapePos(ref tarPos))
                            {
                                // The escape uses MaxRunSpeed, where the ambient states walk to
                                // their slots at MaxWalkSpeed.
                                player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                                player.m_dPlayer.SetNavMesDestination(tarPos);
                                player.m_sEscapeState = EscapeStates.Escapeing;
                                // Random.Range(2, 3f) resolves to the float overload because one
                                // argument is a float, giving 2 to 3 seconds on the main
                                // regulator; m_tTimeRegulator2 bounds the run at 5 seconds.
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(2, 3f));
                                player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(5f);
                            }
                            else
                            {
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Npc_Shock);
                            }

                            // The top-layer transition plays whether or not an escape point was
                            // found.
                            player.m_dPlayer.PlayLayerTopTransition();
                        }

                        break;
                    }

                case EscapeStates.Escapeing:
                    {
                        // On arrival the NPC settles if it is out of danger range or the 5-second
                        // regulator has run out. If it is still in danger with time left, it sends
                        // itself Npc_Shock instead.
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            if (!player.IsDangerousRange() || player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                            {
                                player.m_dPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition());
                                player.m_sEscapeState = EscapeStates.WaittingToRecover;
                                // The recovery wait here is 4 to 8 seconds, longer than the 3 to 5
                                // seconds used when the main regulator ends the run early.
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(4f, 8f));
                            }
                            else
                            {
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Npc_Shock);
                            }
                        }

                        // The main regulator lets the run stop before arrival: when it ends,
                        // ReEnableRegulator is called and the danger range is tested, and only an
                        // NPC out of range moves to WaittingToRecover.
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();

                            if (!player.IsDangerousRange())
                            {
                                player.m_dPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition());
                                player.m_sEscapeState = EscapeStates.WaittingToRecover;
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(3f, 5f));
                            }
                        }
                        break;
                    }

                case EscapeStates.WaittingToRecover:
                    {
                        // Turns toward the controlled player on every call while waiting, so the
                        // NPC keeps facing the player as the player moves.
                        player.m_dPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition());

                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.ChangeNonPermanentState(false);
                        }
                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    {
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                        }

                        return true;
                    }

                // An attack during the escape calls ReEnableRegulator on both regulators and keeps
                // the current state.
                case FSMMessageType.PlayerAttackNpc:
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                        return true;
                    }

                default:
                    return false;
            }
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Plays the hit reaction and waits for most of it. Then the NPC sends itself EnemyAttack when
    /// PlayerHasGun is true, and otherwise Npc_Shock or Npc_Escape chosen at random.
    /// </summary>
    class BeHit : State<NonPermanentNpc>
    {
        private static BeHit instance;
        private BeHit()
        {
        }

        public static BeHit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeHit();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            // Enter only stops movement and resets the sub-step, which is kept in
            // m_dPlayerBaseData rather than on the NPC; the animation starts on the first Execute.
            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
            player.m_dPlayerBaseData.m_NonPermaBeHitState = BeHitStates.NULL;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_dPlayerBaseData.m_NonPermaBeHitState)
            {
                case BeHitStates.NULL:
                    {
                        // PlayBeHitAni returns the clip length, and the wait is 80% of it; a
                        // length of 1.5 sets the timer to 1.2. The hit sound starts in the same
                        // call.
                        float len = player.m_dPlayer.PlayBeHitAni();
                        player.m_dPlayerBaseData.m_NonPermaBeHitState = BeHitStates.PlayingBeHitAni;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.8f * len);
                        player.AudioBeHit();
                        break;
                    }

                case BeHitStates.PlayingBeHitAni:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_NonPermaBeHitState = BeHitStates.AfterAniWaiting;
                            // The regulator is reset with -1 for the after-animation wait.
                            // AfterAniWaiting moves on once IsTimeEnd reports true, and then
                            // disables the regulator.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1);
                        }
                        break;
                    }

                case BeHitStates.AfterAniWaiting:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                            player.m_dPlayerBaseData.m_NonPermaBeHitState = BeHitStates.FinishBeHit;
                        }
                        break;
                    }

                case BeHitStates.FinishBeHit:
                    {
                        // FinishBeHit never advances the sub-step, so the chosen message is
                        // dispatched again on every Execute until the NPC leaves BeHit.
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            float randomValue = Random.Range(0f, 1f);
                            // Without a gun, a roll below 0.4 sends Npc_Shock and any other roll
                            // sends Npc_Escape; for example, 0.25 gives shock and 0.7 gives
                            // escape.
                            if (randomValue < 0.4f)
                            {
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Npc_Shock);
                            }
                            else
                            {
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.Npc_Escape);
                            }
                        }

                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {

        }

        /// <summary>
        /// No message is handled while the hit plays, so messages reaching this state are reported
        /// as unhandled.
        /// </summary>
        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            return false;
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Hands all of its work to CommonGunShoot through the sub-state machine stored on the NPC's
    /// base data.
    /// </summary>
    class EnemyGunShoot : State<NonPermanentNpc>
    {
        private static EnemyGunShoot instance;
        private EnemyGunShoot()
        {
        }

        public static EnemyGunShoot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EnemyGunShoot();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            // The sub-machine is created on first entry and reused afterwards. It is typed on
            // PlayerBase, so the NPC is passed in as its owner.
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }

            // The sub-state's Enter is called explicitly after SetCurrentState. Execute relies on
            // this Enter having run, because it uses m_dSubMathchine with no null check.
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonGunShoot.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
            // Turns time-based rotation on; the Enter of Die turns it off again.
            player.m_dPlayer.EnableTimeRotate = true;
        }

        public override void Execute(NonPermanentNpc player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(NonPermanentNpc player)
        {
            // Exit and OnMessage are forwarded to the sub-machine's current state, so that state
            // decides whether a message is handled.
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Seats the NPC in place with its colliders off. It then either alternates between stirring
    /// and drinking from a spawned cup, or stays in a sleeping pose.
    /// </summary>
    class Sitting : State<NonPermanentNpc>
    {
        private static Sitting instance;
        private Sitting()
        {
        }

        public static Sitting Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Sitting();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            // Like the other ambient states, it claims the slot on Enter so the area controller
            // sees it as owned.
            NonPermanentNpcAreaCtrl.GetInstance().SetAreaOwned(player.nonPermanentNpcPos);
            player.m_sSittingState = SittingStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sSittingState)
            {
                case SittingStates.Init:
                    {
                        // Colliders are disabled before any animation plays. No message is handled
                        // in this state either.
                        player.m_dPlayer.DisableAllCollider();
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);

                        // A roll above 0.4, about 60% of the time, chooses coffee and otherwise
                        // sleeping; both animations play on layer 1.
                        if (Random.Range(0f, 1f) > 0.4f)
                        {
                            player.m_sSittingState = SittingStates.StirCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1, 0.1f, AnimationType.sittingIdle02, 0.0f);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(10f, 20f));

                            // The cup prefab is loaded from Resources, parented to DrinkHands, and
                            // given a zero local position and rotation so it sits exactly at that
                            // hand transform.
                            player.TemGameObject = Object.Instantiate(Resources.Load("Prefabs/Cup")) as GameObject;
                            player.TemGameObject.transform.parent = player.m_dPlayer.DrinkHands;
                            player.TemGameObject.transform.localPosition = Vector3.zero;
                            player.TemGameObject.transform.localRotation = Quaternion.identity;
                        }
                        else
                        {
                            player.m_sSittingState = SittingStates.Sleeping;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1, 0.1f, AnimationType.sittingIdle01, 0.0f);
                        }
                        break;
                    }

                // Sleeping sets no timer, and no transition out of it is made here.
                case SittingStates.Sleeping:
                    {
                        break;
                    }

                case SittingStates.StirCoffee:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sSittingState = SittingStates.DrinkingCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1, 0.3f, AnimationType.sittingIdle03, 0.0f);
                            // Drinking lasts 90% of the sittingIdle03 clip length; a 3-second clip
                            // gives 2.7 seconds before stirring resumes.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.sittingIdle03) * 0.9f);
                        }

                        break;
                    }

                case SittingStates.DrinkingCoffee:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // Stirring starts again for another 10 to 20 seconds, so stirring and
                            // drinking alternate for as long as the NPC stays in this state.
                            player.m_sSittingState = SittingStates.StirCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1, 0.3f, AnimationType.sittingIdle02, 0.0f);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(10f, 20f));
                        }

                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            return false;
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Plays the death animation, then after a short delay spawns any drop, counts the kill and
    /// hands the body to the enemy collector.
    /// </summary>
    class Die : State<NonPermanentNpc>
    {
        private static Die instance;
        private Die()
        {
        }

        public static Die Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Die();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            player.m_sCurDieStates = DieStates.Init;
            // Time-based rotation stays off during death; Exit turns it back on.
            player.m_dPlayer.EnableTimeRotate = false;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sCurDieStates)
            {
                case DieStates.Init:
                    {
                        // Removes the minimap enemy hint keyed on the NPC's Root.
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.m_dPlayer.Root);

                        // A riding NPC falls off: Root is detached from its parent and placed at
                        // the DieFallOff transform of m_dMyHorseOrPlayer before the fall animation
                        // is timed.
                        if (player.GetPlayerIsOnHorse())
                        {
                            player.dieAnimation = AnimationType.horseFallDie;

                            player.m_dPlayer.animationCtrl.PlayAnimation(1, player.dieAnimation, true);
                            player.m_dPlayer.animationCtrl.StopAnimationLayer1();

                            player.m_dPlayer.Root.parent = null;
                            player.m_dPlayer.Root.rotation = player.m_dMyHorseOrPlayer.DieFallOff.rotation;
                            player.m_dPlayer.Root.position = player.m_dMyHorseOrPlayer.DieFallOff.position;

                            player.m_dPlayer.animationCtrl.PlayAnimation(1, 0, player.dieAnimation, 1f, true);
                            // The death wait is 95% of the clip length; a 2-second clip gives 1.9
                            // seconds.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime((0.95f) * player.m_dPlayer.animationCtrl.GetAnimationTime(player.dieAnimation));
                        }
                        else
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime((0.95f) * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation()));
                            player.dieAnimation = player.m_dPlayer.PlayDieAnimation();
                        }

                        // The body and head colliders are switched off so the corpse takes no
                        // further hits.
                        player.m_dPlayer.bodyBoxCollider.enabled = false;
                        player.m_dPlayer.headBoxCollider.enabled = false;

                        player.m_sCurDieStates = DieStates.PlayingDieAnimation;
                        // The shadow is destroyed and the field set to null, so a later null check
                        // finds it gone.
                        if (player.m_dPlayer.Shadow != null)
                        {
                            UnityEngine.Object.Destroy(player.m_dPlayer.Shadow);
                            player.m_dPlayer.Shadow = null;
                        }
                        player.AudioDie();
                        // The sound and the death report run once, in Init, because the sub-step
                        // moves on right after.
                        player.ReportDeath();
                        break;
                    }

                case DieStates.PlayingDieAnimation:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            // A further 0.3 seconds passes before clean-up.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                            player.m_sCurDieStates = DieStates.waitingToDestroy;
                        }
                        break;
                    }

                case DieStates.waitingToDestroy:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                            {
                                int itemID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                                // goodID and goodNum start at -1 and 0 and are filled by
                                // GetDropGoods; a drop object is spawned only when it returns
                                // true.
                                int goodID = -1;
                                int goodNum = 0;

                                if (MissionCtrl.GetInstance().GetDropGoods(itemID, ref goodID, ref goodNum))
                                {
                                    // The drop prefab is placed at the NPC's current position and
                                    // registered with MissionCtrl after its good ID and count are
                                    // set.
                                    Object obj = Resources.Load(MyString.DropItemPrefab);
                                    GameObject temp = Object.Instantiate(obj) as GameObject;
                                    temp.transform.position = player.m_dPlayer.GetPosition();
                                    DropItemCtrl script = temp.GetComponent<DropItemCtrl>();
                                    script.GoodIDs = goodID;
                                    script.GoodNum = goodNum;
                                    MissionCtrl.GetInstance().AddDropItems(temp);
                                }
                            }

                            // The sub-step moves to HasDisappeared, which does nothing, so the
                            // drop, kill count, enemy collection and blood clean-up each happen
                            // only once.
                            player.m_sCurDieStates = DieStates.HasDisappeared;
                            AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(player.m_dPlayerBaseData.m_dProperty.modelType);
                            GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                            UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);
                        }

                        break;
                    }

                case DieStates.HasDisappeared:
                    {
                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {
            player.m_dPlayer.EnableTimeRotate = true;
            // On exit the NPC's yaw is matched to m_dMyHorseOrPlayer when that reference is set.
            if (player.m_dMyHorseOrPlayer != null)
            {
                player.m_dPlayer.SetRotation(player.m_dMyHorseOrPlayer.GetRotation().eulerAngles.y);
            }
        }

        /// <summary>
        /// A dead NPC handles no messages.
        /// </summary>
        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            return false;
        }
    }
}

namespace NonPermanentNpcStates
{
    /// <summary>
    /// Claims the area slot and then stays in Init with no per-call work. It reacts to BeHit and
    /// PlayerAttackNpc exactly as CrowdOfOnlook does.
    /// </summary>
    class Talking : State<NonPermanentNpc>
    {
        private static Talking instance;
        private Talking()
        {
        }

        public static Talking Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Talking();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            NonPermanentNpcAreaCtrl.GetInstance().SetAreaOwned(player.nonPermanentNpcPos);
            player.m_sCurTalkingStates = TalkingStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sCurTalkingStates)
            {
                case TalkingStates.Init:
                    {
                        break;
                    }
            }
        }

        public override void Exit(NonPermanentNpc player)
        {
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    {
                        if (player.m_dPlayer.PlayerHasGun())
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.EnemyAttack);
                        }
                        else
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.ToBeHitState);
                        }
                        return true;
                    }

                case FSMMessageType.PlayerAttackNpc:
                    {
                        // There is no visibility check, so BeScared runs whenever IsDangerousRange
                        // holds.
                        if (player.IsDangerousRange())
                        {
                            player.BeScared();
                        }
                        return true;
                    }

                default:
                    return false;
            }
        }
    }
}
