/*
 * Holds the horse's FSM states, each a lazily created singleton, so per-horse progress lives on
 * the Horse object. GlobalPlayerState turns four message types into ChangeState calls to Die,
 * Idle, WalkToStable or BeingRiding. Die and WalkToStable run their own sub-state sequences on the
 * Horse's fields, which Enter resets and each Execute call advances. Die locks movement, waits for
 * the death animation, may spawn a drop item and then hands the horse to enemy cleanup.
 * WalkToStable navigates to the NV_StableHorseB point and turns to its yaw. BeingRiding reacts to
 * hits and to the rider's death.
 */
using UnityEngine;
using GameCtrlStates;

namespace HorseStates
{
    /// <summary>
    /// Has no behaviour in Enter, Execute or Exit and only reacts to messages. Each of its four
    /// cases switches the horse's FSM and returns true, and any other message returns false.
    /// </summary>
    public class GlobalPlayerState : State<Horse>
    {
        static GlobalPlayerState instance = null;
        GlobalPlayerState()
        { }
        public static GlobalPlayerState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }
        public override void Enter(Horse player)
        {
        }
        public override void Execute(Horse player)
        {
        }
        public override void Exit(Horse player) { }
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(HorseStates.Die.Instance);
                    return true;
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(HorseStates.Idle.Instance);
                    return true;
                case FSMMessageType.Mission_BringHorseBack:
                    player.GetFSM().ChangeState(HorseStates.WalkToStable.Instance);
                    return true;
                case FSMMessageType.BeingRide:
                    player.GetFSM().ChangeState(HorseStates.BeingRiding.Instance);
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Every method is empty and OnMessage returns false, so a horse in this state does nothing
    /// until another state is set.
    /// </summary>
    class Init : State<Horse>
    {
        static Init instance = null;
        Init()
        { }
        public static Init Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Init();
                }
                return instance;
            }
        }
        public override void Enter(Horse player)
        {

        }
        public override void Execute(Horse player)
        {

        }
        public override void Exit(Horse player)
        {

        }
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            return false;
        }
    }
    class Idle : State<Horse>
    {
        static Idle instance = null;
        Idle()
        { }
        public static Idle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Idle();
                }
                return instance;
            }
        }
        /// <summary>
        /// The idle animation is started once on entry. Execute does nothing, so the horse keeps
        /// that animation until the state changes.
        /// </summary>
        public override void Enter(Horse player)
        {
            player.m_dPlayer.PlayIdle();
        }
        public override void Execute(Horse player)
        {

        }
        public override void Exit(Horse player)
        {
        }
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            return false;
        }
    }
    class Die : State<Horse>
    {
        static Die instance = null;
        Die()
        { }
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
        public override void Enter(Horse player)
        {
            // Resetting the sub-state makes each entry replay the full death sequence. When a
            // linked rider exists, its m_player FSM receives HorseDie with sender -1.
            player.m_sCurrentHorseDieStates = DieStates.Init;
            if (player.m_dMyHorseOrPlayer != null) MessageDispatcher.Instance.DispatchMsg(-1, player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.HorseDie);
        }
        public override void Execute(Horse player)
        {
            switch (player.m_sCurrentHorseDieStates)
            {
                case DieStates.Init:
                    // Locks movement by switching to the Idle move type and disables every
                    // collider, so the dying horse is no longer hit or blocked.
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);   //锁移动  现在
                    player.m_dPlayer.DisableAllCollider();
                    // The timer's period is the value PlayHorseToDie returns, so
                    // PlayingDieAnimation waits that long before the drop and cleanup.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayHorseToDie());
                    player.m_sCurrentHorseDieStates = DieStates.PlayingDieAnimation;
                    player.AudioDie();
                    break;
                case DieStates.PlayingDieAnimation:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Create A drop Item

                        if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                        {
                            // GetDropGoods fills the good ID and count through ref. The preset -1
                            // and 0 go unused when it returns false, because nothing is spawned
                            // then.
                            int goodIdex = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                            int drewGoodIdex = -1, drewGoodNum = 0;
                            if (MissionCtrl.GetInstance().GetDropGoods(goodIdex, ref drewGoodIdex, ref drewGoodNum))
                            {
                                // The drop prefab is loaded from Resources and instantiated at the
                                // horse's position. The goods are written to its DropItemCtrl, and
                                // it is registered with MissionCtrl.
                                Object dropItemPrefab = Resources.Load(MyString.DropItemPrefab);
                                GameObject objDropItem = Object.Instantiate(dropItemPrefab) as GameObject;
                                objDropItem.transform.position = player.m_dPlayer.GetPosition();
                                DropItemCtrl itemCtrl = objDropItem.GetComponent<DropItemCtrl>();
                                itemCtrl.GoodIDs = drewGoodIdex;
                                itemCtrl.GoodNum = drewGoodNum;
                                MissionCtrl.GetInstance().AddDropItems(objDropItem);
                            }
                        }
                        // HasDisappeared is set before EnemyGC takes the horse, and that case is
                        // empty, so later Execute calls do nothing.
                        player.m_sCurrentHorseDieStates = DieStates.HasDisappeared;
                        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                    }
                    break;
                case DieStates.HasDisappeared:
                    break;
            }
        }
        public override void Exit(Horse player)
        {
        }
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            return false;
        }
    }
    class WalkToStable : State<Horse>
    {
        static WalkToStable instance = null;
        WalkToStable()
        { }
        public static WalkToStable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WalkToStable();
                }
                return instance;
            }
        }
        public override void Enter(Horse player)
        {
            player.m_sCurWalkToStableStates = WalkToStableStates.Init;
        }
        public override void Execute(Horse player)
        {
            switch (player.m_sCurWalkToStableStates)
            {
                case WalkToStableStates.Init:
                    // Switches to nav-agent movement at the horse's max walk speed toward the
                    // stable point, then waits in Walking.
                    Transform _destination = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableHorseB);
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);   //走 
                    player.m_dPlayer.SetNavMesDestination(_destination.position);
                    player.m_sCurWalkToStableStates = WalkToStableStates.Walking;
                    break;
                case WalkToStableStates.Walking:
                    // Arrival is tested on the XZ plane only. The horse then stops and turns to
                    // the Y angle of the stable point's rotation.
                    if (player.m_dPlayer.IsArriveXZ())  //到达
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        // _destination is reassigned because a variable declared in one case is in
                        // scope for the whole switch but is not definitely assigned in this case.
                        _destination = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableHorseB);
                        player.m_dPlayer.RotateToDes(_destination.rotation.eulerAngles.y);
                        player.m_sCurWalkToStableStates = WalkToStableStates.Reached;
                    }
                    break;
                case WalkToStableStates.Reached:
                    break;
            }
        }
        public override void Exit(Horse player)
        {

        }
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                // The touch animation plays only while the horse is in this state, since no other
                // horse state handles Mission_PlayTouchAni.
                case FSMMessageType.Mission_PlayTouchAni:
                    player.m_dPlayer.PlayNpcShow();
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// The sub-state is reset on entry, but every Execute case is empty, so this state works only
    /// through OnMessage.
    /// </summary>
    class BeingRiding : State<Horse>
    {
        static BeingRiding instance = null;
        BeingRiding()
        { }
        public static BeingRiding Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeingRiding();
                }
                return instance;
            }
        }
        public override void Enter(Horse player)
        {
            player.m_sCurBeingRidingStates = BeingRidingStates.Init;
        }
        public override void Execute(Horse player)
        {
            switch (player.m_sCurBeingRidingStates)
            {
                case BeingRidingStates.Init:
                    break;
                case BeingRidingStates.BeHiting:
                    break;
                case BeingRidingStates.Riding:
                    break;
            }
        }
        public override void Exit(Horse player)
        {
        }
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    // extraInfo is unboxed to an int and cast to a body part. A trunk hit always
                    // counts as hitting the horse, while any other part counts on a Random.Range
                    // draw below 0.5, about half the time.
                    ColliderBodyParts part = (ColliderBodyParts)(int)telegram.extraInfo;
                    bool isHitHorse = false;
                    if (part == ColliderBodyParts.Trunk)
                    {
                        isHitHorse = true;
                    }
                    else
                    {
                        if (Random.Range(0.0f, 1.0f) < 0.5f) isHitHorse = true;
                    }
                    if (isHitHorse)
                    {
                        // A hit horse plays its hit animation, and a linked rider is sent
                        // HorseBeHit. The message is reported handled whether or not the horse was
                        // hit.
                        player.m_dPlayer.animationCtrl.PlayAnimation(1, AnimationType.horseBeHit_horse);
                        if (player.m_dMyHorseOrPlayer != null) MessageDispatcher.Instance.DispatchMsg(-1, player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.HorseBeHit);
                    }
                    return true;
                // Rider death unlinks the rider by passing null. Because this case breaks instead
                // of returning, the method then returns false.
                case FSMMessageType.RiderDie:
                    player.SetMyHorseOrRider(null);
                    break;
            }
            return false;
        }
    }
}
