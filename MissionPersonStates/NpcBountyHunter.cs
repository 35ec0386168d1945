/*
 * Keeps a seated bounty-hunter NPC alternating between stirring and drinking, with progress in
 * m_sNpcBountyHunterState. Init stops movement, plays the sitting idle, spawns a cup from
 * Resources, attaches it to the character's DrinkHands transform, and enters StirCoffee.
 * StirCoffee and DrinkingCoffee hand over to each other whenever m_tTimeRegulator ends, and each
 * plays its own sitting clip. The cup reference is kept on the MissionPerson in TemGameObject.
 */
using UnityEngine;
namespace MissionPersonStates
{
    class NpcBountyHunter : State<MissionPerson> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every character in this state.
        /// </summary>
        private static NpcBountyHunter instance;

        private NpcBountyHunter() { }

        public static NpcBountyHunter Instance
        {
            get 
            { 
                if (instance == null)
                {
                    instance = new NpcBountyHunter();
                }

                return instance; 
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcBountyHunterState = NpcBountyHunterStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcBountyHunterState)
            {
                case NpcBountyHunterStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

                        player.m_sNpcBountyHunterState = NpcBountyHunterStates.StirCoffee;

                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.sittingIdle02, 0f, true);

                        // Stirring lasts a random 10 to 20 seconds before the first drink.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(10f, 20f));

                        // 生成杯子
                        player.TemGameObject = Object.Instantiate(Resources.Load("Prefabs/Cup")) as GameObject;
                        // With local position and rotation zeroed, the cup sits exactly at the
                        // hand transform and moves with it as a child.
                        player.TemGameObject.transform.parent = player.m_dPlayer.DrinkHands;
                        player.TemGameObject.transform.localPosition = Vector3.zero;
                        player.TemGameObject.transform.localRotation = Quaternion.identity;
                    }
                    break;

                case NpcBountyHunterStates.Idle:
                    {                        
                    }
                    break;
                case NpcBountyHunterStates.StirCoffee:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcBountyHunterState = NpcBountyHunterStates.DrinkingCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.sittingIdle03, 0f, true);

                            // The drink lasts 90% of the sittingIdle03 length, for example 3.6
                            // seconds for a 4 second clip, so the switch back to stirring comes
                            // before the clip reaches its end.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.sittingIdle03) * 0.9f);
                        }
                    }
                    break;
                case NpcBountyHunterStates.DrinkingCoffee:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcBountyHunterState = NpcBountyHunterStates.StirCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.sittingIdle02, 0f, true);

                            // Each return to stirring draws a new 10 to 20 second wait.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(10f, 20f));
                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {

        }

        /// <summary>
        /// Ignores every telegram and reports it as not handled.
        /// </summary>
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }
}
