/*
 * Maps game-mode messages to whole-state changes of the entity's state machine, and does nothing
 * on updates. StateMachine.HandleMessage asks it only after the current state's OnMessage returns
 * false. So a current state that claims one of these messages stops the switch here. Each switch
 * goes through ChangeState, which runs the old state's Exit before the new state's Enter.
 */
using UnityEngine;

namespace GameCtrlStates
{
    public class GlobalPlayerState : State<GameCtrlEntity>
    {
        //this is a singleton
        private static GlobalPlayerState instance;

        //constructor
        private GlobalPlayerState() { }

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

        public override void Enter(GameCtrlEntity entity)
        {
        }

        public override void Execute(GameCtrlEntity entity)
        {

        }

        public override void Exit(GameCtrlEntity entity)
        {

        }

        public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                //当接到开始重玩任务的消息
				case FSMMessageType.GameReady2ReplayMission:
				{
					// InitialState sends this message when GameDataSave.ShouldReplayMission is set
					// at GameStart.
					entity.GetFSM().ChangeState(ReplayMissionState.Instance);
                    return true;
				}

				//当在home界面选择新游戏
				case FSMMessageType.GameNormalMission:
				{
					// InitialState, ReplayMissionState and ShootPracticeState all send this
					// message to the entity to return to normal play.
					entity.GetFSM().ChangeState(MissionState.Instance);
                    return true;
				}

                //当接射击训练的消息
				case FSMMessageType.GameShootPracticeBegin:
				{
					entity.GetFSM().ChangeState(ShootPracticeState.Instance);
                    return true;
				}

                case FSMMessageType.GameQuickDrawBegin:
                {
                    entity.GetFSM().ChangeState(QuickDrawState.Instance);
                    return true;
                }

                case FSMMessageType.GameHorseRideBegin:
                {
                    entity.GetFSM().ChangeState(HorseRideState.Instance);
                    return true;
                }

                case FSMMessageType.GameDartBegin:
                {
                    entity.GetFSM().ChangeState(DartState.Instance);
                    return true;
                }

                case FSMMessageType.GameTwentyOneBegin:
                {
                    entity.GetFSM().ChangeState(TwentyOneState.Instance);
                    return true;
                }

                // Unlike the cases above, this case and GameFinish break after changing state.
                // OnMessage then returns false, so HandleMessage reports the telegram as unhandled
                // even though the switch happened.
                case FSMMessageType.GameTutorial:
                {
                    entity.GetFSM().ChangeState(TutorialState.Instance);
                    break;
                }

                case FSMMessageType.GameFinish:
                {
                    entity.GetFSM().ChangeState(GameFinishState.Instance);
                    break;
                }
            }
            return false;
        }
    }
}
