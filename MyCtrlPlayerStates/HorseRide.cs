/*
 * Runs the controlled player through the horse-ride mini-game as a sub-state in
 * player.m_dMyCtrlPlayerData.curHRStates. Execute does the per-tick work, and OnMessage switches
 * sub-states on the telegrams for black-screen init, go, arrival and leave. While riding, the
 * camera follows the player's look only while the horse moves, and otherwise the horse is turned
 * toward the camera. Finished gives the horse back to stick control, restores the player and sends
 * MyCtrl_RunWithHorse to the player itself.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    class HorseRide : State<MyCtrlPlayer>
    {
        private static HorseRide instance;
        private HorseRide() { }

        public static HorseRide Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HorseRide();
                }
                return instance;
            }
        }

        /// <summary>
        /// Resetting to Null makes the first tick of each entry disable hits and start waiting for
        /// the black-screen telegram.
        /// </summary>
        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curHRStates)
            {
                case HorseRideStates.Null:

                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.WaitingBlackEffect;
                    break;

                case HorseRideStates.WaitingBlackEffect:
                    break;

                case HorseRideStates.IsBlackInitPlayer:

                    // The normal playing UI is hidden before the riding window opens, and the
                    // player is placed at the position given by HorseRidePosCtrl.
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_HorseRide_Show, new UIHrPara(HorseRideWindows.Riding, UIWindows.PlayingUI));

                    player.InitPlayerHorseRide(HorseRidePosCtrl.GetInstance().PlayerPos);

                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.WaitingToStart;

                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_HorseRide, 1);
                    break;
                case HorseRideStates.WaitingToStart:

                    break;

                case HorseRideStates.GoGoGo:
                    // This branch runs on every tick while riding, so the camera mode switches as
                    // soon as the horse starts or stops.
                    player.PlayPlayHorseTurnAni(false);

                    if (player.myHorse.IsMoving())
                    {
                        GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = true;
                    }
                    else
                    {
                        GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = false;
                        player.myHorse.RotateToCameraDir();
                    }
                    break;

                case HorseRideStates.ArriveDes:

                    break;
                case HorseRideStates.Finished:

                    // Finished keeps curHRStates unchanged, so these steps repeat on every tick
                    // this state stays active.
                    player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
                    player.RecoverPlayerHorseRide();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);

                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1);

                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithHorse);
                    break;
            }
        }


        public override void Exit(MyCtrlPlayer player)
        {
            // This hides the bridgeRenderer object that the MyCtrl_HorseRideGo telegram shows.
            player.myHorse.bridgeRenderer.gameObject.SetActiveRecursively(false);
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            // Every path returns false, including the telegrams handled in this switch.
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.IsBlackInitPlayer;
                    return true;

                case FSMMessageType.MyCtrl_HorseRideGo:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.GoGoGo;
                    player.myHorse.bridgeRenderer.gameObject.SetActiveRecursively(true);
                    // Going sets stick-controlled movement. MyCtrl_ArriveDes sets Idle so the
                    // horse stops at the destination.
                    player.myHorse.bridgeRenderer.SetTransform(null);

                    player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
                    break;

                case FSMMessageType.MyCtrl_ArriveDes:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.ArriveDes;
                    player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    break;

                case FSMMessageType.GameHorseRideLeave:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.Finished;
                    break;

            }
            return false;
        }



    }
}
