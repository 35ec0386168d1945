/*
 * Drives a Cowboy that follows or escorts the controlled player, using a sub-state in
 * m_sCurFollowPlayerStates that Enter resets to Init. Execute acts only on the current sub-state,
 * and OnMessage moves it between following the player, running to a mission NPC, running to a
 * point, or standing still for a fight. The moving sub-states re-check distance and re-issue their
 * navmesh goal only when m_tFirstTimeRegulator reports its time ended; ReEnableRegulator is called
 * right after that. OnMessage returns false even for the four message types it acts on.
 */
using UnityEngine;

namespace CowboyStates
{
    class FollowPlayerToDest : State<Cowboy>
    {
        private FollowPlayerToDest()
        {
        }

        private static FollowPlayerToDest instance;

        public static FollowPlayerToDest Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FollowPlayerToDest();
                }
                return instance;
            }
        }

        public override void Enter(Cowboy player)
        {
            player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.Init;
        }

        public override void Execute(Cowboy player)
        {
            switch (player.m_sCurFollowPlayerStates)
            {
                case FollowPlayerToDestStates.Init:
                    // Init runs once. It plays a standing idle, stops movement and arms a 0.1 s
                    // timer, so Idle starts turning toward the player almost at once.
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, AnimationType.bothHandsIdle_01_ForTransition, true);
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.Idle;
                    player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(0.1f);
                    break;

                case FollowPlayerToDestStates.Idle:
                    //如果没有达到跟随时间，自会改变朝向
                    if (player.m_dPlayerBaseData.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        // Idle keeps the Cowboy in place but turns it toward the controlled player
                        // each time the timer comes round.
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ReEnableRegulator();
                        player.m_dPlayer.RotateToDir(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() - player.m_dPlayer.GetPosition());
                    }
                    break;

                case FollowPlayerToDestStates.FollowPlayer:

                    if (player.m_dPlayerBaseData.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ReEnableRegulator();
                        Vector3 meEnemyPos = player.m_dPlayer.GetPosition();
                        Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        // sqrMagnitude <= 9 means within 3 units, tested without a square root. An
                        // offset of (2, 0, 2) gives 8, so the Cowboy stops and faces the player;
                        // (3, 0, 1) gives 10, so it runs toward the player's current position.
                        if ((meEnemyPos - playerPos).sqrMagnitude <= 9f)
                        {
                            player.m_dPlayer.RotateToDir(playerPos - meEnemyPos);
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        }
                        else
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                            player.m_dPlayer.SetNavMesDestination(playerPos);
                        }
                    }
                    break;

                // Set by Mission_KillEnemy; nothing happens here until another telegram changes
                // the sub-state.
                case FollowPlayerToDestStates.IsFightingEnemy:
                    break;

                case FollowPlayerToDestStates.RunToMissionNpc:
                    if (player.m_dPlayerBaseData.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ReEnableRegulator();
                        Vector3 meEnemyPos = player.m_dPlayer.GetPosition();
                        // tempPlayer comes from the Mission_RunToMissionNPC telegram, so this
                        // branch depends on that message having arrived first.
                        Vector3 npcPos = player.tempPlayer.GetPosition();
                        if ((meEnemyPos - npcPos).sqrMagnitude <= 9f)
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            // Arrival within 3 units is reported to the mission entity.
                            // MessageDispatcher delivers it synchronously, or drops it if that ID
                            // is not registered. Finish is assigned after the call returns.
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_ReachMissionNPC);
                            player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.Finish;
                        }
                        else
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                            player.m_dPlayer.SetNavMesDestination(npcPos);
                        }
                    }
                    break;
                case FollowPlayerToDestStates.RunToDest:
                    if (player.m_dPlayerBaseData.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        // The goal stored by Mission_RunToDes is sent to the navmesh agent again
                        // each time the timer runs out.
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ReEnableRegulator();
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                        player.m_dPlayer.SetNavMesDestination(player.destination);
                    }

                    // This is checked every tick, not only when the timer fires. Once
                    // IsArriveXZ(1.5f) holds, the Cowboy stops, goes back to Idle and resumes
                    // facing the player after 0.1 s.
                    if (player.m_dPlayer.IsArriveXZ(1.5f))
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(0.1f);
                        player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.Idle;
                    }
                    break;

                case FollowPlayerToDestStates.Finish:
                    break;
            }
        }

        public override void Exit(Cowboy player)
        {
        }

        public override bool OnMessage(Cowboy player, Telegram telegram)
        {
            switch ((FSMMessageType)telegram.msg)
            {
                case FSMMessageType.Mission_KillEnemy:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.IsFightingEnemy;
                    break;

                case FSMMessageType.Mission_FollowPlayer:
                    player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                    player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.FollowPlayer;
                    break;

                case FSMMessageType.Mission_RunToMissionNPC:
                    // Here extraInfo must hold a Player, and for Mission_RunToDes a Vector3. Any
                    // other type makes the cast throw InvalidCastException.
                    player.tempPlayer = (Player)telegram.extraInfo;
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                    player.m_dPlayer.SetNavMesDestination(player.tempPlayer.GetPosition());
                    // Movement starts as soon as the message arrives; the 0.5 s timer only decides
                    // when RunToMissionNpc first re-checks distance.
                    player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                    player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.RunToMissionNpc;
                    break;

                case FSMMessageType.Mission_RunToDes:
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                    player.m_dPlayer.SetNavMesDestination((Vector3)telegram.extraInfo);
                    // The point is kept in destination because RunToDest sends it again on each
                    // timer period.
                    player.destination = (Vector3)telegram.extraInfo;
                    player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(1.0f);
                    player.m_sCurFollowPlayerStates = FollowPlayerToDestStates.RunToDest;
                    break;
            }
            return false;
        }
    }
}
