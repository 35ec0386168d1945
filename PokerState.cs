public enum PokerState{
	UpToTurn , 					// 牌翻好，准备向上
	MoveToPlayerPos ,			// 从洗牌位置向玩家发牌
	MoveToDealerPos , 			// 从洗牌位置向庄家发牌
	/// <summary>
	/// Null is 3, not 0, so an unset value reads as UpToTurn.
	/// </summary>
	Null ,
	TurnToFront_Up , 			//牌在向上翻转
	TurnToFront_Down , 			// 牌在往下翻转，在手在桌子

}
