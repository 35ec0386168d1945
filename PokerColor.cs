public enum PokerColor
{ 
	/// <summary>
	/// Heart is 0, so an unset suit reads as hearts.
	/// </summary>
	Heart, 			//红桃
	
	Spade,			//黑桃
	
	Diamond,		//方块
	
	Club			// 梅花
} 
