using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class NpcTests
{
	readonly ITestOutputHelper o;
	public NpcTests(ITestOutputHelper o) { this.o = o; }

	static void IntoNormalPlay(Action save = null)
	{
		Boot.IntoGame();
		GameCtrl.FinishedTutorial();
		if (save != null) save();
		GameDataSave.SaveDatas();
		Boot.IntoGame(true);
	}

	void Dump()
	{
		foreach (PlayerBase pb in EnemyFactory.Instance.GetActivePlayer())
		{
			string st = pb is enemy_npc ? ((enemy_npc)pb).GetFSM().GetCurrentState().GetType().Name + "/" + pb.m_dPlayerBaseData.m_sCurrentGunShootStates : "";
			o.WriteLine(pb.GetType().Name + " " + pb.m_dPlayer.GetPosition() + " " + pb.m_dPlayerBaseData.m_dAIdata.animalType + " blood " + pb.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood + " " + st);
		}
		o.WriteLine("player " + GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() + " blood " + MyPlayerLoader.GetMyPlayerRealtimeData().current_blood + " " + GameCtrl.GetInstance().m_pCtrlPlayer.GetFSM().GetCurrentState().GetType().Name);
	}

	[Fact]
	public void Bench()
	{
		IntoNormalPlay();
		var sw = System.Diagnostics.Stopwatch.StartNew();
		Engine.Step(300);
		o.WriteLine("300 frames " + sw.ElapsedMilliseconds + " ms, objects " + Engine.AllObjects.Length);
		sw.Restart();
		for (int i = 0; i < 1000; i++) Physics.Raycast(Vector3.up, Vector3.forward, 100f, -1);
		o.WriteLine("1000 raycasts " + sw.ElapsedMilliseconds + " ms");
	}

	[Fact]
	public void Explore()
	{
		IntoNormalPlay(() => { GameDataSave.ReceivedCurMissionMain = true; GameDataSave.MissionMainID = 0; GameDataSave.MissionTypeCurrentIndex = 1; });
		for (int i = 0; i < 5; i++) { Engine.Step(60); Dump(); }
		MyCtrlPlayer me = GameCtrl.GetInstance().m_pCtrlPlayer;
		for (int i = 0; i < 30; i++) { Boot.Click("HUD_Shoot"); Engine.Step(20); o.WriteLine("aim " + me.currentAimState + " " + (me.currentAimPlayer != null ? me.currentAimPlayer.name : "-") + " cam " + GameCtrl.GetInstance().cameraCtrl.transform.forward + " bullets " + GameDataSave.PistolBullet + " " + me.GetFSM().GetCurrentState().GetType().Name); if (i % 5 == 4) Dump(); }
		o.WriteLine("drops " + MissionCtrl.GetInstance().dropItems.Count);
		foreach (GameObject d in MissionCtrl.GetInstance().dropItems) o.WriteLine(" drop " + d.transform.position + " " + d.GetComponent<DropItemCtrl>().GoodIDs + " x" + d.GetComponent<DropItemCtrl>().GoodNum);
		foreach (var e in Boot.Errors) o.WriteLine(e.ToString());
	}
}
