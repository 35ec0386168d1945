/*
 * Handles a mission step in which the player gets off the horse and waits for the mission. Execute
 * turns off hits and polls GetOffHorse(false) until it finishes. It then sets the player idle,
 * sends Mission_GetOffFinish to the mission, and sits in GetOffFinished. Only OnMessage moves on
 * from there. Mission_BringHorseFinished returns the player to on-foot control. Mission_Giveuped
 * either seats the player back on myHorse and restores the full riding setup, or returns them to
 * on-foot control.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    class MissionTransforHorses : State<MyCtrlPlayer>
    {
        /// <summary>
        /// Shared across players; the sub-state is kept in
        /// m_dMyCtrlPlayerData.curMissionTransforHorsesState, not here.
        /// </summary>
        private static MissionTransforHorses instance = null;

        private MissionTransforHorses()
        {
        }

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
        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curMissionTransforHorsesState = MissionTransforHorsesStates.Init;
        }
    
        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curMissionTransforHorsesState)
            {
                case MissionTransforHorsesStates.Init :
                    // Hits stay off until the give-up branch, the only place in this class that
                    // turns them back on.
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curMissionTransforHorsesState = MissionTransforHorsesStates.GetOffHorse;
                    break;
                case MissionTransforHorsesStates.GetOffHorse:

                    // Polled every frame until GetOffHorse reports done.
                    if (player.GetOffHorse(false))
                    {
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        // The sub-state changes on the same frame as the notification, so
                        // Mission_GetOffFinish is sent once per entry.
                        player.m_dMyCtrlPlayerData.curMissionTransforHorsesState = MissionTransforHorsesStates.GetOffFinished; 
                        // 通知任务下幻化下马完毕
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_GetOffFinish);
                    }
                    break;
                // Does nothing on purpose; only a mission message handled in OnMessage leads out
                // of this sub-state.
                case MissionTransforHorsesStates.GetOffFinished:
                    // 等待任务的给予的1个命令
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_BringHorseFinished:
                {
                    // Returns true to mark the telegram handled after the player switches to
                    // RockCtrl and on-foot play.
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                    return true;
                }

                case FSMMessageType.Mission_Giveuped:
                {
                     // On the riding branch, each piece of riding setup is restored by hand before
                     // MyCtrl_RunWithHorse is sent.
                     if (GameCtrl.GetInstance().GetIsOnHorse())
                     {
                         // 恢复状态
                         player.ctrlPlayer.Root.parent = player.myHorse.HumanHangParent;
                         // Root is parented to the horse's HumanHangParent first, so the zeroed
                         // local position and rotation place the player exactly on that point.
                         player.ctrlPlayer.Root.localPosition = Vector3.zero;
                         player.ctrlPlayer.Root.localRotation = Quaternion.identity;
                         player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                         // Layer 1 is stopped on both player and horse before the ride-idle loops
                         // start.
                         player.ctrlPlayer.animationCtrl.StopAnimationLayer1();
                         player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0, AnimationType.horseRideIdle01, true);
                         player.myHorse.animationCtrl.StopAnimationLayer1();
                         player.myHorse.animationCtrl.PlayAnimation(1f, 0, AnimationType.horseRideIdle01_horse, true);
                         // The player's move collider is turned off while the horse's is turned on
                         // below, so the horse's collider is the one left active.
                         player.ctrlPlayer.DisableMoveCollider();
                         InputPool.ClearHorseButtons();
                         GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1f);
                         // The horse's nav agent is stopped and the horse goes to RockCtrl with
                         // its rigidbody non-kinematic, handing its movement to direct control and
                         // physics.
                         player.myHorse.navMeshAgent.Stop();
                         player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                         player.myHorse.gameObject.rigidbody.isKinematic = false;
                         player.myHorse.MoveCollider.enabled = true;
                         // The global flags go back to riding and hittable before the state-change
                         // message is sent.
                         GameCtrl.GetInstance().SetIsOnHorse(true);
                         GameCtrl.GetInstance().SetCanHitPlayer(true);
                         // 切换回玩家的状态      , 达成成功以后, 给任务一个消息
                         MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
                     }
                     else
                     {
                         player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                         MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                     }
                    // Unlike BringHorseFinished, this case ends in break, so the method returns
                    // false even though it acted.
                    break;
                }
                default:
                    break;
            }
            return false;
        }
    }
}
