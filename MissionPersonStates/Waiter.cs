/*
 * Walks a waiter NPC around the first patrol line from PermanentNpcLineCtrl, storing the line and
 * the current point index on the MissionPerson. Walking2Des waits for horizontal arrival, then
 * faces the point's rotation and arms two timers: the point's own waiting time and a 2 to 3 second
 * delay for one extra idle animation. Waiting2Walk moves to the next point when the wait ends,
 * wrapping to the first point after the last, and sets off again.
 */
using UnityEngine;
namespace MissionPersonStates
{
    class Waiter : State<MissionPerson> 
    {
        /// <summary>
        /// Created lazily on the first Instance access and shared by every waiter.
        /// </summary>
        private static Waiter instance;
        private Waiter() { }

        public static Waiter Instance
        {
            get 
            { 
                if (instance == null)
                {
                    instance = new Waiter();
                }

                return instance; 
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sWaiterState = WaiterStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sWaiterState)
            {
                case WaiterStates.Init:
                    {
                        player.permanentNpcPosCtrl = PermanentNpcLineCtrl.GetInstance().GetPermanentNpcPosLine(0);

                        player.curIndex = 0;

                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, (float)player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                        player.m_dPlayer.SetNavMesDestination(player.permanentNpcPosCtrl.GetPosition(player.curIndex));

                        player.m_sWaiterState = WaiterStates.Walking2Des;
                    }
                    break;

                case WaiterStates.Walking2Des:
                    {
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.permanentNpcPosCtrl.GetWaitingTime(player.curIndex));
                            // The idle extra fires once per stop, 2 to 3 seconds after arrival,
                            // unless the stop's wait ends first.
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(UnityEngine.Random.Range(2f, 3f));

                            player.m_dPlayer.RotateToDes(player.permanentNpcPosCtrl.GetRotation(player.curIndex).eulerAngles.y);

                            player.m_sWaiterState = WaiterStates.Waiting2Walk;
                        }
                    }
                    break;

                case WaiterStates.Waiting2Walk:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayer.PlayLayerTopTransition();

                            // The index wraps: with four points, index 3 is followed by 0, so the
                            // route loops.
                            player.curIndex++;

                            if (player.curIndex >= player.permanentNpcPosCtrl.posList.Count)
                            {
                                player.curIndex = 0;
                            }

                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, (float)player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                            player.m_dPlayer.SetNavMesDestination(player.permanentNpcPosCtrl.GetPosition(player.curIndex));

                            player.m_sWaiterState = WaiterStates.Walking2Des;
                            // Leaving here skips the idle-extra check on the tick the waiter sets
                            // off.
                            break;
                        }

                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            // After firing, this regulator is disabled and is only rearmed by
                            // ResetPeriodTime at the next arrival.
                            player.m_dPlayerBaseData.m_tTimeRegulator2.DisableRegulator();

                            player.m_dPlayer.PlayIdleAdd();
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
