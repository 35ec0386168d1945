public enum DartScoreState
{
	 /// <summary>
	 /// Red states are 0 to 3 and blue states are 4 to 7.
	 /// </summary>
	 red_Continue,		//红方继续本轮Continue
	 red_Round_Finish ,    // 红队本局3次投掷结束（总分全部累计 + 累计次数单独累积）MiniGameManager根据状态add相应分
	 red_Game_Finish  , 	//红方总分>65; 红队本局3次投掷结束结束（全部累计）
	 red_Bust_Finish  , 	//红方超过65分bust; 红队本局3次投掷结束结束（不累计总分，累计次数）
	 blue_Continue  ,		//蓝方继续本轮Continue
	 blue_Round_Finish , 	//蓝方结束
	 blue_Game_Finish, 		//蓝方总分>65
	 blue_Bust_Finish 		//蓝方bust
}
