/*
 * Holds an ogre idle for a random 0.5 to 0.8 seconds before it fights. Enter resets
 * Ogre.m_sCurEnemyGenerateStates to Init. Execute then stops movement and starts m_tTimeRegulator,
 * waits for it to end, and in Finished dispatches EnemyAttack from the ogre to itself.
 */
using System;
using UnityEngine;

namespace OgreStates
{
    class ModelGenerate : State<Ogre>
    {
        private static ModelGenerate instance;
        private ModelGenerate() { }

        public static ModelGenerate Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ModelGenerate();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
            player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Init;
        }
        
        public override void Execute(Ogre player)
        {
            switch(player.m_sCurEnemyGenerateStates)
            {
                case EnemyGenerateStates.Init:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    // Each entry draws its own delay, so ogres entering on the same tick can leave
                    // on different ones.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(0.5f, 0.8f));
                    player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Waittime;
                    break;

                case EnemyGenerateStates.Waittime:                    
                    if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Finished;
                    }
                    break;

                case EnemyGenerateStates.Finished:
                    // Finished is never left here, so EnemyAttack is sent on each tick while the
                    // ogre stays in this state.
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                                                        FSMMessageType.EnemyAttack);
                    break;
            }
        }

        public override void Exit(Ogre player)
        {

        }

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            return false;
        }
    }
}
