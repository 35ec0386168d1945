/*
 * Completes a stage once no characters of certain model types remain among the mission's non-task
 * NPCs. Enter resets the sub-state to Init, and Execute does nothing in either sub-state. All the
 * work happens when a Mission_KilledOneEnemy telegram arrives, at which point both NPC lists from
 * MissionCtrl are scanned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MissionStates
{
    class KillAllPeopleState : State<MissionEntity> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every entity.
        /// </summary>
        private static KillAllPeopleState instance = null;

        private KillAllPeopleState() { }

        public static KillAllPeopleState Instance
        {
            get 
            { 
                if (null == instance)
                {
                    instance = new KillAllPeopleState();
                }

                return instance; 
            }
        }

        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurKillAllPeopleState = KillAllPeopleStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurKillAllPeopleState)
            {
                case KillAllPeopleStates.Init:
                    {

                    }
                    break;

                case KillAllPeopleStates.Killing:
                    {

                    }
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {
        
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                    {
                        // tIsEnd becomes true as soon as one listed character has a matching model
                        // type; the loop stops there, and the stage finishes only when the scan
                        // finds none.
                        bool tIsEnd = false;
                        // The combined list is local to this call; the two MissionCtrl lists are
                        // only read.
                        List<Player> tAllPlayers = new List<Player>();
                        tAllPlayers.AddRange(MissionCtrl.GetInstance().nonTaskNonPerNpcPlayers);
                        tAllPlayers.AddRange(MissionCtrl.GetInstance().nonTaskPerNpcPlayers);
                        for (int i = 0; i < tAllPlayers.Count && !tIsEnd; ++i)
                        {
                            ModelBonesType tModelBonesType = tAllPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.modelType;
                            // Cowboy, NPC, Lady, Zombies, Ogre and OgreBoss count as remaining
                            // targets; any other model type is ignored.
                            if (tModelBonesType == ModelBonesType.Cowboy || tModelBonesType == ModelBonesType.NPC || tModelBonesType == ModelBonesType.Lady || tModelBonesType == ModelBonesType.Zombies || tModelBonesType == ModelBonesType.Ogre || tModelBonesType == ModelBonesType.OgreBoss)
                            {
                                tIsEnd = true;
                            }
                        }

                        if (tIsEnd == false)
                        {
                            // Example: if the lists hold only characters of other model types, or
                            // are empty, the stage finishes on this kill.
                            GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                        }

                        // Returns true for every kill telegram, whether or not the stage finished.
                        return true;                        
                    }
            }
 
            return false;
        }
    }
}
