/*
 * Runs a single-deck blackjack round held entirely in static state: ResetPokers shuffles the deck
 * and clears the hands, and GetNextPokers or GetDealPlusPlus draw cards in order. SaveCard appends
 * each drawn card to the player's or dealer's hand, and the points methods score those hands. Once
 * the hands are final, TwentyOneVS decides the outcome, and CalculateGold turns that outcome into
 * a payout from BetNumber. The remaining helpers turn a card id from 1 to 52 into a suit, a rank,
 * texture offsets and a tint.
 */
using UnityEngine;

public enum TwentyOneVSresult
{
	PlayerBlackJack,
	DealerBlackJack_NoIns,
	DealerBlackJack_BuyedIns,
	PlayerBust,
	DealerBust,
	PlayerWin,
	DealerWin,
	NoBodyWin
}

public class TwentyOneCtrl {
	/// <summary>
	/// Shuffled deck of card ids 1 to 52, read front to back through currendPokerIndex.
	/// </summary>
	public static int[] pokers = new int[52];
	/// <summary>
	/// Position of the next card to draw; more than 52 draws without a ResetPokers run past the
	/// array.
	/// </summary>
	private static int currendPokerIndex = 0;

	private static TwentyOneVSresult vsResult;

	public static int[] playerPokers = new int[52];
	public static int[] dealerPokers = new int[52];
	public static int playerIndex = 0;
	public static int dealerIndex = 0;
	public static bool buyedInsurance = false;
	public static bool dealerShowCards = false;
	public static int BetNumber = 0;
	public static int WinNumber = 0;

	/// <summary>
	/// Hands must be complete before this call, and dealerShowCards decides whether the dealer's
	/// second card counts. playerInclude2 marks a two-card 21, and dealerInclude2 marks a two-card
	/// 21 whose first card is an ace.
	/// </summary>
	public static void TwentyOneVS() {
		int playerNumber1 = 0;
		int playerNumber2 = 0;
		bool playerInclude1 = false;
		bool playerInclude2 = false;
		int dealerNumber1=0;
		int dealerNumber2=0;
		bool dealerInclude1 = false;
		bool dealerInclude2 = false;
		playerInclude1 = GetPlayerPokerPoints(ref playerNumber1, ref playerNumber2);
		dealerInclude1 = GetDealerPokerPoints(ref dealerNumber1, ref dealerNumber2);

		if (playerNumber1 == 21 || (playerInclude1 && playerNumber2 == 21)) {
			if (playerIndex == 2) {
				playerInclude2 = true;
			}
		}

		if (dealerNumber1 == 21 || (dealerInclude1 && dealerNumber2 == 21)) {
			if (dealerIndex == 2 && GetPokerNumber(dealerPokers[0]) == 1) {
				dealerInclude2 = true;
			}
		}

		// Both sides holding a two-card 21 is a push even when the dealer's first card is not an
		// ace.
		if (playerInclude2 && dealerInclude2 || 
			(playerInclude2 && (dealerNumber1 == 21 || (dealerInclude1 && dealerNumber2 == 21)) && dealerIndex == 2)) {
			vsResult = TwentyOneVSresult.NoBodyWin;
		} else if (playerInclude2) {
			vsResult = TwentyOneVSresult.PlayerBlackJack;
		} else if (dealerInclude2) {
			if (buyedInsurance) {
				vsResult = TwentyOneVSresult.DealerBlackJack_BuyedIns;
			} else {
				vsResult = TwentyOneVSresult.DealerBlackJack_NoIns;
			}
		} else if (playerNumber1 > 21) {
			vsResult = TwentyOneVSresult.PlayerBust;
		} else if (dealerNumber1 > 21) {
			vsResult = TwentyOneVSresult.DealerBust;
		} else {
			// The soft total is used when it is 21 or less. For example, ace plus 7 gives 8 or 18,
			// so 18 is compared.
			int playerFinalMax = playerNumber2 > 21 ? playerNumber1 : playerNumber2;
			int dealerFinalMax = dealerNumber2 > 21 ? dealerNumber1 : dealerNumber2;

			if (playerFinalMax > dealerFinalMax) {
				vsResult = TwentyOneVSresult.PlayerWin;
			} else if (playerFinalMax < dealerFinalMax) {
				vsResult = TwentyOneVSresult.DealerWin;
			} else {
				vsResult = TwentyOneVSresult.NoBodyWin;
			}
		}
	}

	public static TwentyOneVSresult GetTwentyOneVSresult() {
		return vsResult;
	}

	/// <summary>
	/// Reads the result left by TwentyOneVS. WinNumber counts the stake returned: a blackjack on a
	/// bet of 10 pays 30, a win pays 20 and a push pays 10. Losing cases leave WinNumber at the 0
	/// set by ResetPokers.
	/// </summary>
	public static void CalculateGold() {
		switch (GetTwentyOneVSresult()) {
		case TwentyOneVSresult.PlayerBlackJack:
			WinNumber = BetNumber * 3;
			break;
		case TwentyOneVSresult.DealerBlackJack_NoIns:
			break;
		case TwentyOneVSresult.DealerBlackJack_BuyedIns:
			WinNumber = BetNumber;
			break;
		case TwentyOneVSresult.PlayerBust:
			break;
		case TwentyOneVSresult.DealerBust:
			WinNumber = BetNumber * 2;
			break;
		case TwentyOneVSresult.PlayerWin:
			WinNumber = BetNumber * 2;
			break;
		case TwentyOneVSresult.DealerWin:
			break;
		case TwentyOneVSresult.NoBodyWin:
			WinNumber = BetNumber;
			break;
		}
	}

	public static int GetDealPlusPlus() {
		return pokers[currendPokerIndex++];
	}

	/// <summary>
	/// Counts aces as 1 and face cards as 10, then offers a soft total 10 higher when an ace is
	/// held and the hard sum is at most 11. For example, ace plus 6 gives score1 7 and score2 17,
	/// and the method returns true.
	/// </summary>
	public static bool GetPlayerPokerPoints(ref int score1, ref int score2) {
		bool IncludeAce = false;
		int sum = 0;
		for (int i = 0; i < playerIndex; i++) {
			int pokerNumber = GetPokerNumber(playerPokers[i]);
			if (pokerNumber == 1) {
				IncludeAce = true;
			}
			if (pokerNumber >= 11) {
				pokerNumber = 10;
			}
			sum += pokerNumber;
		}

		if (sum > 11) {
			IncludeAce = false;
		}

		score1 = sum;
		score2 = sum;
		if (IncludeAce) {
			score2 = sum + 10;
		}

		return IncludeAce;
	}

	public static bool GetDealerPokerPoints(ref int score1, ref int score2) {
		bool IncludeAce = false;
		int sum = 0;
		for (int i = 0; i < dealerIndex; i++) {
			// While dealerShowCards is false, the second card is skipped so the score covers only
			// the visible card.
			if (i == 1 && !dealerShowCards) {
				continue;
			}
			int pokerNumber = GetPokerNumber(dealerPokers[i]);
			if (pokerNumber == 1) {
				IncludeAce = true;
			}
			if (pokerNumber >= 11) {
				pokerNumber = 10;
			}
			sum+=pokerNumber;
		}

		if (sum > 11) {
			IncludeAce = false;
		}

		score1 = sum;
		score2 = sum;
		if (IncludeAce) {
			score2 = sum + 10;
		}

		return IncludeAce;
	}

	/// <summary>
	/// Scores every dealer card, including the hidden one, and reports 21 made with exactly two
	/// cards.
	/// </summary>
	public static bool GetDealerPokerIsBlackjack() {
		bool IncludeAce = false;
		int sum = 0;
		for (int i = 0; i < dealerIndex; i++) {
			int pokerNumber = GetPokerNumber(dealerPokers[i]);
			if (pokerNumber == 1) {
				IncludeAce = true;
			}
			if (pokerNumber >= 11) {
				pokerNumber = 10;
			}
			sum+=pokerNumber;
		}

		if (sum > 11) {
			IncludeAce = false;
		}

		int num1 = sum;
		int num2 = sum;
		if (IncludeAce) {
			num2+=10;
		}
		return (num1==21 || num2==21) && dealerIndex==2;
	}

	public static bool GetPlayerPokerIsBlackjack() {
		bool IncludeAce = false;
		int sum = 0;
		for (int i = 0; i < playerIndex; i++) {
			int pokerNumber = GetPokerNumber(playerPokers[i]);
			if (pokerNumber == 1) {
				IncludeAce = true;
			}
			if (pokerNumber >= 11) {
				pokerNumber = 10;
			}
			sum+=pokerNumber;
		}

		if (sum > 11) {
			IncludeAce = false;
		}

		int num1 = sum;
		int num2 = sum;
		if (IncludeAce) {
			num2+=10;
		}
		return (num1==21 || num2==21) && playerIndex==2;
	}

	/// <summary>
	/// Appends to the hand and advances its count, which the scoring loops use as the hand length.
	/// </summary>
	public static void SaveCard(bool isPlayer, int poker) {
		if (isPlayer) {
			playerPokers[playerIndex++] = poker;
		} else {
			dealerPokers[dealerIndex++] = poker;
		}
	}

	/// <summary>
	/// Checks whether the dealer's first card is an ace, so at least one dealer card should already
	/// be saved.
	/// </summary>
	public static bool NeedHintInsurance() {
		return GetPokerNumber(dealerPokers[0]) == 1;
	}

	/// <summary>
	/// BetNumber is left unchanged here.
	/// </summary>
	public static void ResetPokers() {
		RangePokers();
		currendPokerIndex = 0;
		playerIndex = 0;
		dealerIndex = 0;
		dealerShowCards = false;
		buyedInsurance = false;
		WinNumber = 0;
	}

	/// <summary>
	/// Fills ids 1 to 52, then runs a Fisher-Yates shuffle. Random.Range with int arguments
	/// excludes its upper bound, so each swap picks an index from 0 to i.
	/// </summary>
	public static void RangePokers() {
		for (int i = 0; i < 52; i++) {
			pokers[i] = i+1;
		}
		
		for (int i = 51; i > 0; i--) {
			int randomIndex = Random.Range(0, i+1);
			int tmpNumber = pokers[i];
			pokers[i] = pokers[randomIndex];
			pokers[randomIndex] = tmpNumber;
		}
		
		// On the first shuffle while GameDataSave.Has21Cheat is unset, the first nine cards are
		// overwritten and the flag is set. pokers[4] is chosen so that the ranks of cards 0, 2 and
		// 4 total 21. For example, pokers[0]=12 clamps to 10 and pokers[2]=9 gives 9, so p3=2 and
		// pokers[4]=2.
		if (!GameDataSave.Has21Cheat) {
			GameDataSave.Has21Cheat = true;
			pokers[0] = Random.Range(10, 14);
			pokers[1] = Random.Range(0f, 1f) > 0.5f ? 21 : 34;
			pokers[2] = Random.Range(0f, 1f) > 0.5f ? 9 : 22;
			pokers[3] = Random.Range(23, 26);
			int p1 = Mathf.Clamp(GetPokerNumber(pokers[0]),0,10);
			int p2 = Mathf.Clamp(GetPokerNumber(pokers[2]),0,10);
			int p3 = 21 - (p1 + p2);
			if (p3 > 0) {
				pokers[4] = p3;
			} else {
				pokers[4] = 52;
			}
			pokers[5] = 51;
			pokers[6] = 50;
			pokers[7] = 49;
			pokers[8] = 48;
		}
	}

	public static int GetNextPokers() {
		return pokers[currendPokerIndex++];
	}

	/// <summary>
	/// Integer division groups ids into four blocks of 13, numbered 0 to 3.
	/// </summary>
	public static PokerColor GetPokerColor(int poker) {
		return (PokerColor)((poker-1) / 13);
	}

	/// <summary>
	/// Gives a rank from 1 to 13. For example, id 27 gives 26%13+1 = 1.
	/// </summary>
	public static int GetPokerNumber(int poker) {
		return (poker-1) % 13 + 1;
	}

	/// <summary>
	/// Picks one quadrant of a 2x2 suit texture, and any other value falls back to (0,0).
	/// </summary>
	public static Vector2 GetPokerColorUV(PokerColor color) {
		Vector2 v2 = Vector2.zero;
		switch (color) {
		case PokerColor.Heart:
			v2 = new Vector2 (0f, 0f);
			break;
		case PokerColor.Spade:
			v2 = new Vector2 (0f, 0.5f);
			break;
		case PokerColor.Diamond:
			v2 = new Vector2 (0.5f, 0f);
			break;
		case PokerColor.Club:
			v2 = new Vector2 (0.5f, 0.5f);
			break;
		}
		return v2;
	}

	/// <summary>
	/// Maps ranks onto a 4x4 texture grid in steps of 0.25. Values outside 1 to 13 fall back to
	/// (0,0).
	/// </summary>
	public static Vector2 GetPokerNumberUV(int pokerNum) {
		Vector2 v2 = Vector2.zero;
		switch (pokerNum) {
		case 1:
			v2 = new Vector2 (0f, 0f);
			break;
		case 2:
			v2 = new Vector2 (0.25f, 0f);
			break;
		case 3:
			v2 = new Vector2 (0.5f, 0f);
			break;
		case 4:
			v2 = new Vector2 (0.75f, 0f);
			break;
		case 5:
			v2 = new Vector2 (0f, 0.75f);
			break;
		case 6:
			v2 = new Vector2 (0.25f, 0.75f);
			break;
		case 7:
			v2 = new Vector2 (0.5f, 0.75f);
			break;
		case 8:
			v2 = new Vector2 (0.75f, 0.75f);
			break;
		case 9:
			v2 = new Vector2 (0f, 0.5f);
			break;
		case 10:
			v2 = new Vector2 (0.25f, 0.5f);
			break;
		case 11:
			v2 = new Vector2 (0.5f, 0.5f);
			break;
		case 12:
			v2 = new Vector2 (0.75f, 0.5f);
			break;
		case 13:
			v2 = new Vector2 (0f, 0.25f);
			break;
		}
		return v2;
	}

	/// <summary>
	/// Hearts and diamonds share a red tint and spades and clubs a dark grey, and any other value
	/// stays white.
	/// </summary>
	public static Color GetPokerColorValue(PokerColor pokerColor) {
		Color tmpColor = Color.white;
		switch (pokerColor) {
		case PokerColor.Heart:
			tmpColor = new Color(0.6f, 0.12156863f, 0.08627451f, 1);
			break;
		case PokerColor.Spade:
			tmpColor = new Color(0.101960786f, 0.101960786f, 0.101960786f, 1);
			break;
		case PokerColor.Diamond:
			tmpColor = new Color(0.6f, 0.12156863f, 0.08627451f, 1);
			break;
		case PokerColor.Club:
			tmpColor = new Color(0.101960786f, 0.101960786f, 0.101960786f, 1);
			break;
		}
		return tmpColor;
	}
}
