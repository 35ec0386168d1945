/*
 * Serves as the player's global FSM state. Enter, Execute and Exit do nothing, and all the work is
 * in OnMessage. It maps each player message type to a state change through
 * player.GetFSM().ChangeState, using the target state's singleton Instance. States such as
 * RunWithoutHorseState send these messages to the player itself, and this handler turns them into
 * transitions. A reload request is the exception: instead of changing state it sets a flag that
 * the running state reads.
 */
namespace MyCtrlPlayerStates
{
    public class GlobalPlayerState : State<MyCtrlPlayer>
    {
        /// <summary>
        /// Holds no per-player data, so one object serves every MyCtrlPlayer.
        /// </summary>
        private static GlobalPlayerState instance;

        private GlobalPlayerState()
        {

        }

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

        public override void Enter(MyCtrlPlayer player)
        {
        }

        public override void Execute(MyCtrlPlayer player)
        {
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        /// <summary>
        /// Returns true for every handled type except the last three walk and wake transitions.
        /// Those change state and then return false, like unknown messages.
        /// </summary>
        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                // NULL is treated as handled, with no action.
                case FSMMessageType.NULL:
                    {                     
                        return true;
                    }
                case FSMMessageType.MyCtrl_RunWithoutHorse:
                    {
                        player.GetFSM().ChangeState(RunWithoutHorseState.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_KnifeAttack:
                    {
                        player.GetFSM().ChangeState(KnifeAttackState.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_RunWithHorse:
                    {
                        player.GetFSM().ChangeState(RunWithHorseState.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_ShootWithoutHorse:
                    {
                        player.GetFSM().ChangeState(ShootWithoutHorseState.Instance);
                        return true;
                    }
                case FSMMessageType.GetOnHorse:
                    {
                        player.GetFSM().ChangeState(GetOnHorse.Instance);
                        return true;
                    }
                case FSMMessageType.GetOffHorse:
                    {
                        player.GetFSM().ChangeState(GetOffHorse.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_ShootWithHorse:
                    {
                        player.GetFSM().ChangeState(ShootWithHorseState.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_ReloadBullets:
                    {
                        // A full clip ignores the request. Otherwise ReadyToReloadBullets is
                        // raised, and RunWithoutHorseState acts on it only while a gun is in use
                        // and bullets of that gun type remain.
                        if (!player.ctrlPlayer.IsBulletsClipFull())
                        {
                            player.m_dMyCtrlPlayerData.ReadyToReloadBullets = true;
                        }
                        return true;
                    }
                case FSMMessageType.MyCtrl_ReadyToDie:
                    {
                        player.GetFSM().ChangeState(ReadyToDieState.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_AcceptShootGame:
                    {
                        player.GetFSM().ChangeState(ShootingPractice.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_AcceptDrawGame:
                    {
                        player.GetFSM().ChangeState(QuickDraw.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_AcceptRideGame:
                    {
                        player.GetFSM().ChangeState(HorseRide.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_AcceptDartGame:
                    {
                        player.GetFSM().ChangeState(Dart.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_AcceptTwentyOneGame:
                    {
                        player.GetFSM().ChangeState(TwentyOne.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_GetOnHorse:
                    {
                        // The mission-driven mounting and horse-transfer messages use their own
                        // states rather than GetOnHorse.
                        player.GetFSM().ChangeState(MissionGetOnHorse.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_TransferHorse:
                    {
                        player.GetFSM().ChangeState(MissionTransforHorses.Instance);
                        return true;
                    }
                case FSMMessageType.MyCtrl_WakeUp:
                    {
                        player.GetFSM().ChangeState(WakeUp.Instance);
                    }
                    break;
                case FSMMessageType.MyCtrl_TutorialWalkToTown:
                    {
                        player.GetFSM().ChangeState(TutorialWalkToTown.Instance);
                    }
                    break;
                case FSMMessageType.MyCtrl_GameFinishWalkOutTown:
                    {
                        player.GetFSM().ChangeState(GameFinishWalkOutTown.Instance);
                    }
                    break;
            }

            return false;
        }
    }
}
