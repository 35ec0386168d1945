/*
 * A sub-state with empty Enter, Execute and Exit. OnMessage returns false for every telegram;
 * BeHit only breaks out of the switch and reaches the same false.
 */
using UnityEngine;

class  CommonWalkRandom:State<PlayerBase>
{
	static CommonWalkRandom instance;
	CommonWalkRandom(){}

	public static CommonWalkRandom Instance
	{ get {if (instance == null) instance = new CommonWalkRandom();return instance;} } 

	public override void Enter(PlayerBase player)
	{
	}
	public override void Execute(PlayerBase player)
	{
	}
	public override void Exit(PlayerBase player)
	{
	}
	public override bool OnMessage(PlayerBase playerBase, Telegram telegram)
	{
		FSMMessageType msg = telegram.msg;
		switch (msg) {
		case FSMMessageType.BeHit:
			break;
		default:
			return false;
		}
		return false;
	}
}
