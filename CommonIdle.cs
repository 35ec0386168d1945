/*
 * A sub-state that plays the idle animation on entry and otherwise does nothing; OnMessage returns
 * false for every telegram.
 */
using UnityEngine;

class CommonIdle : State<PlayerBase>
{
	static CommonIdle instance;
	CommonIdle(){}

	public static CommonIdle Instance
	{ get {if (instance == null) instance = new CommonIdle();return instance;} } 

	public override void Enter(PlayerBase player)
	{
		player.m_dPlayer.PlayIdle ();
	}
	public override void Execute(PlayerBase player)
	{
	}
	public override void Exit(PlayerBase player)
	{
	}
	public override bool OnMessage(PlayerBase playerBase, Telegram telegram)
	{
		return false;
	}
}
