/*
 * Acts as the mission entity's global state: its Enter, Execute and Exit do nothing. OnMessage
 * maps each mission-type telegram to the matching mission state singleton and switches the
 * entity's FSM to it. For example, Mission_KillEnemy selects KillEnemyState, whose Enter resets
 * its sub-state to Init. Messages that are not listed reach the return false at the end.
 */
using UnityEngine;
namespace MissionStates
{
    public class GlobalPlayerState : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every MissionEntity.
        /// </summary>
        private static GlobalPlayerState instance;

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

        /// <summary>
        /// No entry, update or exit work; this state only routes telegrams.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            
        }

        public override void Execute(MissionEntity entity)
        {

        }

        public override void Exit(MissionEntity entity)
        {
            
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            // Cases ending in return true report the telegram as handled. Cases ending in break
            // reach the return false below after their state change has already been made.
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_RunToScene:
                    {
                        entity.GetFSM().ChangeState(RunToSceneState.Instance);
                    }
                    return true;

                case FSMMessageType.Mission_RunToDes:
                    {
                        entity.GetFSM().ChangeState(RunToDestinationState.Instance);
                    }
                    return true;

                case FSMMessageType.Mission_KillEnemy:
                    {
                        entity.GetFSM().ChangeState(KillEnemyState.Instance);
                    }
                    return true;

                case FSMMessageType.Mission_PlaySmallGame:
                    {
                        entity.GetFSM().ChangeState(PlaySmallGameState.Instance);
                    }
                    break;

                case FSMMessageType.Mission_Idle:
                    {
                        entity.GetFSM().ChangeState(Idle.Instance);
                    }
                    return true;

                case FSMMessageType.Mission_FindHorse:
                    {
                        entity.GetFSM().ChangeState(FindHorseState.Instance);
                    }
                    return true;

                case FSMMessageType.Mission_BringHorseBack:
                    {
                        entity.GetFSM().ChangeState(BringHorseBack.Instance);
                    }
                    break;

                case FSMMessageType.Mission_BringBootyBack:
                    {
                        entity.GetFSM().ChangeState(BringBootyBack.Instance);
                    }
                    break;

                case FSMMessageType.Mission_SaveNpc:
                    {
                        entity.GetFSM().ChangeState(SaveNpc.Instance);
                    }
                    break;

                case FSMMessageType.Mission_BringNpcBack:
                    {
                        entity.GetFSM().ChangeState(BringNpcBack.Instance);
                    }
                    break;

                case FSMMessageType.Mission_FindGoods:
                    {
                        entity.GetFSM().ChangeState(FindGoods.Instance);
                    }
                    break;

                case FSMMessageType.Mission_KillAllPeople:
                    {
                        entity.GetFSM().ChangeState(KillAllPeopleState.Instance);
                    }
                    break;
            }
 
            return false;
        }
    }
}
