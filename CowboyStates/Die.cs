/*
 * Plays out a Cowboy's death as a three-step sequence tracked in m_sCurrentDieStates, which Enter
 * resets to Init. The first Execute stops the body, starts the death clip, turns off both hit
 * boxes, removes the shadow and the minimap marker, plays the death sound and arms
 * m_tTimeRegulator. Later ticks wait for that timer, then roll a possible item drop, remove the
 * health bar, record the kill and hand the body to the enemy collector. After that the state only
 * idles, and OnMessage reports every telegram as unhandled.
 */
using UnityEngine;
using System;

namespace CowboyStates
{
    class Die : State<Cowboy>
    {
        private Die()
        {
        }

        private static Die instance;

        public static Die Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Die();
                }
                return instance;
            }
        }

        public override void Enter(Cowboy player)
        {     
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(Cowboy player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.m_dPlayer.Root, false);
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, AnimationType.die03, true);
                    player.m_dPlayer.bodyBoxCollider.enabled = false;
                    player.m_dPlayer.headBoxCollider.enabled = false;
                    player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;
                    // The wait is 90% of the die03 clip length, so cleanup starts a little before
                    // the clip ends; a 2 s clip gives 1.8 s.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.die03) * 0.9f);

                    if (player.m_dPlayer.Shadow != null)
                    {
                        UnityEngine.Object.Destroy(player.m_dPlayer.Shadow);
                        // Nulled after destroying so that any later null check on Shadow sees it
                        // as gone.
                        player.m_dPlayer.Shadow = null;
                    }

                    player.AudioDie();

                    break;
                case DieStates.PlayingDieAnimation:

                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                        {
                            int dropKindsNum = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                            int dropObjID = -1;
                            int dropObjNum = 0;

                            // GetDropGoods fills the item ID and count through the ref arguments.
                            // A drop object is spawned at the body only when it returns true;
                            // otherwise the defaults -1 and 0 are discarded.
                            if (MissionCtrl.GetInstance().GetDropGoods(dropKindsNum, ref dropObjID, ref dropObjNum))
                            {
                                UnityEngine.Object dropItemObj = Resources.Load(MyString.DropItemPrefab);
                                GameObject item = GameObject.Instantiate(dropItemObj) as GameObject;
                                item.transform.position = player.m_dPlayer.GetPosition();
                                DropItemCtrl itemCtrl = item.GetComponent<DropItemCtrl>();
                                itemCtrl.GoodIDs = dropObjID;
                                itemCtrl.GoodNum = dropObjNum;

                                MissionCtrl.GetInstance().AddDropItems(item);
                            }
                        }
                        // Set before the cleanup so that this block runs on one tick only, because
                        // HasDisappeared does nothing on later updates.
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;
                        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);

                        AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(player.m_dPlayerBaseData.m_dProperty.modelType);

                        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                    }
                    break;
                case DieStates.HasDisappeared:
                    break;
            }
        }

        public override void Exit(Cowboy player)
        {

        }

        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            return false;
        }
    }
}
