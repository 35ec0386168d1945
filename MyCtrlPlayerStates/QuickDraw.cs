/*
 * Runs the controlled player through the quick-draw duel as a sub-state machine in
 * player.m_dMyCtrlPlayerData.curQDStates. OnMessage takes telegrams from the game controller and
 * sets entry points: init, enter animation, reset, move, can fire, AI fire and leave. Execute
 * advances by polling arrival, the timer and animation checkpoints. A shot is a chain of those
 * checkpoints: draw the gun, reach the firing pose, holster, then finish. Time is slowed to 0.5
 * when the player fires at the AI, and it is restored in AfterShoot and in Exit.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    class QuickDraw : State<MyCtrlPlayer>
    {
        private static QuickDraw instance;
        private QuickDraw() { }

        public static QuickDraw Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QuickDraw();
                }
                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            // Resetting to Null makes each entry disable hits and then wait for the black-screen
            // telegram.
            player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curQDStates)
            {
                case QuickDrawStates.Null:

                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.WaitingBlackEffect;
                    break;

                case QuickDrawStates.WaitingBlackEffect:
                    break;

                case QuickDrawStates.IsBlackInitPlayer:

                    // The timer is disabled during setup and armed again only by MoveStart, at
                    // 0.15 s.
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.DisableRegulator();

                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Show, new UIQrPara(QuickDrawWindows.Shooting, UIWindows.PlayingUI));

                    player.InitPlayerQuickDraw();                    

                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.WaitingPlayEnterAni;


                    break;
                // This state waits twice: first for GameQuickDrawPlayEnterAni, then, after the
                // walk-in, for GameQuickDrawFinishEnterAni, which leads to ResetState.
                case QuickDrawStates.WaitingPlayEnterAni:


                    break;

                case QuickDrawStates.PlayEnterAni:

                    // The walk-in ends once the player arrives in the XZ plane. The player then
                    // idles in the duel pose and goes back to waiting for the controller.
                    if (player.ctrlPlayer.IsArriveXZ())
                    {
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);

                        player.ctrlPlayer.animationCtrl.PlayAnimation(1, 0.2f, AnimationType.duelIdle01, 0);

                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.WaitingPlayEnterAni;
                    }

                    break;
                case QuickDrawStates.ResetState:

                    // The player snaps to the draw position and its yaw, the camera is attached,
                    // and the gun is holstered. The state then idles until GameQuickDrawMove.
                    player.ctrlPlayer.SetPosition(QuickDrawPosCtrl.GetInstance().PlayerDrawPos.position);
                    player.ctrlPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().PlayerDrawPos.rotation.eulerAngles.y);
                    QuickDrawPosCtrl.GetInstance().SetDrawCamFollow(player.ctrlPlayer.transform);
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    player.ctrlPlayer.PlayQdIdle();
                    player.ctrlPlayer.QdPutGunOnFoot();
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.IdleWaiting;

                    break;

                case QuickDrawStates.IdleWaiting:

                    break;
                case QuickDrawStates.MoveStart:

                    // A stick touch only arms a 0.15 s timer. MoveDecide acts only if the stick is
                    // still touched after that time, so brief taps are ignored.
                    if (InputPool.IsTouchingRock)
                    {
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.15f);
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveDecide;
                    }
                    break;

                case QuickDrawStates.MoveDecide:

                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd() &&
                        InputPool.IsTouchingRock)
                    {
                        // The sign of the stick's x value picks the side. An x of exactly 0, or a
                        // CanMove refusal, leaves the state in MoveDecide, which retries on the
                        // next tick.
                        if (InputPool.RockTouchingPos.x < 0)//往左移动
                        {
                            if (QuickDrawPosCtrl.GetInstance().CanMove(player.ctrlPlayer.GetPosition(), QuickDrawPosCtrl.MoveType.MyMoveLeft))
                            {
                                // The left move uses the positive angle and the right move uses
                                // the negated one, along a circle computed by QuickDrawPosCtrl.
                                Vector3 desPos = QuickDrawPosCtrl.GetInstance().GetCircleMovePos(player.ctrlPlayer.GetPosition(), ParamData.QuickDrawMoveAngleL);
                                player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoAnimation, new ArriveParam(desPos, Deceleration.normal,
                                     SpeedType.UserDefined, ParamData.QuickDrawMoveSpeedL));
                                player.ctrlPlayer.PlayQdMoveLeftAni(1.5f);
                                player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveLeft;
                            }
                        }
                        else if (InputPool.RockTouchingPos.x > 0)//往右移动
                        {
                            if (QuickDrawPosCtrl.GetInstance().CanMove(player.ctrlPlayer.GetPosition(), QuickDrawPosCtrl.MoveType.MyMoveRight))
                            {
                                Vector3 desPos = QuickDrawPosCtrl.GetInstance().GetCircleMovePos(player.ctrlPlayer.GetPosition(), -ParamData.QuickDrawMoveAngleR);
                                player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoAnimation, new ArriveParam(desPos, Deceleration.normal,
                                     SpeedType.UserDefined, ParamData.QuickDrawMoveSpeedR));

                                player.ctrlPlayer.PlayQdMoveRightAni(1.5f);

                                player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveRight;
                            }
                        }
                    }

                    break;

                case QuickDrawStates.MoveLeft:
                    // During the move, the player is turned toward DrawCenterPos on each tick.
                    // When the move animation finishes, the state returns to MoveStart, which
                    // needs a fresh stick touch to move again.
                    player.ctrlPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().DrawCenterPos.position - player.ctrlPlayer.GetPosition());
                    if (player.ctrlPlayer.IsQdMoveLeftFinished())
                    {
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveStart;
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.duelIdle01, true);
                    }
                    break;

                case QuickDrawStates.MoveRight:
                    player.ctrlPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().DrawCenterPos.position - player.ctrlPlayer.GetPosition());
                    if (player.ctrlPlayer.IsQdMoveRightFinished())
                    {
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveStart;
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.duelIdle01, true);
                    }
                    break;

                case QuickDrawStates.CanShoot:
                    // GameQuickDrawCanFire clears HasTouchedScreen, so only a touch made after the
                    // fire signal starts the shot.
                    if (InputPool.HasTouchedScreen)
                    {
                        player.ctrlPlayer.PlayQdShootAni();

                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Shoot_BeforePullOutGun;
                    }
                    break;

                case QuickDrawStates.Shoot_BeforePullOutGun:

                    if (player.ctrlPlayer.IsQdPullOutGunReach())
                    {
                        AudioController.GetInstance().PlaySound(AudioName.player_draw_pistol);
                        player.ctrlPlayer.QdPutGunOnHand();
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Shoot_BeforeReachShoot;
                    }

                    break;

                case QuickDrawStates.Shoot_BeforeReachShoot:

                    // The muzzle effect always plays, but canShootAI decides whether the
                    // controller is told GameQuickDrawMyFire or a miss is shown.
                    if (player.ctrlPlayer.IsQdShootReach())
                    {
                        player.PlayGunShootEffect(MyPlayerLoader.GetMyPlayerRealtimeData().pistol_ID, true);

                        if (QuickDrawPosCtrl.GetInstance().canShootAI)
                        {
                                                       
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawMyFire);
                            // Time runs at half speed until AfterShoot sees the shot animation
                            // finish, or until the state is exited.
                            GameCtrl.SetTimeScale(0.5f);
                        }
                        else
                        {
                            UI_Manage.GetInstance().uiQuickDrawCreator.ShowMissShoot();
                        }

                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Shoot_BeforePullInGun;
                    }
                    break;

                case QuickDrawStates.Shoot_BeforePullInGun:

                    // Once the gun is back on the foot, only the end of the shot animation remains
                    // before the win animation.
                    if (player.ctrlPlayer.IsQdPullInReach())
                    {
                        AudioController.GetInstance().PlaySound(AudioName.player_hold_pistol);
                        player.ctrlPlayer.QdPutGunOnFoot();


                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.AfterShoot;
                    }

                    break;
                case QuickDrawStates.AfterShoot:
                    if (player.ctrlPlayer.IsQdShootFinish())
                    {
                        GameCtrl.SetTimeScale(1f);
                        player.ctrlPlayer.PlayQdWin();
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.PlayWinAni;
                    }
                    break;

                // PlayWinAni and PlayFailedAni wait for the controller, which can send
                // GameQuickDrawResetState or GameQuickDrawLeave.
                case QuickDrawStates.PlayWinAni:

                    break;

                case QuickDrawStates.PlayFailedAni:

                    break;
                // Finished sets no camera target and leaves curQDStates unchanged, so these calls
                // repeat on every tick while this state stays active.
                case QuickDrawStates.Finished:

                    player.RecoverPlayerQuickDraw();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
                    
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
            // This restores normal time if the state is left during the slow motion started after
            // a hit.
            GameCtrl.SetTimeScale(1f);
        
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.IsBlackInitPlayer;
                    return true;

                case FSMMessageType.GameQuickDrawCanFire:
                    // Movement is stopped, and the duel idle is forced on layer 1 unless it is
                    // already playing, so the draw starts from that pose.
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    if (player.ctrlPlayer.animationCtrl.GetCurrentAnimationTypeLayer1() != AnimationType.duelIdle01)
                    {
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1, 0.2f, AnimationType.duelIdle01, true);
                    }

                    InputPool.HasTouchedScreen = false;
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.CanShoot;
                    return true;
                case FSMMessageType.GameQuickDrawAIFire://AI进攻

                    // The failed state stays in PlayFailedAni until a later telegram. The blood
                    // effect plays at the upper arm, offset by up to -0.5 to 0.2 in y and ±0.1 in
                    // x and z.
                    player.ctrlPlayer.PlayQdFailed();

                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.PlayFailedAni;

                    AudioController.GetInstance().PlaySound(AudioName.player_dead);

                    Vector3 upperArm = player.ctrlPlayer.UpperArm.position;
                    upperArm.y += Random.Range(-0.5f, 0.2f);
                    upperArm.x += Random.Range(-0.1f, 0.1f);
                    upperArm.z += Random.Range(-0.1f, 0.1f);

                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.GunHitBlood, new EffectParam(upperArm, Vector3.zero, 1.0f));

                    return true;

                case FSMMessageType.GameQuickDrawResetState:
                case FSMMessageType.GameQuickDrawFinishEnterAni:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.ResetState;
                    return true;

                case FSMMessageType.GameQuickDrawLeave:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Finished;
                    return true;

                // Unlike the other handled telegrams, this case breaks and reaches the final
                // return false.
                case FSMMessageType.GameQuickDrawMove:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveStart;
                    break;

                case FSMMessageType.GameQuickDrawPlayEnterAni:
                    // Layer-1 animation stops, and the player walks on the nav mesh at its max
                    // walk speed to PlayerDrawPos. PlayEnterAni then polls for arrival.
                    player.ctrlPlayer.animationCtrl.StopAnimationLayer1();

                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.PlayEnterAni;
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.ctrlPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                    player.ctrlPlayer.SetNavMesDestination(QuickDrawPosCtrl.GetInstance().PlayerDrawPos.position);
                    return true;

            }
            return false;
        }
    }

}
