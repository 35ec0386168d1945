/*
 * Runs an enemy's death as a timed sequence kept in m_sCurrentDieStates. Init plays the death
 * (falling from the horse if mounted), disables hit boxes and sends notifications.
 * PlayingDieAnimation waits for about 95% of the death clip, then waitingToDestroy waits another
 * 0.3 s before optionally spawning a drop item and handing the enemy to the game's enemy cleanup.
 * HasDisappeared then idles. A single TimeRegulator on the base data is reset between steps to
 * time each wait.
 */
using UnityEngine;


namespace NPCenemyStates
{
    internal class Die : State<enemy_npc>
    {
        private static Die instance = null;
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


        public override void Enter(enemy_npc player)
        {

            // Timed rotation is switched off for the whole death and switched back on in Exit.
            player.m_sCurrentDieStates = DieStates.Init;
            player.m_dPlayer.EnableTimeRotate = false;
        }

        public override void Execute(enemy_npc player)
        {

            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:

                    // The enemy's minimap marker is removed right away.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.m_dPlayer.Root, false);

                    // When mounted, the rider's mount is told it died, and the rider is unparented
                    // and snapped to the DieFallOff point so it falls clear.
                    if (player.GetPlayerIsOnHorse())
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.RiderDie);
                        player.dieAnimation = AnimationType.horseFallDie;
                        player.m_dPlayer.animationCtrl.PlayAnimation(1, player.dieAnimation, true);
                        player.m_dPlayer.animationCtrl.StopAnimationLayer1();

                        player.m_dPlayer.Root.parent = null;
                        player.m_dPlayer.Root.rotation = player.m_dMyHorseOrPlayer.DieFallOff.rotation;
                        player.m_dPlayer.Root.position = player.m_dMyHorseOrPlayer.DieFallOff.position;
                        player.m_dPlayer.animationCtrl.PlayAnimation(1.0f, 0.0f, player.dieAnimation, 1f, true);
                        // The wait is 95% of the clip length; for example, a 2 s horseFallDie clip
                        // gives 1.9 s before the next step.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.95f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.dieAnimation));
                    }
                    else
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        // On foot, movement goes idle and PlayDieAnimation both plays the clip and
                        // returns its type, so the same 95% rule times the wait.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.95f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation()));
                    }

                    // Both hit boxes are disabled so a dying enemy can no longer be hit.
                    player.m_dPlayer.bodyBoxCollider.enabled = false;
                    player.m_dPlayer.headBoxCollider.enabled = false;

                    player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;

                    // The shadow is destroyed once and the field is cleared so later code sees no
                    // shadow.
                    if (player.m_dPlayer.Shadow != null)
                    {
                        GameObject.Destroy(player.m_dPlayer.Shadow);
                        player.m_dPlayer.Shadow = null;
                    }

                    // The game controller is told of the death only while the tutorial has not yet
                    // been played.
                    if (!GameDataSave.HasPlayedTutorial)
                    {
                        MessageDispatcher.Instance.DispatchMsg(
                            player.ID(),
                                 GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.Die);
                    }
                    player.AudioDie();
                    player.ReportDeath();
				break;
                // After the clip time runs out, a short 0.3 s pause is timed before cleanup.
                case DieStates.PlayingDieAnimation:
                    // 检查特定动画是否播放完了
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                        player.m_sCurrentDieStates = DieStates.waitingToDestroy;

                    }

                    break;
                case DieStates.waitingToDestroy:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // A drop is spawned only when the AI data asks for one and MissionCtrl
                        // returns goods for dropItemID.
                        if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                        {
                            int goodIDs;
                            int goodNum;

                            int dropItemID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                            // The -1 and 0 values are only defaults; GetDropGoods fills both
                            // through ref when it returns true.
                            int goodID = -1;
                            int goodNUM = 0;

                            if (MissionCtrl.GetInstance().GetDropGoods(dropItemID, ref goodID, ref goodNUM))
                            {
                                goodIDs = goodID;
                                goodNum = goodNUM;

                                var tempItem = Resources.Load(MyString.DropItemPrefab);
                                var item = Object.Instantiate(tempItem) as GameObject;
                                // The drop appears at the enemy's last position and is registered
                                // with MissionCtrl.
                                item.transform.position = player.m_dPlayer.GetPosition();

                                DropItemCtrl ctrl = item.GetComponent<DropItemCtrl>();

                                ctrl.GoodIDs = goodIDs;
                                ctrl.GoodNum = goodNum;

                                MissionCtrl.GetInstance().AddDropItems(item);

								// As with the death message, the drop position is sent to the game
								// controller only during the tutorial.
								if (!GameDataSave.HasPlayedTutorial)
								{
									MessageDispatcher.Instance.DispatchMsg(player.ID(),
						GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.DropItem, item.transform.position);
								}
                            }
                        }
                        // The step is set to HasDisappeared before cleanup, so later Execute calls
                        // do nothing even if this entity is still ticked.
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;

                        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);
                        
                        // Kills count toward achievements only once the tutorial has been played.
                        if (GameDataSave.HasPlayedTutorial)
                        {
                            AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(
                                player.m_dPlayerBaseData.m_dProperty.modelType);
                        }
                        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                    }
                    break;
                // This is the terminal step; it waits for the entity to leave this state.
                case DieStates.HasDisappeared:
                    break;
            }
        }

        /// <summary>
        /// Exit restores timed rotation and, if a horse or rider link still remains, faces the same
        /// way as it.
        /// </summary>
        public override void Exit(enemy_npc player)
        {
            player.m_dPlayer.EnableTimeRotate = true;
            if (player.m_dMyHorseOrPlayer != null)
            {
                player.m_dPlayer.SetRotation(player.m_dMyHorseOrPlayer.GetRotation().eulerAngles.y);
            }
        }

        public override bool OnMessage(enemy_npc player, Telegram telegram)
        {

            return false;
        }


    }
}
