/*
 * Runs the shooting-practice minigame through static state. InitSP starts round 1 with a bet and
 * loads the round's target score and time. GenerateShootTarget raises a random target, and
 * HitCalculate scores each hit with headshot and combo bonuses. CalculateSPRound or CalculateWin
 * then advance rounds while the score meets the target, and CalculateWin turns the reached round
 * into a payout ratio.
 */
using UnityEngine;
using ShootTargetPart = ColliderBodyParts;

public class ShootPracticeCtrl {
	public static int currentRound = 1;
	public static int comboNum;
	public static int maxComboNum;
	public static int betNumber;
	public static int winNumber;
	public static int CurScore;
	public static float TargetTime;
	public static int TargetScore;
	public static float TargetEarnRadio;

	public static ShootTarget currentShootTarget;
    public static bool currentTargetHitSuccess;
    public static int AddScore;
    public static ShootTargetCollider shootTargetCollider;

	private static bool isFirstTarget = true;

	public static void InitSP(int _betNumber) {
		currentShootTarget = null;
		currentRound = 1;
		comboNum = 0;
		betNumber = _betNumber;
		CurScore = 0;
		TargetEarnRadio = 0;
		isFirstTarget = true;

		UpdateTarget();
		ShootTargetCtrl.GetInstance().InitTarget();
	}
	
	/// <summary>
	/// Rounds 1 to 10 read their score and time from the table. Later rounds use a formula; for
	/// example, round 12 gives d = 2 and a target of 4000 + 1400 + 30 = 5430.
	/// </summary>
	private static void UpdateTarget() {
		if (currentRound <= 10) {
			ShootGameOriData shootGameOriData = ShootGameLoader.GetShootGameOriData(ShootGameLoader.GetShootGameKindIDs()[currentRound - 1]);
			TargetScore = shootGameOriData.score;
			TargetTime = shootGameOriData.sum_time;
		} else {
			int defalut = currentRound - 10;
			TargetScore = 4000 + 700 * defalut + 5 * defalut * (defalut + 1);
			TargetTime = ShootGameLoader.GetShootGameOriData(9).sum_time;
		}
		 
		// The ratio pays for cleared rounds. Round 1 pays 0, rounds 2 to 11 use the previous
		// round's table reward, and round 12 pays 4 + 0.1 * 2 = 4.2.
		if (currentRound <= 1) {
			TargetEarnRadio = 0;
		} else if (currentRound > 11){
			TargetEarnRadio = 4 + 0.1f * (currentRound - 10);
		} else {
            TargetEarnRadio = ShootGameLoader.GetShootGameOriData(ShootGameLoader.GetShootGameKindIDs()[currentRound - 2]).reward;
		}
	}

	private static ShootGameOriData GetCurrentRoundOriData() {
		int roundIndex = 0;
		// Rounds past the table's end reuse the last row, for example a 10-row table gives index 9
		// for round 14.
		if (currentRound <= ShootGameLoader.GetShootGameKindIDs().Count) {
			roundIndex = currentRound - 1;
		}else {
			roundIndex = ShootGameLoader.GetShootGameKindIDs().Count - 1;
		}
		return ShootGameLoader.GetShootGameOriData(ShootGameLoader.GetShootGameKindIDs()[roundIndex]);
	}
	public static float GetWaitingTime() {
		ShootGameOriData oriData = GetCurrentRoundOriData();
		return Random.Range(oriData.wait_min_time, oriData.wait_max_time);
	}

	public static float GetHoldingTime() {
		ShootGameOriData oriData = GetCurrentRoundOriData();
		// Moving targets stay up for move_time + 1, while still targets use a random hold time.
		if (oriData.can_move != 0) {
			return oriData.move_time + 1;
		}else {
			return Random.Range(oriData.hold_min_time, oriData.hold_max_time);
		}
	}

	public static float GetRoundTime() {
		ShootGameOriData oriData = GetCurrentRoundOriData();
		return oriData.sum_time;
	}

	public static void GenerateShootTarget() {
		ShootGameOriData oriData = GetCurrentRoundOriData();
		currentShootTarget = ShootTargetCtrl.GetInstance().GetRandomShootTarget();
		currentShootTarget.SetMovePara(oriData.can_move == 1, oriData.move_time);
		currentShootTarget.RoateToUp();
        currentTargetHitSuccess = false;
    }

	public static void DownShootTarget(){
		if (currentShootTarget != null) {
			currentShootTarget.shootTargetRotate.RotateToDown();
		}
	}
    public static void HitCalculate() {     
		AddScore = 0;

		if (currentTargetHitSuccess) {
			// The base score is the target type's enum value times 5, for example a value of 4
			// gives 20, or 40 for a headshot.
			AddScore = (int) currentShootTarget.shootTargetType * 5;
			if (shootTargetCollider.part == ShootTargetPart.Head) {
				AddScore *= 2;
				UI_Manage.GetInstance().uiShootPracticeCreator.ShowHeadshot();
			}

			float timeEscaped = currentShootTarget.shootTargetRotate.GetUpTime();
			// A hit within 3.0 of the target rising extends the combo, and a slower hit resets it
			// to 0.
			if(timeEscaped < 3.0f){
				comboNum++;
			}else{
				ClearCombo();
			}
			if (comboNum >= 2) {
				// From a combo of 2 up, each hit adds ten times the combo count, so a combo of 3
				// adds 30.
				AddScore += comboNum * 10;
				UI_Manage.GetInstance().uiShootPracticeCreator.ShowCombos();
			}

		} else {
			ClearCombo();
		}

		CurScore += AddScore;

		if (AddScore > 0) {
			UI_Manage.GetInstance().uiShootPracticeCreator.ShowScoreAdd();
		}

		UI_Manage.GetInstance().uiShootPracticeCreator.UpdateScore();

		if (comboNum > maxComboNum) {
			maxComboNum = comboNum;
		}
	}

	/// <summary>
	/// The best combo is recorded before the count is reset, so the record keeps the combo that
	/// just ended.
	/// </summary>
	public static void ClearCombo() {
		if (comboNum > maxComboNum) {
			maxComboNum = comboNum;
		}

		comboNum = 0;
	}

	public static bool CalculateSPRound() {
		if(CurScore >= TargetScore) {
			AddSpRound();
			return true;
		}else {
			return false;
		}
	}

	public static bool ScoreReachNextRound() {
		return CurScore >= TargetScore;
	}

	private static void AddSpRound() {
		currentRound++;
		isFirstTarget = true;
		UpdateTarget();
	}

	public static void CalculateWin() {
		// Advances through every round the current score already clears, then pays the bet times
		// that round's ratio, truncated to an int.
		while (CurScore >= TargetScore) {
			AddSpRound();
		}
		winNumber = (int) (betNumber * TargetEarnRadio);
	}

	public static bool IsFirstTarget() {
		return isFirstTarget;
	}

	public static void SetIsFirstTarget(bool enable) {
		isFirstTarget = enable;
	}
}
