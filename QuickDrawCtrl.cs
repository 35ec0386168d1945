/*
 * Runs the round logic and random AI timing for the quick-draw minigame, all through static state.
 * InitQD starts at round 1 with a bet. Each AI timing call reads the table row for the current
 * round. SetNextRound and SetCurRoundMyWin advance the game, and IsGameFinished and Calculate then
 * decide when play stops and what the bet pays. The move helpers count steps and moves on each AI
 * player's data.
 */
using UnityEngine;

public class QuickDrawCtrl {
    public static int currentRound = 1;
    public static int betNumber;
    public static float TargetEarnRadio;
    public static int winNumber;

    private static bool CurRoundMyWin;

    public static void InitQD(int _betNumber)
    {
        currentRound = 1;
        betNumber = _betNumber;
        TargetEarnRadio = 0;
    }

    /// <summary>
    /// The ratio depends on rounds already cleared. Round 1 pays 0, round 3 uses table entry 1, and
    /// round 6 and later stay at entry 4.
    /// </summary>
    private static void UpdateEarnRadio() {
        if (currentRound <= 1) {
            TargetEarnRadio = 0;
        } else if (currentRound >= 6){
            TargetEarnRadio = DrawGameLoader.GetDrawGameOriData(DrawGameLoader.GetDrawGameKindIDs()[4]).reward;
        }
        else {
            TargetEarnRadio = DrawGameLoader.GetDrawGameOriData(DrawGameLoader.GetDrawGameKindIDs()[currentRound - 2]).reward;
        }
    }

    public static DrawGameOriData GetOriData() {
        // The round is clamped to 1..5, so rounds past 5 reuse entry 4.
        int roundData = Mathf.Clamp(currentRound, 1, 5);
        return DrawGameLoader.GetDrawGameOriData(DrawGameLoader.GetDrawGameKindIDs()[roundData - 1]);
    }
    public static float GetWaitingTime() {
        DrawGameOriData oriData = GetOriData();
        return Random.Range(oriData.idle_min_time, oriData.idle_max_time);
    }

    public static int GetMoveStep() {
        DrawGameOriData oriData = GetOriData();
        // The int overload of Random.Range excludes its maximum, so adding 1 makes move_max_step
        // reachable.
        return Random.Range(oriData.move_min_step, oriData.move_max_step + 1);
    }

    public static int GetMoveNum() {
        DrawGameOriData oriData = GetOriData();
        return Random.Range(oriData.move_min_num, oriData.move_max_num + 1);
    }

    public static float GetShootWaitingTime() {
        DrawGameOriData oriData = GetOriData();
        return Random.Range(oriData.shoot_min_time, oriData.shoot_max_time);
    }

    public static void SetNextRound() {
        currentRound++;
    }

    public static void SetCurRoundMyWin(bool win) {
        CurRoundMyWin = win;
    }

    public static bool IsGameFinished() {
        // Play ends on the first lost round, or once the round number passes the number of table
        // entries.
        return !CurRoundMyWin || (currentRound > DrawGameLoader.GetDrawGameKindIDs().Count);
    }

    public static void Calculate() {
        UpdateEarnRadio();
        // The payout is truncated to an int, for example a bet of 100 at ratio 1.5 gives 150.
        winNumber = (int)(betNumber * TargetEarnRadio);
    }

    public static QuickDrawAiMoveState GetQuickDrawMoveState(PlayerBase player) {
        QuickDrawAiMoveState state = QuickDrawAiMoveState.ContinueStep;
        if (player.m_dPlayerBaseData.QdCurNum >= player.m_dPlayerBaseData.QdMoveNum) {
            state = QuickDrawAiMoveState.MoveFinish;
        } else {
            state = QuickDrawAiMoveState.ContinueStep;
        }
        return state;
    }

    /// <summary>
    /// Steps run from 1 to QdMoveStep. Passing that limit starts a new move: the step resets to 1,
    /// a new step count is drawn, QdCurNum goes up and a random direction is picked.
    /// </summary>
    public static void AddQuickDrawMoveStep(PlayerBase player) {
        player.m_dPlayerBaseData.QdCurStep++;
        if (player.m_dPlayerBaseData.QdCurStep > player.m_dPlayerBaseData.QdMoveStep) {
            player.m_dPlayerBaseData.QdCurStep = 1;
            player.m_dPlayerBaseData.QdMoveStep = GetMoveStep();
            player.m_dPlayerBaseData.QdCurNum++;
            player.m_dPlayerBaseData.isMoveLeft = Random.Range(0, 1.0f) < 0.5f ? true : false;
        }
    }
}
