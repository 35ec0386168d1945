/*
 * Handles the player moving on foot. Enter switches movement to RockCtrl and resets the sub-state.
 * Each Execute first checks input in priority order: shoot button, pending reload, then mount
 * button. For each, it hands control to another state by messaging the player itself, which
 * GlobalPlayerState turns into a transition. Otherwise a small loop in currentRunWithoutHorseState
 * runs. Moving disables head look. Standing still for 4 s plays an extra idle animation, and
 * afterwards Idle resumes. Exit turns head look off.
 */
namespace MyCtrlPlayerStates
{
    class RunWithoutHorseState : State<MyCtrlPlayer>
    {
        private static RunWithoutHorseState instance;

        private RunWithoutHorseState()
        {

        }

        public static RunWithoutHorseState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RunWithoutHorseState();
                }

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            // Movement mode must be set on entry because other states may leave a different mode
            // behind.
            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);

            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            // The shoot button beats all other input. With a gun in use and bullets of its type it
            // goes to shooting, otherwise to melee, and the return skips the idle logic this call.
            if (InputPool.buttonShootPressing)
            {
                if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && player.ctrlPlayer.HasBulletsGunType())
                {
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_ShootWithoutHorse);
                }
                else
                {
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_KnifeAttack);
                }

                return;
            }
            else if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && player.m_dMyCtrlPlayerData.ReadyToReloadBullets && !player.ctrlPlayer.IsBulletsClipFull() && player.ctrlPlayer.HasBulletsGunType())
            {
                // A pending reload request also routes to the shooting state without the shoot
                // button, but only with a gun in use, a clip not full and bullets of that type.
                MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_ShootWithoutHorse);
                return;
            }
            else if (InputPool.buttonOnHorse)
            {
                GetOnHorseType getOnHorseType = player.JudgePlayerGetOnHorseType();
                string ridingFailText = string.Empty;

                // Mounting one's own horse needs no further check. Otherwise CanRideHorse decides
                // and fills ridingFailText, which is shown for 4 s on failure.
                if (getOnHorseType == GetOnHorseType.SelfHorse || player.CanRideHorse(ref ridingFailText))
                {
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.GetOnHorse);
                }
                else
                {
                    UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(ridingFailText, 4.0f);
                }

                // Mount buttons are cleared whether or not mounting worked, so one press gives one
                // attempt.
                InputPool.ClearHorseButtons();
                return;
            }

            switch (player.m_dMyCtrlPlayerData.currentRunWithoutHorseState)
            {
                case RunWithoutHorseStates.Null:
                    {
                        if (player.ctrlPlayer.IsMoving())
                        {
                            player.ctrlPlayer.DisableLook(LookType.head_look, 0.5f);
                            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Running;
                        }
                        else
                        {
                            player.ctrlPlayer.EnableLook(LookType.head_look, 1.0f);
                            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Idle;
                            // The 4 s countdown before the extra idle animation starts here.
                            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(4.0f);
                        }
                    }
                    break;
                case RunWithoutHorseStates.Idle:
                    {
                        if (player.ctrlPlayer.IsMoving())
                        {
                            player.ctrlPlayer.DisableLook(LookType.head_look, 0.5f);
                            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Running;
                            return;
                        }
                        else
                        {
                            if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                            {
                                // PlayIdleAdd starts the extra animation, and its return value
                                // sets how long PlayingIdleAnimation lasts before Idle resumes.
                                player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(player.ctrlPlayer.PlayIdleAdd());
                                player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.PlayingIdleAnimation;
                            }
                        }
                    }
                    break;
                case RunWithoutHorseStates.PlayingIdleAnimation:
                    {
                        if (player.ctrlPlayer.IsMoving())
                        {
                            // Moving during the extra idle plays a transition animation on layer 1
                            // before running.
                            player.ctrlPlayer.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, 0, true);

                            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Running;

                            player.ctrlPlayer.DisableLook(LookType.head_look, 0.5f);
                        }

                        // This is not skipped after the move check above. If the timer ends on the
                        // same call, the sub-state becomes Idle instead of Running, and the next
                        // call sees movement and switches to Running.
                        if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Idle;
                            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(4.0f);
                        }
                    }
                    break;
                case RunWithoutHorseStates.Running:
                    {
                        if (!player.ctrlPlayer.IsMoving())
                        {
                            player.ctrlPlayer.EnableLook(LookType.head_look, 1.0f);
                            player.m_dMyCtrlPlayerData.currentRunWithoutHorseState = RunWithoutHorseStates.Idle;
                            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(4.0f);
                        }
                    }
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
            // Head look is turned off on leaving, so the next state starts without it.
            player.ctrlPlayer.DisableLook(LookType.head_look, 0.5f);
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.NULL:
                    {
                        return true;
                    }
            }

            return false;
        }
    }
}
