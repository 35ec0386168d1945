/*
 * A card is moved by a small state machine in Update. DealCard sets the face, places the card at
 * the deal start and picks a target slot. Update slides the card to that slot and then returns to
 * Null. TurnPoker later rotates the card face up. The slot index is read from TwentyOneCtrl's
 * static playerIndex or dealerIndex at the moment of dealing, so that index must already give this
 * card's place in the row.
 */
using UnityEngine;

//二十一点桌上的一张牌: 从牌堆发到玩家或庄家的那一排, 正面或背面朝上,
//庄家亮牌时翻到正面.
public class PokerCtrl : MonoBehaviour
{
	//牌面上的点数和花色(用TwentyOneCtrl的UV图集的材质)
	public Renderer NumberRenderer = null;
	public Renderer ColorRenderer = null;

	public float MoveSpeed = 4f;
	public float TurnSpeed = 360f;
	//一排里两张牌之间的距离
	public float CardSpacing = 0.06f;

	public int card = 0;
	public bool isFront = false;
	public PokerState state = PokerState.Null;

	private Vector3 targetPos;

	public void DealCard(int _card, bool isPlayer, bool _isFront)
	{
		TwentyOnePosCtrl table = TwentyOnePosCtrl.GetInstance();
		card = _card;
		isFront = _isFront;
		// The face textures are applied even to a card dealt face down, so turning it later needs
		// only a rotation.
		SetFace();

		int indexInRow = isPlayer ? TwentyOneCtrl.playerIndex : TwentyOneCtrl.dealerIndex;
		Transform row = isPlayer ? table.playerStartPos : table.dealerStartPos;
		// Example: index 2 puts the card 0.12 units along the row's right axis from its start.
		targetPos = row.position + row.right * CardSpacing * indexInRow;

		transform.position = table.pokerDealStartPos.position;
		transform.rotation = GetRotation(isFront);
		state = isPlayer ? PokerState.MoveToPlayerPos : PokerState.MoveToDealerPos;
	}

	public void TurnPoker()
	{
		isFront = true;
		state = PokerState.TurnToFront_Up;
	}

	private Quaternion GetRotation(bool front)
	{
		TwentyOnePosCtrl table = TwentyOnePosCtrl.GetInstance();
		// Player and dealer cards use the same two rotation markers; if a marker is missing, the
		// current rotation is kept.
		Transform t = front ? table.dealerFrontUpRotation : table.dealerBackUpRotation;
		return t != null ? t.rotation : transform.rotation;
	}

	private void SetFace()
	{
		int number = TwentyOneCtrl.GetPokerNumber(card);
		PokerColor color = TwentyOneCtrl.GetPokerColor(card);
		if (NumberRenderer != null)
		{
			// Reading .material gives this renderer its own material copy, so the offset and
			// colour do not change other cards.
			NumberRenderer.material.mainTextureOffset = TwentyOneCtrl.GetPokerNumberUV(number);
			NumberRenderer.material.color = TwentyOneCtrl.GetPokerColorValue(color);
		}
		if (ColorRenderer != null)
		{
			ColorRenderer.material.mainTextureOffset = TwentyOneCtrl.GetPokerColorUV(color);
		}
	}

	void Update()
	{
		switch (state)
		{
			case PokerState.MoveToPlayerPos:
			case PokerState.MoveToDealerPos:
				transform.position = Vector3.MoveTowards(transform.position, targetPos, MoveSpeed * Time.deltaTime);
				// Within 0.01 units (0.0001 squared) the card snaps onto the slot and goes idle.
				if ((transform.position - targetPos).sqrMagnitude < 0.0001f)
				{
					transform.position = targetPos;
					state = PokerState.Null;
				}
				break;
			case PokerState.TurnToFront_Up:
				Quaternion front = GetRotation(true);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, front, TurnSpeed * Time.deltaTime);
				// At 360 degrees per second a half turn takes about 0.5 s; under 1 degree the card
				// snaps face up and goes idle.
				if (Quaternion.Angle(transform.rotation, front) < 1f)
				{
					transform.rotation = front;
					state = PokerState.Null;
				}
				break;
		}
	}
}
