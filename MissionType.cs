public enum MissionType {
	Null,

	ArriveDes,//到达地点, *

	ArriveScene,//进入场景,	*

	KillEnemy,//击杀指定怪物 *

	SmallGame,// 小游戏竞赛

	FindHorse,//找到马匹 *（有马界面按钮，显示马名，以及提示下马；然后提示点击房屋)

	RideHorseBack, //牵马返回原点

	BringBootyBack, //搜刮物品

	FindNpc,//找Npc，Loaded待添加

	BringNpcBack,//把Npc带回来

	FindGoods,//寻找物品 *

	/// <summary>
	/// Numbering is implicit from Null = 0, so KillAllPeople is 11.
	/// </summary>
	KillAllPeople// 消灭一些人形npc 比如南瓜村里面的两个大盗
}
