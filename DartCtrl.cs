/*
 * Keeps the whole state of a dart match in static fields: bet, player count, round, three throw
 * slots per color and a remaining score counting down from 301. A throw flows through
 * SetCurrentTarget, then CalculateScore, which asks DartPosCtrl for the points, fills the next
 * slot and derives currentScoreState. Callers then apply that state with SetLeftScore followed by
 * SetNextDartRound, which switches color and round. Calculate or GiveUpCalculate turns the result
 * into winNumber from the bet. Because everything is static, InitDart must run before each match.
 */
using UnityEngine;

public class DartCtrl
{
    #region second
    /// <summary>
    /// Payout set by Calculate or GiveUpCalculate; GiveUp records that the player gave up. InitDart
    /// resets both.
    /// </summary>
    public static int winNumber = 0;
    public static bool GiveUp = false;
    #endregion
    #region private
    /// <summary>
    /// betNumber scales every payout. A playerNumber above 1 gives Blue a turn after each Red turn.
    /// </summary>
    public static int betNumber = 100;
    public static int playerNumber = 1;
    /// <summary>
    /// Starts at 1 and is raised only by SetNextDartRound, after Blue's turn, or after Red's turn
    /// in a single-player match.
    /// </summary>
    public static int currentRound = 1;

	//Round Vars
	public static int redLeftScore = 301;
	/// <summary>
	/// Red's remaining score is changed only by SetLeftScore. The three slots hold this turn's
	/// throws in order and are filled by CalculateScore.
	/// </summary>
	public static int redScore1 = 0;
	public static int redScore2 = 0;
	public static int redScore3 = 0;
	
	public static int blueLeftScore = 301;
	public static int blueScore1 = 0;
	public static int blueScore2 = 0;
	public static int blueScore3 = 0;

    /// <summary>
    /// The color whose turn it is. InitDart sets it to Red, and SetNextDartRound switches it.
    /// </summary>
    public static TeamColor currentPlayerColor;
    public static Vector3 shootTarget;
    //Current Frame Vars
    public static int currentScoreIndex = -1;
    public static int CurrentScore = 0;

    /// <summary>
    /// Boolean result of the last DartPosCtrl.GetScore call; only the latest throw's value decides
    /// a game finish.
    /// </summary>
    private static bool isOutCircle = false;
    /// <summary>
    /// InitDart does not reset this; it keeps its previous value until the next CalculateScore.
    /// </summary>
    public static DartScoreState currentScoreState = DartScoreState.red_Continue;

    #endregion


    #region public
    /// <summary>
    /// Every static field otherwise keeps the last match's values, so this must run before each
    /// match.
    /// </summary>
    public static void InitDart(int _betNumber, int _playerNumber)
    {
        betNumber = _betNumber;
        playerNumber = _playerNumber;

        //second
        GiveUp = false;
        winNumber =  0;

        //dart
        currentRound = 1;
        redLeftScore = 301;
        redScore1 = 0;
        redScore2 = 0;
        redScore3 = 0;
		
        blueLeftScore = 301;
        blueScore1 = 0;
        blueScore2 = 0;
        blueScore3 = 0;

        currentPlayerColor = TeamColor.Red;
        currentScoreIndex = -1;
    }

    public static void SetDartBegin(Vector2 screenPos)
    {
        DartPosCtrl.GetInstance().SetDartBegin(screenPos, currentPlayerColor, currentScoreIndex + 1);
    }

    public static void SetCurrentTarget(Vector3 _shootTarget)
    {
        shootTarget = _shootTarget;
    }

    public static void CalculateScore()
    {
        // The index is advanced after scoring, so the first throw of a turn lands in slot 0. An
        // index already at 2 moves past every slot and writes none of them.
        isOutCircle = DartPosCtrl.GetInstance().GetScore(shootTarget,out CurrentScore);

        //Set Value
        currentScoreIndex++;
        switch (currentPlayerColor)
        {
            case TeamColor.Red://Set Redteam score
                if (currentScoreIndex == 0)
                {
                    redScore1 = CurrentScore;
                }
                else if(currentScoreIndex == 1)
                {
                    redScore2 = CurrentScore;
                }
                else if (currentScoreIndex == 2)
                {
                    redScore3 = CurrentScore;
                }
                break;
            case TeamColor.Blue://Set BlueTeam Score
                if (currentScoreIndex == 0)
                {
                    blueScore1 = CurrentScore;
                }
                else if (currentScoreIndex == 1)
                {
                    blueScore2 = CurrentScore;
                }
                else if (currentScoreIndex == 2)
                {
                    blueScore3 = CurrentScore;
                }
                break;
        }

        //Calculate Current Frame State
        currentScoreState = GetCurrntScoreState();
    }

    /// <summary>
    /// Moves to the next slot without recording a score, capped at 2 so the index stays within the
    /// three slots.
    /// </summary>
    public static void AddCurrentIndex()
    {
        currentScoreIndex++;
        if (currentScoreIndex > 2) currentScoreIndex = 2;
    }

    /// <summary>
    /// The sum of the throws so far decides the state. If it equals the remaining score and
    /// isOutCircle is true, the game is finished. If it is at least the remaining score minus one,
    /// the turn is bust. Otherwise play continues, or the round finishes after the third throw.
    /// Example with 40 left: throws 20 and 19 sum to 39, which is bust; throws 20 and 20 finish the
    /// game only if the second throw set isOutCircle, and are bust otherwise.
    /// </summary>
    static DartScoreState GetCurrntScoreState()
    {
        switch (currentPlayerColor)
        {
            case TeamColor.Red:
                if (currentScoreIndex == 0)
                {
                    if (redScore1 == redLeftScore && isOutCircle == true)
                    {
                        return DartScoreState.red_Game_Finish;
                    }
                    else if (redScore1 >= redLeftScore - 1)
                    {
                        return DartScoreState.red_Bust_Finish;
                    }
                    else
                    {
                        return DartScoreState.red_Continue;
                    }
                }
                else if (currentScoreIndex == 1)
                {
                    if (redScore1 + redScore2 == redLeftScore && isOutCircle == true)
                    {
                        return DartScoreState.red_Game_Finish;
                    }
                    else if (redScore1 + redScore2 >= redLeftScore - 1)
                    {
                        return DartScoreState.red_Bust_Finish;
                    }
                    else
                    {
                        return DartScoreState.red_Continue;
                    }
                }
                else if (currentScoreIndex == 2)
                {
                    if (redScore1 + redScore2 + redScore3 == redLeftScore && isOutCircle == true)
                    {
                        return DartScoreState.red_Game_Finish;
                    }
                    else if (redScore1 + redScore2 + redScore3 >= redLeftScore - 1)
                    {
                        return DartScoreState.red_Bust_Finish;
                    }
                    else
                    {
                        return DartScoreState.red_Round_Finish;
                    }
                }
                break;

            case TeamColor.Blue:
                if (currentScoreIndex == 0)
                {
                    if (blueScore1 == blueLeftScore&& isOutCircle == true)
                    {
                        return DartScoreState.blue_Game_Finish;
                    }
                    else if (blueScore1 >= blueLeftScore - 1)
                    {
                        return DartScoreState.blue_Bust_Finish;
                    }
                    else
                    {
                        return DartScoreState.blue_Continue;
                    }
                }
                else if (currentScoreIndex == 1)
                {
                    if (blueScore1 + blueScore2 == blueLeftScore && isOutCircle == true)
                    {
                        return DartScoreState.blue_Game_Finish;
                    }
                    else if (blueScore1 + blueScore2 >= blueLeftScore - 1)
                    {
                        return DartScoreState.blue_Bust_Finish;
                    }
                    else
                    {
                        return DartScoreState.blue_Continue;
                    }
                }
                else if (currentScoreIndex == 2)
                {
                    if (blueScore1 + blueScore2 + blueScore3 == blueLeftScore && isOutCircle == true)
                    {
                        return DartScoreState.blue_Game_Finish;
                    }
                    else if (blueScore1 + blueScore2 + blueScore3 >= blueLeftScore - 1)
                    {
                        return DartScoreState.blue_Bust_Finish;
                    }
                    else
                    {
                        return DartScoreState.blue_Round_Finish;
                    }
                }
                break;
        }
        // Reached only for an index outside 0 to 2.
        return DartScoreState.red_Continue; ;
    }

    /// <summary>
    /// Sums only the slots filled so far this turn, so it returns 0 while the index is -1.
    /// </summary>
    public static int GetCurrentTeamSumScore()
    {
        int teamsScore = 0;
        switch (currentPlayerColor)
        {
            case TeamColor.Red:
                if (currentScoreIndex == 0)
                {
                    teamsScore += redScore1;
                }
                else if (currentScoreIndex == 1)
                {
                    teamsScore += redScore1;
                    teamsScore += redScore2;
                }
                else if (currentScoreIndex == 2)
                {
                    teamsScore += redScore1;
                    teamsScore += redScore2;
                    teamsScore += redScore3;
                }
                break;

            case TeamColor.Blue:
                if (currentScoreIndex == 0)
                {
                    teamsScore += blueScore1;
                }
                else if (currentScoreIndex == 1)
                {
                    teamsScore += blueScore1;
                    teamsScore += blueScore2;
                }
                else if (currentScoreIndex == 2)
                {
                    teamsScore += blueScore1;
                    teamsScore += blueScore2;
                    teamsScore += blueScore3;
                }
                break;
        }
        return teamsScore;
    }

    /// <summary>
    /// Shows the score as it would stand after this turn, or the unchanged total when that would be
    /// 1 or less. For example, with 50 left a sum of 30 shows 20, while a sum of 49 would leave 1,
    /// so it shows 50.
    /// </summary>
    public static int GetCurrentTeamScoreLeft()
    {
        int teamsScore = GetCurrentTeamSumScore();
        switch (currentPlayerColor)
        {
            case TeamColor.Red:
                return redLeftScore - teamsScore > 1 ? redLeftScore - teamsScore : redLeftScore;

            case TeamColor.Blue:
                return blueLeftScore - teamsScore > 1 ? blueLeftScore - teamsScore : blueLeftScore;
        }
        return 0;
    }

    public static bool IsDoublePlayer()
    {
        return playerNumber > 1;
    }

    public static void ResetCurrentDart()
    {
        DartPosCtrl.GetInstance().ResetCurrentDart(currentPlayerColor, currentScoreIndex+1);
    }

    /// <summary>
    /// Continue and game-finish states keep the same player and slot. A finished or bust Red turn
    /// hands over to Blue in a two-player match; otherwise, like a finished Blue turn, it starts a
    /// new round with Red.
    /// </summary>
    public static void SetNextDartRound()
    {
        switch (currentScoreState)
        {
            case DartScoreState.red_Continue:
            case DartScoreState.blue_Continue:
                break;
            case DartScoreState.red_Round_Finish:
            case DartScoreState.red_Bust_Finish:
                if (IsDoublePlayer())
                {
                    currentPlayerColor = TeamColor.Blue;
                    currentScoreIndex = -1;
                }
                else
                {
                    currentPlayerColor = TeamColor.Red;
                    currentScoreIndex = -1;
                    currentRound++;
                }
                break;
            case DartScoreState.blue_Round_Finish:
            case DartScoreState.blue_Bust_Finish:

                currentPlayerColor = TeamColor.Red;
                currentScoreIndex = -1;
                currentRound++;
                break;
            case DartScoreState.red_Game_Finish:
            case DartScoreState.blue_Game_Finish:
                break;

        }
    }

    /// <summary>
    /// Must run before SetNextDartRound, which changes the color and resets the index to -1; after
    /// that, GetCurrentTeamSumScore would read the wrong team's slots. A bust keeps the remaining
    /// score, so that turn's throws count for nothing.
    /// </summary>
    public static void SetLeftScore()
    {
        switch (currentScoreState)
        {
            case DartScoreState.red_Continue:
            case DartScoreState.red_Bust_Finish:
            case DartScoreState.blue_Continue:
            case DartScoreState.blue_Bust_Finish:
                break;

            case DartScoreState.red_Round_Finish:
                redLeftScore -= GetCurrentTeamSumScore();
                break;
            case DartScoreState.blue_Round_Finish:
                blueLeftScore -= GetCurrentTeamSumScore();
                break;
            case DartScoreState.red_Game_Finish:
                redLeftScore = 0;
                break;
            case DartScoreState.blue_Game_Finish:
                blueLeftScore = 0;
                break;
        }
    }

    /// <summary>
    /// Pays a fifth of the bet with truncation; for example, a bet of 100 pays 20.
    /// </summary>
    public static void GiveUpCalculate()
    {
        GiveUp = true;
        winNumber = (int)(0.2f * betNumber);
    }

    /// <summary>
    /// Maps the current round to a payout: round 2 pays 3 times the bet, round 3 pays 1.5, round 4
    /// pays 1, round 5 pays 0.5, and any other round pays 0.2. For example, a bet of 100 in round 3
    /// pays 150, and the cast truncates fractions.
    /// </summary>
    public static void Calculate()
    {
        winNumber = 0;
        if (currentRound == 2)
        {
            winNumber = 3 * betNumber;
        }
        else if (currentRound == 3)
        {
            winNumber = (int)(1.5f * betNumber);
        }
        else if (currentRound == 4)
        {
            winNumber = (int)(1f * betNumber);
        }
        else if (currentRound == 5)
        {
            winNumber = (int)(0.5f * betNumber);
        }
        else
        {
            winNumber = (int)(0.2f * betNumber);
        }
    }
    #endregion
}
