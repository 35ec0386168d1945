/*
 * Plays the player's wake-up scene. On the first Execute the player is placed at the
 * Bar_PlayerWakeUp mission position and the wakeUp animation and camera start. The state waits
 * until that animation is 95% done, then shows a black-screen effect for 0.2 s. Finish restores
 * the idle animation, the on-foot camera and the playing UI, then sends MyCtrl_RunWithoutHorse to
 * itself. Progress lives in m_dMyCtrlPlayerData.curWakeUpStates, which Enter resets to Init.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    class WakeUp : State<MyCtrlPlayer>
    {
        private static WakeUp instance = null;

        private WakeUp()
        {
        }

        public static WakeUp Instance
        {
            get {  if (instance == null)
                {
                    instance = new WakeUp();
                }

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curWakeUpStates = WakeUpStates.Init;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curWakeUpStates)
            {

                case WakeUpStates.Init:
                    {
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.PlayWakeUpAni,1f);

                        Transform trans_TargetTransform = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_PlayerWakeUp);

                        // The position is set while navigation is off, and navigation is turned
                        // back on at the new spot.
                        player.ctrlPlayer.SetNavMesEnable(false);
                        player.ctrlPlayer.SetPosition(trans_TargetTransform.position);
                        player.ctrlPlayer.SetNavMesEnable(true);
                        // Only the y angle of the target rotation is applied.
                        player.ctrlPlayer.SetRotation(trans_TargetTransform.rotation.eulerAngles.y);
                        player.ctrlPlayer.animationCtrl.PlayAnimation(0.5f, 0, AnimationType.wakeUp, 1f,true);
                        player.m_dMyCtrlPlayerData.curWakeUpStates = WakeUpStates.WakingUp;
                        
                    }
                    break;
                case WakeUpStates.WakingUp:
                    // Moves on at 0.95 of the animation rather than its end, so the black screen
                    // starts slightly before the clip completes.
                    if (player.ctrlPlayer.animationCtrl.IsAnimationFinish(AnimationType.wakeUp,0.95f))
                    {
                        player.m_dMyCtrlPlayerData.curWakeUpStates = WakeUpStates.Ready2PlayBlack;
                        
                    }
                    break;
                case WakeUpStates.Ready2PlayBlack:
                {
                        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
                        // The 0.2 s timer covers the black-screen effect before Finish runs.
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        player.m_dMyCtrlPlayerData.curWakeUpStates = WakeUpStates.PlayingBlack;
                        
                }
                    break;
                case WakeUpStates.PlayingBlack:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dMyCtrlPlayerData.curWakeUpStates = WakeUpStates.Finish;
                    }
                    break;
                case WakeUpStates.Finish:
                    // No next sub-state is set in Finish, so this block runs again each Execute
                    // until MyCtrl_RunWithoutHorse switches the player's state.
                    player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.bothHandsIdle_01_ForTransition, 0, true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                    GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.Init();
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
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
                // 玩家第一个命令 , 就是卧床起来
                case FSMMessageType.MyCtrl_WakeUpA:
                {
                    // MyCtrl_WakeUpA is reported handled without changing anything; every other
                    // message returns false.
                    return true;
                }
                default:
                    break;
            }
            return false;
        }
    }
}
