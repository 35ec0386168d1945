/*
 * Moves the player onto a particular mission horse. The work is split into sub-steps held in
 * player.m_dMyCtrlPlayerData.curMissionGetOnHorseState, and each Execute call moves at most one
 * step forward. Hits on the player are turned off first. A rider who is already mounted gets off,
 * then takes the mission's target horse as myHorse and runs to its mount point, with a 5-second
 * limit. After mounting, the player messages itself and the mission. OnMessage handles a given-up
 * mission by restoring RockCtrl movement and sending the player back to riding or on-foot play.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    class MissionGetOnHorse : State<MyCtrlPlayer>
    {
        /// <summary>
        /// Holds no per-player data, so one lazily created object serves every player; all progress
        /// lives in m_dMyCtrlPlayerData.
        /// </summary>
        private static MissionGetOnHorse instance = null;

        private MissionGetOnHorse()
        {
        }

        public static MissionGetOnHorse Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MissionGetOnHorse();
                }
                return instance;
            }
        }
        public override void Enter(MyCtrlPlayer player)
        {
            // Each entry restarts at Init, so re-entering this state replays the whole sequence
            // from the hit-disable step.
            player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.Init;
        }
    
        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curMissionGetOnHorseState)
            {
                case MissionGetOnHorseStates.Init:
                    // Nothing in this class turns hits back on; a later state has to do that.
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    if (GameCtrl.GetInstance().GetIsOnHorse())
                    {
                        // 如果目标马匹是让玩家骑着的, 就要计算玩家需要下马. 
                        // 同理 , 玩家需要骑马.
                        player.m_dMyCtrlPlayerData.currentGetOffHorseStates = GetOffHorseStates.Null;
                        player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.GetOffHorse;
                    }
                    else
                    {
                        player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.RunToPosInit;
                    }
                    break;
                case MissionGetOnHorseStates.GetOffHorse:
                    // Polled every frame; the step only moves on when GetOffHorse returns true.
                    if (player.GetOffHorse(true))
                    {
                        player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.RunToPosInit;
                    }
                    break;
                case MissionGetOnHorseStates.RunToPosInit:
                    {
                        // ChangeMyHorse runs first, so SetTargetPlayer receives whatever
                        // player.myHorse holds after the change.
                        player.ChangeMyHorse(GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer());
                        GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(player.myHorse);
                        Vector3 arrivePos = player.GetGetOnHorsePos();
                        // Straight-line arrive move (ArriveNoNav) at run speed with fast
                        // deceleration toward the mount point read just above.
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoNav, new ArriveParam(arrivePos,
                            Deceleration.fast, SpeedType.Run, 0));

                        player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.RunningToGetOnPos;
                        // The 5-second period lets RunningToGetOnPos give up waiting for arrival
                        // and try to mount anyway.
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(5f);
                    }
                    break;

                case MissionGetOnHorseStates.RunningToGetOnPos:
                    // Arrival is tested on the XZ plane only, so a height difference does not
                    // block it; either arrival or timer expiry moves on.
                    if (player.ctrlPlayer.IsArriveXZ() || player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Clears the mount sub-state so the polled GetOnHorse calls below start
                        // from Null.
                        player.m_dMyCtrlPlayerData.currentGetOnHorseStates = GetOnHorseStates.Null;
                        player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.GetOnHorse;
                    }
                    break;
                case MissionGetOnHorseStates.GetOnHorse:
                    // Polled like GetOffHorse; stays in GetOnHorse until it returns true.
                    if (player.GetOnHorse())
                    {
                        player.m_dMyCtrlPlayerData.curMissionGetOnHorseState = MissionGetOnHorseStates.GetOnHorseFinish;
                    }
                    break;
                case MissionGetOnHorseStates.GetOnHorseFinish:
                    // 切换回玩家的状态      , 达成成功以后, 给任务一个消息
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
                    // No next sub-state is set here, so leaving depends on MyCtrl_RunWithHorse
                    // switching the player's state; until then each Execute sends both messages
                    // again.
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_FinishedGetOnHorse);

                    break;
                default:
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        /// <summary>
        /// Returns true only for Mission_Giveuped, marking that telegram as handled; every other
        /// message returns false.
        /// </summary>
        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {   
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_Giveuped:
                {
                    // Movement goes back to RockCtrl before choosing which play state to return
                    // to.
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                    // 恢复状态
                    if (GameCtrl.GetInstance().GetIsOnHorse())
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
                    }
                    else
                    {
                        // On the on-foot branch, ride-idle loops still start on both the player
                        // and myHorse before the MyCtrl_RunWithoutHorse message.
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01, true);
                        player.myHorse.animationCtrl.PlayAnimation(1f, AnimationType.horseRideIdle01_horse, true);
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                    }
                    return true;
                }
                default:
                    break;
            }
            return false;
        }
    }
}
