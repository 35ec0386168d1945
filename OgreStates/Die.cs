/*
 * Runs an ogre's death. The first Execute tick removes the minimap hint, stops movement, plays the
 * die clip, disables both box colliders, destroys the shadow and reports the death. Once 90% of
 * the clip has elapsed on m_tTimeRegulator, it may spawn a drop item, removes the blood bar,
 * credits the kill to achievement data and passes the ogre to m_pEnermyGC. Progress is kept in
 * Ogre.m_sCurrentDieStates, and HasDisappeared is the final step, where Execute does nothing.
 * OnMessage handles no telegram.
 */
using System;
using UnityEngine;

namespace OgreStates
{
    class Die : State<Ogre>
    {
        private static Die instance;
        private Die() { }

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

        public override void Enter(Ogre player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(Ogre player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:

                    // 隐藏指示箭头
				    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(
					    MiniMapHintsType.EnemyPos, player.m_dPlayer.Root, false);

                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    // PlayDieAnimation starts the clip, and its result is passed to
                    // GetAnimationTime; a 2.0 s clip gives a 1.8 s wait.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(
                                            0.9f*player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation()));

					// Both colliders are switched off on the first tick, while the die clip is
					// still playing.
					player.m_dPlayer.bodyBoxCollider.enabled = false;
					player.m_dPlayer.headBoxCollider.enabled = false;
					
                    player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;

                    // The shadow is destroyed at most once because the field is cleared right
                    // after.
                    if(player.m_dPlayer.Shadow != null)
                    {
                        GameObject.Destroy(player.m_dPlayer.Shadow);
                        player.m_dPlayer.Shadow = null;
                    }

                    //播放声音
                    player.AudioDie();
                    player.ReportDeath();

                    break;

                case DieStates.PlayingDieAnimation:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() == true)
                    {
                        if(player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                        {
                            int dropItemID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                            int dropGoodID = -1;
                            int dropGoodNum = 0;
                            // GetDropGoods fills dropGoodID and dropGoodNum through ref; only on
                            // true is an item spawned, so the -1 and 0 defaults are never used.
                            if (MissionCtrl.GetInstance().GetDropGoods(dropItemID, ref dropGoodID, ref dropGoodNum))
                            {
								//创建掉落物品实例
								UnityEngine.Object dropItemPrefab = Resources.Load(MyString.DropItemPrefab);
								GameObject dropItemGameObject = UnityEngine.Object.Instantiate(dropItemPrefab) as GameObject;							
								dropItemGameObject.transform.position = player.m_dPlayer.GetPosition();
								DropItemCtrl dropItemCtrl = dropItemGameObject.GetComponent<DropItemCtrl>();
							    dropItemCtrl.GoodIDs = dropGoodID;
								dropItemCtrl.GoodNum = dropGoodNum;
								// The spawned item is registered with MissionCtrl after its goods
								// are set.
								MissionCtrl.GetInstance().AddDropItems(dropItemGameObject);
                            }
                        }

                        // Setting HasDisappeared first means later ticks do nothing, so this
                        // clean-up runs at most once per entry into the state.
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;                        
                        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);
						AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(
								player.m_dPlayerBaseData.m_dProperty.modelType);
						GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                    }
                    break;
                case DieStates.HasDisappeared:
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
