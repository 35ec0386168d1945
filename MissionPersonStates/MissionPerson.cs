/*
 * Drives mission NPCs and horses as a set of states, each a lazily created instance shared by
 * every MissionPerson it is given. GlobalPlayerState turns incoming telegrams into switches to a
 * role state. Most role states then run their own step machine from Execute, keeping the current
 * step in an enum field on the person and timing steps with the person's time regulators. States
 * coordinate with the controlled player, the mission entity and a bound horse or person through
 * MessageDispatcher telegrams. Because the instances are shared, all progress lives on the
 * MissionPerson, and each stepped state's Enter resets its step field so every entry starts at the
 * first step.
 */
using System;
using UnityEngine;
using LostPolygon.AndroidBluetoothMultiplayer.Examples;
namespace MissionPersonStates
{
    // 全局state
    public class GlobalPlayerState : State<MissionPerson>
    {
        /// <summary>
        /// Single shared instance, created on first read of Instance; it holds no per-person data,
        /// so one object serves every MissionPerson.
        /// </summary>
        private static GlobalPlayerState instance;
        private GlobalPlayerState()
        {
        }

        /// <summary>
        /// Lazy accessor: the first call constructs the state and every later call returns that
        /// same object; the private constructor keeps this the only way to get one.
        /// </summary>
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

        public override void Enter(MissionPerson player)
        {

        }

        public override void Execute(MissionPerson player)
        {

        }
        public override void Exit(MissionPerson player)
        {
        }

        /// <summary>
        /// Maps a telegram's msg to a role state and asks the person's state machine to switch to
        /// it. Message types with no case are left alone and reported as unhandled by returning
        /// false.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                // Each case from here through Mission_NpcBountyHunter switches state and returns
                // true, so the caller sees the telegram as handled.
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(Idle.Instance);
                    return true;
                case FSMMessageType.Mission_TransferHorse:
                    player.GetFSM().ChangeState(MissionTransforHorses.Instance);
                    return true;
                case FSMMessageType.Mission_NpcSheriff:
                    player.GetFSM().ChangeState(NpcSheriff.Instance);
                    return true;
                case FSMMessageType.Mission_NpcGroom:
                    player.GetFSM().ChangeState(NpcGroom.Instance);
                    return true;
                case FSMMessageType.Mission_NpcBlacksmith:
                    player.GetFSM().ChangeState(NpcBlacksmith.Instance);
                    return true;
                case FSMMessageType.Mission_NpcShopowner:
                    player.GetFSM().ChangeState(NpcShopowner.Instance);
                    return true;
                case FSMMessageType.Mission_NpcDancer:
                    player.GetFSM().ChangeState(Dancer.Instance);
                    return true;
                case FSMMessageType.Mission_NpcWaiter:
                    player.GetFSM().ChangeState(Waiter.Instance);
                    return true;
                case FSMMessageType.Mission_NpcBountyHunter:
                    player.GetFSM().ChangeState(NpcBountyHunter.Instance);
                    return true;
                // These last two cases switch state but end with break, so they reach the final
                // return false and the telegram is reported as unhandled.
                case FSMMessageType.Mission_NpcHorse:
                    player.GetFSM().ChangeState(NpcHorse.Instance);
                    break;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    break;
            }

            return false;
        }


    }

    //
    //初始化
    //
    class Init : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance with empty Enter, Execute and Exit; OnMessage returns false, so a person
        /// in this state ignores every telegram.
        /// </summary>
        private static Init instance;
        private Init() { }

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

        public override void Enter(MissionPerson player)
        {
        }

        public override void Execute(MissionPerson player)
        {
        }
        public override void Exit(MissionPerson player)
        {
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {

            return false;
        }
    }

    //
    // 空闲
    //
    class Idle : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance; the idle loop's progress is kept in player.m_sCurrentIdleState rather
        /// than here.
        /// </summary>
        private static Idle instance;
        private Idle() { }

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
        /// Setting Null makes the next Execute start a fresh idle cycle instead of resuming a cycle
        /// left over from an earlier visit.
        /// </summary>
        public override void Enter(MissionPerson player)
        {
            player.m_sCurrentIdleState = IdleStates.Null;
        }

        /// <summary>
        /// Each frame the person turns toward the controlled player, then advances a three-step
        /// loop: play the base idle, wait a period of 4, play an extra idle for as long as
        /// PlayIdleAdd reports, then start over.
        /// </summary>
        public override void Execute(MissionPerson player)
        {
            Vector3 tPlayerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
            // The direction is a difference of positions, so its length is the distance to the
            // player; only the direction is passed on.
            player.m_dPlayer.RotateToDir(tPlayerPos - player.m_dPlayer.GetPosition());
            switch (player.m_sCurrentIdleState)
            {
                case IdleStates.Null:
                    player.m_dPlayer.PlayIdle();
                    // Arms the regulator with period 4; WaitingToPlayIdle keeps polling it until
                    // IsTimeEnd reports true.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(4f);
                    player.m_sCurrentIdleState = IdleStates.WaitingToPlayIdle;
                    break;
                case IdleStates.WaitingToPlayIdle:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                        // PlayIdleAdd both starts the extra idle animation and returns the value
                        // used as the next period, so PlayingIdle lasts for that length.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayIdleAdd());
                        player.m_sCurrentIdleState = IdleStates.PlayingIdle;
                    }
                    break;
                case IdleStates.PlayingIdle:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Going back to Null restarts the loop on the next frame, so the base idle
                        // and the extra idle alternate for as long as the state is held.
                        player.m_sCurrentIdleState = IdleStates.Null;
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {

        }

        /// <summary>
        /// Only EnterMissionArea is handled, which moves the person into the talk state; any other
        /// telegram returns false.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.EnterMissionArea:
                    player.GetFSM().ChangeState(EnterMissionArea.Instance);
                    return true;
                default:
                    break;
            }
            return false;
        }
    }

    //
    // 受击
    //
    class BeHit : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance; the hit reaction itself runs in a sub state machine stored on
        /// player.m_dPlayerBaseData.
        /// </summary>
        private static BeHit instance;
        private BeHit() { }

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

        /// <summary>
        /// Creates the sub machine the first time this person is hit and reuses it on later hits.
        /// It then sets CommonBeHit as the current sub state and calls its Enter directly.
        /// </summary>
        public override void Enter(MissionPerson player)
        {
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player);
            }
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(CommonBeHit.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        /// <summary>
        /// Execute, Exit and OnMessage all use m_dSubMathchine without a null check, so they depend
        /// on Enter having run first for this person.
        /// </summary>
        public override void Execute(MissionPerson player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(MissionPerson player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            // The telegram is passed straight to the current sub state, and that sub state's
            // answer becomes this state's return value.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);

        }
    }

    //
    // 死亡
    //
    class Die : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance; death progress is kept in player.m_sCurrentDieStates, which runs Init,
        /// PlayingDieAnimation, waitingToDestroy and then HasDisappeared.
        /// </summary>
        private static Die instance;
        private Die() { }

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

        /// <summary>
        /// Turns off timed rotation so the body keeps its facing while dying; Exit turns it back
        /// on.
        /// </summary>
        public override void Enter(MissionPerson player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
            player.m_dPlayer.EnableTimeRotate = false;
        }

        /// <summary>
        /// Runs the death sequence one step per frame. Init does all the one-off teardown in a
        /// single frame, then two timed waits follow, the item drop and cleanup, and a final no-op
        /// step.
        /// </summary>
        public override void Execute(MissionPerson player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    {
                        // Removes this person's enemy marker from the minimap as soon as the death
                        // starts.
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.m_dPlayer.Root, false);
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        const float cDieAniTimePercent = 0.95f;
                        // The wait is 95% of the death clip's length, so the next step begins just
                        // before the clip ends. For example, a 2.0 clip gives a period of 1.9.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(cDieAniTimePercent * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation()));
                        // Both hit colliders are turned off so the dying body can no longer be hit
                        // while the animation plays.
                        player.m_dPlayer.bodyBoxCollider.enabled = false;
                        player.m_dPlayer.headBoxCollider.enabled = false;
                        player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;

                        if (player.m_dPlayer.Shadow != null)
                        {
                            GameObject.Destroy(player.m_dPlayer.Shadow);
                            player.m_dPlayer.Shadow = null;
                        }
                        // The game controller entity is told of the death only while the tutorial
                        // has not yet been played.
                        if (GameDataSave.HasPlayedTutorial == false)
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.Die);
                        }
                        player.AudioDie();
                        player.ReportDeath();
                    }
                    break;
                case DieStates.PlayingDieAnimation:
                    {
                        // After the death clip, a further period of 0.3 passes before the body is
                        // cleared.
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                            player.m_sCurrentDieStates = DieStates.waitingToDestroy;
                        }
                    }
                    break;
                case DieStates.waitingToDestroy:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {

                        #region 随机掉落武器，目前只有成功率
                        {
                            // A drop is attempted only when the AI data has hasDropItem set.
                            // dropItemID is passed to MissionCtrl.GetDropGoods, which fills the
                            // item id and count through ref and returns whether anything drops.
                            if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                            {
                                int iItemRandomID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;

                                // The defaults -1 and 0 are read only when GetDropGoods returns
                                // true, and that call sets both values.
                                int iDropItemID = -1;
                                int iDropItemNum = 0;
                                if (MissionCtrl.GetInstance().GetDropGoods(iItemRandomID, ref iDropItemID, ref iDropItemNum))
                                {
                                    // The drop is a new instance of the DropItemPrefab resource,
                                    // placed at the dead person's position. It carries the rolled
                                    // id and count on its DropItemCtrl and is registered with
                                    // MissionCtrl.
                                    UnityEngine.Object prefab_dropitem = Resources.Load(MyString.DropItemPrefab) as UnityEngine.Object;
                                    GameObject obj = UnityEngine.Object.Instantiate(prefab_dropitem) as GameObject;
                                    obj.transform.position = player.m_dPlayer.GetPosition();
                                    //掉落物增加物品属性
                                    DropItemCtrl ctrl = obj.GetComponent<DropItemCtrl>();
                                    ctrl.GoodIDs = iDropItemID;
                                    ctrl.GoodNum = iDropItemNum;
                                    //移动进入list
                                    MissionCtrl.GetInstance().AddDropItems(obj);

                                    // As with the death telegram, the tutorial flow gets a
                                    // DropItem telegram with the drop's position only while the
                                    // tutorial has not been played.
                                    if (GameDataSave.HasPlayedTutorial == false)
                                    {
                                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.DropItem, obj.transform.position);
                                    }
                                }
                            }
                        }
                        #endregion
                        // The step is set to HasDisappeared before the cleanup calls, so later
                        // frames reach the empty HasDisappeared case and the drop and cleanup run
                        // once per death.
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;
                        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);
                        // The kill is counted for achievements by the model type of the person who
                        // died.
                        AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(player.m_dPlayerBaseData.m_dProperty.modelType);
                        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                    }
                    break;
                // Terminal step with nothing to do; it holds until some other code changes the
                // state.
                case DieStates.HasDisappeared:
                    break;
            }
        }

        /// <summary>
        /// Turns timed rotation back on and, when a bound horse or person exists, copies its yaw so
        /// the two face the same way.
        /// </summary>
        public override void Exit(MissionPerson player)
        {
            player.m_dPlayer.EnableTimeRotate = true;
            if (player.m_dMyHorseOrPlayer != null)
            {
                player.m_dPlayer.SetRotation(player.m_dMyHorseOrPlayer.GetRotation().eulerAngles.y + 0.0f);
            }

        }

        /// <summary>
        /// A dying person ignores all telegrams.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }

    //
    // 交谈动画
    //
    class EnterMissionArea : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance; the talk step is kept in player.m_sCurrentEnterMissionAreaState.
        /// </summary>
        private static EnterMissionArea instance;
        private EnterMissionArea() { }

        public static EnterMissionArea Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EnterMissionArea();
                }
                return instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.Null;
        }

        /// <summary>
        /// Each frame the person turns to face the controlled player, then plays a talk sound and a
        /// talk animation once, and after that holds in FinishTalkingAni.
        /// </summary>
        public override void Execute(MissionPerson player)
        {

            Vector3 tPlayerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
            player.m_dPlayer.RotateToDir(tPlayerPos - player.m_dPlayer.GetPosition());
            switch (player.m_sCurrentEnterMissionAreaState)
            {
                case EnterMissionAreaStates.Null:
                    //播放交谈音效&动作
                    switch (player.m_dPlayerBaseData.m_dProperty.modelType)
                    {
                        case ModelBonesType.Cowboy:
                        case ModelBonesType.NPC:
                            AudioController.GetInstance().PlaySound(AudioName.npc_man_talk);
                            break;
                        case ModelBonesType.Lady:
                            AudioController.GetInstance().PlaySound(AudioName.npc_woman_talk);
                            break;
                    }
                    // The wait is 90% of the length PlayTalkAni returns. For example, a clip of
                    // 3.0 gives 2.7 before the step becomes FinishTalkingAni.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f * player.m_dPlayer.PlayTalkAni());
                    player.m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.PlayingTalkingAni;
                    break;
                case EnterMissionAreaStates.PlayingTalkingAni:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.FinishTalkingAni;
                    }
                    break;
                // FinishTalkingAni and WaitingToTalk do nothing here, and no code in this state
                // sets WaitingToTalk.
                case EnterMissionAreaStates.FinishTalkingAni:
                    break;
                case EnterMissionAreaStates.WaitingToTalk:
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        /// <summary>
        /// ExitMissionArea sends the person back to Idle, which restarts the idle loop from Null;
        /// other telegrams return false.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.ExitMissionArea:
                    player.GetFSM().ChangeState(Idle.Instance);
                    return true;
            }
            return false;
        }
    }

    //
    // 马匹移动
    //
    class MissionTransforHorses : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance for the scripted horse handover; the step is kept in
        /// player.m_sCurMissionTransforHorsesState.
        /// </summary>
        private static MissionTransforHorses instance;
        private MissionTransforHorses() { }

        public static MissionTransforHorses Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MissionTransforHorses();
                }
                return instance;
            }
        }

        /// <summary>
        /// Every entry restarts the handover at Init, even if an earlier handover stopped part way.
        /// </summary>
        public override void Enter(MissionPerson player)
        {
            player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Init;
        }

        /// <summary>
        /// The handover is a chain of steps. Execute moves between timed steps, and OnMessage moves
        /// the chain on when the mission or horse replies. Steps Waitting and ArriveDes only move
        /// on through a telegram.
        /// </summary>
        public override void Execute(MissionPerson player)
        {
            switch (player.m_sCurMissionTransforHorsesState)
            {
                case MissionTransforHorsesStates.Init:
                    {
                        // Target is the Groom_show transform on the controlled player's horse; the
                        // person runs there at maximum run speed.
                        Vector3 tDeskPos = GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.Groom_show.position;
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                        player.m_dPlayer.SetNavMesDestination(tDeskPos);
                        // Period 5 acts as a timeout: RunToHorse moves on when the person arrives
                        // on the XZ plane or when this period ends, whichever comes first.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(5f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.RunToHorse;
                    }
                    break;
                case MissionTransforHorsesStates.RunToHorse:
                    if (player.m_dPlayer.IsArriveXZ() || player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        //transform
                        {
                            // The vertical part is zeroed so the person turns only around the
                            // vertical axis to face the horse, even if the two stand at different
                            // heights.
                            Vector3 m_tDir = GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.GetPosition() - player.m_dPlayer.GetPosition();
                            m_tDir.y = 0.0f;
                            player.m_dPlayer.RotateToDir(m_tDir);
                        }
                        // The regulator is re-armed with -1, and ArriveDes waits for it to report
                        // ended before telling the mission entity the person has arrived.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.ArriveDes;
                    }
                    break;
                case MissionTransforHorsesStates.ArriveDes:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // After arrival the regulator is disabled and Mission_ArrivePos goes to
                        // the mission entity; the step stays ArriveDes until a
                        // Mission_PlayTouchAni telegram moves it to TouchingHorse.
                        player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_ArrivePos);
                    }
                    break;
                // Entered from OnMessage once the touch animation has started. When its period
                // ends the mission entity is told the animation finished, and the person waits in
                // Waitting for Mission_BringHorseFinished.
                case MissionTransforHorsesStates.TouchingHorse:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_TouchAniFinish);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Waitting;
                    }
                    break;
                case MissionTransforHorsesStates.Waitting:
                    break;
                // Entered from OnMessage with a period of 0.1. Requires m_dMyHorseOrPlayer to be
                // set, because its GameObject and m_player are read here without a null check.
                case MissionTransforHorsesStates.HorseReadyToGo:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        GameObject obj = player.m_dMyHorseOrPlayer.gameObject;

                        // GetComponentsInChildren includes the root's own Transform, so the horse
                        // object and all its children are moved to GameCtrl.DefaultLayer.
                        foreach (Transform item in obj.GetComponentsInChildren<Transform>())
                        {
                            item.gameObject.layer = GameCtrl.DefaultLayer;
                        }

                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.Mission_BringHorseBack);
                        // After telling the bound horse to go back, the groom waits a period of
                        // 0.5 before walking off itself.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.5f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.GroomReadtToGo;
                    }
                    break;
                case MissionTransforHorsesStates.GroomReadtToGo:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // The groom walks at walk speed to the NV_StableGroomB scene marker.
                        Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableGroomB);
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                        player.m_dPlayer.SetNavMesDestination(tPos.position);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.bringBackHorse;
                    }
                    break;
                case MissionTransforHorsesStates.bringBackHorse:
                    if (player.m_dPlayer.IsArriveXZ())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableGroomB);
                        // On arrival the groom takes the marker's yaw, so it ends facing the way
                        // the marker points.
                        player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Finished;
                        // This step uses the second regulator, m_tFirstTimeRegulator, with period
                        // 8, which leaves the main regulator free.
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(8f);
                    }
                    break;
                case MissionTransforHorsesStates.Finished:
                    // Finished never changes the step. Each time m_tFirstTimeRegulator reports
                    // ended, it is re-enabled and the groom again tells the horse to play its
                    // touch animation, plays its own show animation and plays the groom sound.
                    if (player.m_dPlayerBaseData.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ReEnableRegulator();
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.Mission_PlayTouchAni);
                        player.m_dPlayer.PlayNpcShow();
                        player.AudioNpcGroomShow();
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        /// <summary>
        /// Both handled telegrams move the handover on, yet the method returns false in every case.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_PlayTouchAni:
                    // The groom is stopped and placed exactly at the horse's Groom_show position
                    // and yaw, so its show animation lines up with the horse's.
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    Transform tHorse = GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.Groom_show;
                    player.m_dPlayer.SetPosition(tHorse.position);
                    player.m_dPlayer.SetRotation(tHorse.rotation.eulerAngles.y);
                    GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.PlayNpcShow();
                    // The horse plays its show animation. The groom's own show length, cut to 90%,
                    // sets how long TouchingHorse lasts.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.9f);
                    player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.TouchingHorse;
                    break;
                case FSMMessageType.Mission_BringHorseFinished:
                    // A short period of 0.1 passes before HorseReadyToGo sends the horse back.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.1f);
                    player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.HorseReadyToGo;
                    break;
                default:
                    break;
            }
            return false;
        }
    }


    //
    // 警长
    //
    class NpcSheriff : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance; the sheriff's step is kept in player.m_sNpcSheriffState.
        /// </summary>
        private static NpcSheriff instance;
        private NpcSheriff() { }

        public static NpcSheriff Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcSheriff();
                }
                return instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcSheriffState = NpcSheriffStates.Init;
        }

        /// <summary>
        /// The sheriff idles at its scene anchor. About every 1 period it checks the anchor and
        /// walks back if it has drifted. Every 30 to 60 it plays its show animation and sound while
        /// standing still.
        /// </summary>
        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcSheriffState)
            {
                case NpcSheriffStates.Init:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    player.m_sNpcSheriffState = NpcSheriffStates.Idle;

                    // Two regulators run side by side: the main one times the next show with a
                    // random period in [30, 60], and m_tTimeRegulator2 with period 1 times the
                    // anchor check.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                    player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);


                    break;
                case NpcSheriffStates.Idle:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                    {
                        // Re-enabling regulator2 after each check keeps the anchor check running
                        // at intervals instead of only once.
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                        // The anchor comes from the AI data's scenePosType; if the lookup returns
                        // null, the sheriff stays where it is.
                        Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                        if (tPos != null)
                        {
                            Vector3 a2 = player.m_dPlayer.GetPosition();
                            Vector3 a1 = tPos.position;
                            a2.y = 0.0f;
                            a1.y = 0.0f;
                            // Distance is measured on the XZ plane against a squared threshold of
                            // 0.0225, which is 0.15 squared. An offset of (0.1, 0.1) gives 0.02
                            // and the sheriff stays; (0.2, 0) gives 0.04 and it walks.
                            if ((a2 - a1).sqrMagnitude > 0.15f * 0.15f)
                            {
                                player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                player.m_dPlayer.SetNavMesDestination(tPos.position);
                                player.m_sNpcSheriffState = NpcSheriffStates.WalkingDes;
                            }
                            // The facing is set to the anchor's yaw whether or not a walk has just
                            // started.
                            player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                        }
                    }


                    // The show starts only when the main period has ended and the sheriff is not
                    // moving, so a walk back to the anchor delays it.
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() && player.m_dPlayer.IsMoving() == false)
                    {
                        player.m_sNpcSheriffState = NpcSheriffStates.PickWarrant;
                        // The wait is 95% of the show length PlayNpcShow returns; PickWarrant then
                        // goes back to Idle.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.95f);
                        player.AudioNpcSheriffShow();
                    }
                    break;
                case NpcSheriffStates.WalkingDes:
                    if (player.m_dPlayer.IsArriveXZ())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);


                        if (tPos != null)
                        {
                            player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                        }


                        player.m_sNpcSheriffState = NpcSheriffStates.Idle;
                        // After a walk back the next show comes sooner, in a random 5 to 10
                        // instead of the usual 30 to 60.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5f, 10f));
                    }
                    break;
                case NpcSheriffStates.PickWarrant:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sNpcSheriffState = NpcSheriffStates.Idle;
                        // After a show the long random gap in [30, 60] is restored.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }

    //
    // 马夫
    //
    class NpcGroom : State<MissionPerson>
    {
        /// <summary>
        /// Shared instance; the groom's step is kept in player.m_sNpcGroomState.
        /// </summary>
        private static NpcGroom instance;
        private NpcGroom() { }

        public static NpcGroom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcGroom();
                }
                return instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcGroomState = NpcGroomStates.Init;
        }

        /// <summary>
        /// The groom runs the same anchor-keeping idle as the sheriff. At each timed show it also
        /// binds a free horse NPC and tells it to play its touch animation. Unlike the sheriff, the
        /// show timer is not shortened after a walk back.
        /// </summary>
        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcGroomState)
            {
                case NpcGroomStates.Init:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    player.m_sNpcGroomState = NpcGroomStates.Idle;
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                    player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    break;
                case NpcGroomStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tPos != null)
                            {
                                Vector3 a2 = player.m_dPlayer.GetPosition();
                                Vector3 a1 = tPos.position;
                                a2.y = 0.0f;
                                a1.y = 0.0f;
                                // XZ distance against 0.15 squared, as in the sheriff state:
                                // beyond it the groom walks back at walk speed, otherwise it only
                                // takes the anchor's yaw.
                                if ((a2 - a1).sqrMagnitude > 0.15f * 0.15f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(tPos.position);
                                    player.m_sNpcGroomState = NpcGroomStates.WalkingDes;
                                }
                                player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                            }
                        }
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() && player.m_dPlayer.IsMoving() == false)
                        {
                            // The step becomes PickWarrant before the horse lookup. When a horse
                            // is already bound in m_dMyHorseOrPlayer, nothing is played and only
                            // the step changes.
                            player.m_sNpcGroomState = NpcGroomStates.PickWarrant;
                            if (player.m_dMyHorseOrPlayer == null)
                            {
                                // The first show binds a horse model NPC from
                                // MissionCtrl.GetNonTaskPerNpc, and the binding is kept for later
                                // shows.
                                player.m_dMyHorseOrPlayer = MissionCtrl.GetInstance().GetNonTaskPerNpc(ModelBonesType.Horse);
                                if (player.m_dMyHorseOrPlayer == null)
                                {
                                    // When no horse is free, the regulator is re-enabled and the
                                    // switch is left with the step at PickWarrant. The groom
                                    // returns to Idle after that period ends, and the next show
                                    // tries the lookup again.
                                    player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();
                                    break;
                                }
                                // The wait is 95% of the groom's show length, and the bound horse
                                // is told by telegram to play its touch animation alongside.
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.95f);
                                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.Mission_PlayTouchAni);
                                player.AudioNpcGroomShow();
                            }
                        }
                        break;
                    }
                case NpcGroomStates.WalkingDes:
                    if (player.m_dPlayer.IsArriveXZ())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                        if (tPos != null)
                        {
                            player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                        }
                        // Unlike the sheriff, arriving back leaves the main show timer as it was.
                        player.m_sNpcGroomState = NpcGroomStates.Idle;
                    }
                    break;
                case NpcGroomStates.PickWarrant:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sNpcGroomState = NpcGroomStates.Idle;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }

    /// <summary>
    /// Shared instance for a horse NPC; its step is kept in player.m_sNpcHorseState.
    /// </summary>
    class NpcHorse : State<MissionPerson>
    {
        private static NpcHorse instance;
        private NpcHorse() { }

        public static NpcHorse Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcHorse();
                }
                return instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcHorseState = NpcHorseStates.Init;
        }

        /// <summary>
        /// The horse only keeps to its scene anchor on its own. Its touch animation starts only
        /// through a Mission_PlayTouchAni telegram, and PlayingTouch returns to Idle when that
        /// period ends.
        /// </summary>
        public override void Execute(MissionPerson player)
        {

            switch (player.m_sNpcHorseState)
            {
                case NpcHorseStates.Init:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    player.m_sNpcHorseState = NpcHorseStates.Idle;
                    // Only regulator2 is armed here; the main regulator is left for the touch
                    // animation that a telegram starts.
                    player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    break;
                case NpcHorseStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (tPos != null)
                            {
                                Vector3 a2 = player.m_dPlayer.GetPosition();
                                Vector3 a1 = tPos.position;
                                a2.y = 0.0f;
                                a1.y = 0.0f;
                                // Same XZ check against 0.15 squared as the NPC states: a horse
                                // more than 0.15 from its anchor walks back to it at walk speed.
                                if ((a2 - a1).sqrMagnitude > 0.15f * 0.15f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(tPos.position);
                                    player.m_sNpcHorseState = NpcHorseStates.WalkingDes;
                                }
                                player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                            }
                        }
                        break;
                    }
                case NpcHorseStates.WalkingDes:
                    if (player.m_dPlayer.IsArriveXZ())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        Transform tPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                        if (tPos != null)
                        {
                            player.m_dPlayer.RotateToDes(tPos.rotation.eulerAngles.y);
                        }
                        player.m_sNpcHorseState = NpcHorseStates.Idle;
                    }
                    break;
                // Entered only from OnMessage; this step does not look at the anchor, so drift is
                // corrected after it returns to Idle.
                case NpcHorseStates.PlayingTouch:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sNpcHorseState = NpcHorseStates.Idle;
                    }
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        /// <summary>
        /// Mission_PlayTouchAni can arrive in any step. It plays the show animation and arms the
        /// main regulator with 95% of the length PlayNpcShow returns, then returns true. Other
        /// telegrams return false.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_PlayTouchAni:
                    player.m_dPlayer.PlayNpcShow();
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.95f);
                    player.m_sNpcHorseState = NpcHorseStates.PlayingTouch;
                    return true;
            }
            return false;
        }
    }
}
