/*
 * Plays the AI side of a quick-draw duel for a Cowboy, tracked in m_sCurQdStates. Enter sets Null,
 * and the first Execute puts the Cowboy at the enemy start point with its gun on its foot. From
 * then on, telegrams from the game controller choose the phase: walking in, resetting, a run of
 * sidesteps, and the shot. Execute advances each phase using m_tTimeRegulator and the animation
 * checks on m_dPlayer, and it reports to gameCtrlEntity when the moves are done and when it fires.
 * A GameQuickDrawMyFire telegram switches to the failed animation from any phase.
 */
using UnityEngine;
using System;

namespace CowboyStates
{
    class QuickDraw : State<Cowboy>
    {
        private QuickDraw()
        {
        }

        private static QuickDraw instance;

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

        public override void Enter(Cowboy player)
        {
            player.m_sCurQdStates = QuickDrawStates.Null;
        }

        public override void Execute(Cowboy player)
        {
            switch (player.m_sCurQdStates)
            {
                case QuickDrawStates.Null:

                    // Null runs once after Enter. It snaps to EnemyStartPos, copying only the Y
                    // rotation, and then waits in IdleWaiting for a telegram.
                    Transform trans = QuickDrawPosCtrl.GetInstance().EnemyStartPos;
                    player.m_dPlayer.SetPosition(trans.position);
                    player.m_dPlayer.SetRotation(trans.rotation.eulerAngles.y);
                    player.m_dPlayer.PlayQdIdle();
                    player.m_dPlayer.QdPutGunOnFoot();
                    player.m_sCurQdStates = QuickDrawStates.IdleWaiting;
                    break;

                // Entered from GameQuickDrawPlayEnterAni, which starts a navmesh walk to
                // EnemyDrawPos; on arrival the Cowboy stops, plays duelIdle01 and waits.
                case QuickDrawStates.PlayEnterAni:

                    if (player.m_dPlayer.IsArriveXZ() == true)
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.duelIdle01, 0f, true);
                        player.m_sCurQdStates = QuickDrawStates.IdleWaiting;
                    }
                    break;

                case QuickDrawStates.ResetState:

                    // ResetState places the Cowboy directly at EnemyDrawPos without walking and
                    // zeroes QdCurNum and QdCurStep, so every round starts from the same spot and
                    // count.
                    player.m_dPlayer.SetPosition(QuickDrawPosCtrl.GetInstance().EnemyDrawPos.position);
                    player.m_dPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().EnemyDrawPos.rotation.eulerAngles.y);
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    player.m_dPlayer.PlayQdIdle();
                    player.m_dPlayer.QdPutGunOnFoot();
                    player.m_dPlayerBaseData.QdCurNum = 0;
                    player.m_dPlayerBaseData.QdCurStep = 0;

                    // The move count and step for the coming round come from QuickDrawCtrl. The
                    // first sidestep direction is a coin toss: a roll below 0.5 means left.
                    player.m_dPlayerBaseData.QdMoveNum = QuickDrawCtrl.GetMoveNum();
                    player.m_dPlayerBaseData.QdMoveStep = QuickDrawCtrl.GetMoveStep();
                    player.m_dPlayerBaseData.isMoveLeft = UnityEngine.Random.Range(0f, 1f) < 0.5f ? true : false;
                    player.m_dPlayerBaseData.isMoving = false;
                    player.m_sCurQdStates = QuickDrawStates.IdleWaiting;
                    break;

                // IdleWaiting does nothing; only a telegram moves the duel on from here.
                case QuickDrawStates.IdleWaiting:

                    break;

                case QuickDrawStates.MoveStart:

                    // AddQuickDrawMoveStep runs on every pass through MoveStart, before
                    // GetQuickDrawMoveState decides whether to stop or step again.
                    QuickDrawCtrl.AddQuickDrawMoveStep(player);

                    switch (QuickDrawCtrl.GetQuickDrawMoveState(player))
                    {
                        case QuickDrawAiMoveState.MoveFinish:

                            // Tells the game controller the moves are done and then waits; a later
                            // GameQuickDrawCanFire telegram starts the shot.
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawCanFire);

                            player.m_sCurQdStates = QuickDrawStates.IdleWaiting;
                            break;

                        case QuickDrawAiMoveState.ContinueStep:

                            player.m_sCurQdStates = QuickDrawStates.WaitingToMove;

                            // When QdCurStep equals 1, the wait comes from GetWaitingTime;
                            // otherwise it is a fixed 0.2 s. QdCurStep is read after
                            // AddQuickDrawMoveStep has run.
                            if (player.m_dPlayerBaseData.QdCurStep == 1)
                            {
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(QuickDrawCtrl.GetWaitingTime());
                            }
                            else
                            {
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.2f);
                            }
                            break;
                    }

                    break;

                case QuickDrawStates.WaitingToMove:

                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Both sides follow one pattern. If QuickDrawPosCtrl allows the move, the
                        // Cowboy is parented for the sidestep, its animation and the matching
                        // position animation start, the shared touch flag is cleared and isMoving
                        // is set.
                        if (player.m_dPlayerBaseData.isMoveLeft == true)
                        {
                            if (QuickDrawPosCtrl.GetInstance().CanMove(player.m_dPlayer.GetPosition(), QuickDrawPosCtrl.MoveType.AIMoveLeft) == true)
                            {
                                player.m_dPlayer.SetQdMoveLeftRightParent();
                                player.m_dPlayer.PlayQdMoveLeftAni(1f);
                                QuickDrawPosCtrl.GetInstance().PlayAImoveLeftAni();
                                player.m_sCurQdStates = QuickDrawStates.Moving_L;
                                InputPool.HasTouchedScreen = false;
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(3.0f);
                                player.m_dPlayerBaseData.isMoving = true;
                            }
                            else
                            {
                                // Blocked on the left: the direction flips and Execute returns
                                // with the state unchanged, so the next attempt goes right.
                                player.m_dPlayerBaseData.isMoveLeft = false;
                                return;
                            }
                        }
                        else
                        {
                            if (QuickDrawPosCtrl.GetInstance().CanMove(player.m_dPlayer.GetPosition(), QuickDrawPosCtrl.MoveType.AIMoveRight) == true)
                            {
                                player.m_dPlayer.SetQdMoveLeftRightParent();
                                player.m_dPlayer.PlayQdMoveRightAni(1f);
                                QuickDrawPosCtrl.GetInstance().PlayAImoveRightAni();
                                player.m_sCurQdStates = QuickDrawStates.Moving_R;
                                InputPool.HasTouchedScreen = false;
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(3.0f);
                                player.m_dPlayerBaseData.isMoving = true;
                            }
                            else
                            {
                                // Mirror of the left case: blocked on the right, the next attempt
                                // goes left.
                                player.m_dPlayerBaseData.isMoveLeft = true;
                                return;
                            }
                        }
                    }
                    break;

                case QuickDrawStates.Moving_R:

                    // During the sidestep the Cowboy is turned each tick to face DrawCenterPos. At
                    // 99% of the move clip it gets its normal parent back, returns to duelIdle01
                    // and goes back to MoveStart for the next step.
                    player.m_dPlayer.RotateToDir(QuickDrawPosCtrl.GetInstance().DrawCenterPos.position - player.m_dPlayer.GetPosition());

                    if (player.m_dPlayer.IsQdMoveRightFinished(0.99f))
                    {
                        player.m_sCurQdStates = QuickDrawStates.MoveStart;
                        player.m_dPlayer.RecoverQdMoveLeftRightParent();
                        player.m_dPlayer.animationCtrl.PlayAnimation(1.0f, 0.2f, AnimationType.duelIdle01, true);
                        player.m_dPlayerBaseData.isMoving = false;
                    }
                    break;

                case QuickDrawStates.Moving_L:

                    // Same as Moving_R, for the left sidestep.
                    player.m_dPlayer.RotateToDir(QuickDrawPosCtrl.GetInstance().DrawCenterPos.position - player.m_dPlayer.GetPosition());

                    if (player.m_dPlayer.IsQdMoveLeftFinished(0.99f))
                    {
                        player.m_sCurQdStates = QuickDrawStates.MoveStart;
                        player.m_dPlayer.RecoverQdMoveLeftRightParent();
                        player.m_dPlayer.animationCtrl.PlayAnimation(1.0f, 0.2f, AnimationType.duelIdle01, true);
                        player.m_dPlayerBaseData.isMoving = false;
                    }
                    break;
                case QuickDrawStates.CanShoot:
                    // The delay before drawing is set by the GameQuickDrawCanFire telegram in
                    // OnMessage.
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        //播放射击动画
                        player.m_dPlayer.PlayQdShootAni(1f);
                        // The shot then advances through fixed animation checkpoints: gun drawn,
                        // gun in hand, fire point, gun put back, clip near its end.
                        player.m_sCurQdStates = QuickDrawStates.Shoot_BeforePullOutGun;
                    }
                    break;
                case QuickDrawStates.Shoot_BeforePullOutGun:
                    if (player.m_dPlayer.IsQdPullOutGunReach())
                    {
                        player.m_dPlayer.QdPutGunOnHand();
                        player.m_sCurQdStates = QuickDrawStates.Shoot_BeforeReachShoot;
                    }
                    break;
                case QuickDrawStates.Shoot_BeforeReachShoot:
                    if (player.m_dPlayer.IsQdShootReach())
                    {
                        // At the fire point the shot sound plays and GameQuickDrawAIFire is
                        // delivered synchronously to gameCtrlEntity before the state moves on.
                        AudioController.GetInstance().PlaySound(AudioName.shoot_pistol, 0.6f);//播放射击声音

                        //通知状态机对方已经开枪，我方中枪
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawAIFire);
                        player.m_sCurQdStates = QuickDrawStates.Shoot_BeforePullInGun;
                    }
                    break;
                case QuickDrawStates.Shoot_BeforePullInGun:
                    if (player.m_dPlayer.IsQdPullInReach())
                    {
                        player.m_dPlayer.QdPutGunOnFoot();
                        player.m_sCurQdStates = QuickDrawStates.AfterShoot;
                    }
                    break;

                case QuickDrawStates.AfterShoot:

                    // At 90% of the shoot clip the win animation starts. PlayWinAni and
                    // PlayFailedAni do nothing in Execute and are left only through a telegram
                    // such as GameQuickDrawResetState.
                    if (player.m_dPlayer.IsQdShootFinish(0.9f))
                    {
                        player.m_dPlayer.PlayQdWin();
                        player.m_sCurQdStates = QuickDrawStates.PlayWinAni;
                    }

                    break;

                case QuickDrawStates.PlayWinAni:
                    break;

                case QuickDrawStates.PlayFailedAni:
                    break;
            }
        }

        public override void Exit(Cowboy player)
        {
        }

        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            switch ((FSMMessageType)telegram.msg)
            {
                // Starts the countdown to the AI's shot and reports the telegram as handled.
                case FSMMessageType.GameQuickDrawCanFire:

                    player.m_sCurQdStates = QuickDrawStates.CanShoot;
                    float waitingTime = QuickDrawCtrl.GetShootWaitingTime();
                    // Until the tutorial has been played, rounds with currentRound up to 2 use a
                    // fixed 1.5 s instead of GetShootWaitingTime.
                    if (GameDataSave.HasPlayedQuickDrawTutorial == false && QuickDrawCtrl.currentRound <= 2)
                    {
                        waitingTime = 1.5f;
                    }
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(waitingTime);
                    return true;

                case FSMMessageType.GameQuickDrawMyFire:

                    // The player fired first. From any phase the Cowboy switches to the failed
                    // animation, and because PlayFailedAni does nothing in Execute, the shooting
                    // phases stop.
                    player.m_dPlayer.PlayQdFailed();
                    player.m_sCurQdStates = QuickDrawStates.PlayFailedAni;

                    Vector3 hitPoint = player.m_dPlayer.UpperArm.position;
                    // Blood is placed at the upper arm and moved up or down by a random amount
                    // from -0.3 to 0.2. It is then pushed 0.2 units toward the player on the flat
                    // plane. For example, an arm at y 1.4 with a roll of 0.1 gives y 1.5.
                    hitPoint.y += UnityEngine.Random.Range(-0.3f, 0.2f);

                    Vector3 vDir = GameCtrl.GetInstance().myPlayer.GetPosition() - player.m_dPlayer.GetPosition();
                    vDir.y = 0;
                    hitPoint += vDir.normalized * 0.2f;

                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.GunHitBlood, new EffectParam(hitPoint, Vector3.zero, 1f, null, ScenePosType.Null, true), null);

                    AudioController.GetInstance().PlaySound(AudioName.npc_man_die, 1f);//播放中枪的声音

                    return true;

                // Both telegrams lead to ResetState, and Execute does the repositioning on the
                // next update. These cases and the ones below return false.
                case FSMMessageType.GameQuickDrawResetState:
                case FSMMessageType.GameQuickDrawFinishEnterAni:

                    player.m_sCurQdStates = QuickDrawStates.ResetState;
                    break;

                case FSMMessageType.GameQuickDrawMove:

                    player.m_sCurQdStates = QuickDrawStates.MoveStart;
                    break;

                case FSMMessageType.GameQuickDrawPlayEnterAni:

                    // Stops layer-1 animation and walks at MaxWalkSpeed to EnemyDrawPos;
                    // PlayEnterAni watches for the arrival.
                    player.m_dPlayer.animationCtrl.StopAnimationLayer1();
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                    player.m_dPlayer.SetNavMesDestination(QuickDrawPosCtrl.GetInstance().EnemyDrawPos.position);
                    player.m_sCurQdStates = QuickDrawStates.PlayEnterAni;
                    break;
            }
            return false;
        }
    }
}
