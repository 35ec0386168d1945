using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, animals and townsfolk — fights, deaths, drops and police, played through the scene table.</summary>
public class NpcTests
{
	/// <summary>Normal play (tutorial played) on a save that the first boot writes.</summary>
	static MyCtrlPlayer IntoNormalPlay(Action save = null)
	{
		// Seeding before the first boot keeps the save written below the same from run to run.
		UnityEngine.Random.seed = 5;
		Boot.IntoGame();
		GameCtrl.FinishedTutorial();
		// The hook runs after FinishedTutorial and before SaveDatas, so what it changes is written
		// and then read back by the restart.
		if (save != null) save();
		GameDataSave.SaveDatas();
		Boot.IntoGame(true);
		// Seeded again after the restart, so play starts from the same random sequence however
		// many draws the first boot and the save took.
		UnityEngine.Random.seed = 5;
		return GameCtrl.GetInstance().m_pCtrlPlayer;
	}

	/// <summary>Main mission 0 accepted and its arrival done: the next start sends the bandits of its KillEnemy stage.</summary>
	static void BanditStage()
	{
		GameDataSave.ReceivedCurMissionMain = true;
		GameDataSave.MissionMainID = 0;
		GameDataSave.MissionTypeCurrentIndex = 1;
	}

	static string StateOf(PlayerBase pb)
	{
		// GetFSM is found by reflection, so this works on any PlayerBase that has it; a type
		// without it throws here.
		object fsm = pb.GetType().GetMethod("GetFSM").Invoke(pb, null);
		// States are compared by class name, so renaming a state class breaks these tests.
		return fsm.GetType().GetMethod("GetCurrentState").Invoke(fsm, null).GetType().Name;
	}

	static MyCtrlPlayer Me { get { return GameCtrl.GetInstance().m_pCtrlPlayer; } }
	static int Blood { get { return MyPlayerLoader.GetMyPlayerRealtimeData().current_blood; } }

	static List<T> Active<T>() where T : PlayerBase
	{
		return EnemyFactory.Instance.GetActivePlayer().OfType<T>().ToList();
	}

	static void WalkTo(Func<Vector3> target, float near = 0.5f)
	{
		// The target is a function read again while walking, so a moving character can be
		// followed.
		Boot.WalkTo(target, near, 2000);
	}

	/// <summary>Walks into a scene exit and clicks its follow button.</summary>
	static void GoTo(SceneInOutType exit, string scene)
	{
		// Read once: the exit does not move while the player walks to it.
		Vector3 pos = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(exit).transform.position;
		WalkTo(() => pos);
		Boot.Click("HUD_Follow");
		// The old scene's GameCtrl and player go away in the load, so the wait also needs the new
		// ones.
		Assert.True(Boot.Until(() => Application.loadedLevelName == scene && GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null, 600));
	}

	[Fact]
	public void BanditTakesCoverAndShootsThePlayerUntilHeIsReadyToDie()
	{
		// Blood of 20 lets the bandits bring the player down within the wait.
		IntoNormalPlay(() => { BanditStage(); MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = 20; });
		bool tookCover = false;
		Assert.True(Boot.Until(() =>
		{
			// Latched with |= because a bandit is only in Avoiding for a while; the end condition
			// needs both events, not both at once.
			tookCover |= Active<enemy_npc>().Any(b => b.m_dPlayerBaseData.m_sCurrentGunShootStates == CommonGunShootStates.Avoiding);
			return tookCover && Me.GetFSM().GetCurrentState().GetType().Name == "ReadyToDieState";
		}, 4000));
		Assert.Equal(0, Blood);
		Assert.Equal(2, Active<enemy_npc>().Count);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void PlayerShootsTheBanditsWhoDieAndDropGoodsThatThePlayerPicksUp()
	{
		IntoNormalPlay(BanditStage);
		Assert.True(Boot.Until(() => Active<enemy_npc>().Count == 2, 300));
		List<enemy_npc> bandits = Active<enemy_npc>();
		List<float> hits = new List<float>();
		bool up = false;
		// At most 60 shots; the loop ends as soon as no bandit has blood left.
		for (int i = 0; i < 60 && bandits.Any(b => b.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood > 0); i++)
		{
			// && binds tighter than ||: go up after the first hit, come back down once a 40 has
			// been seen.
			if (hits.Count == 1 && !up || hits.Contains(40) && up)
			{
				// the camera turned a little up lifts the shot from the chest to the head (as the bandit comes near), and back
				up = !up;
				Host.Command("drag UI_Manage_uiCommon_uiForCameraRotate_objectDragArea 640 360 640 " + (up ? 372 : 348));
			}
			// Blood is summed over both bandits, so a hit counts whichever of them it lands on.
			float before = bandits.Sum(b => b.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood);
			Boot.Click("HUD_Shoot");
			Engine.Step(15);
			float hit = before - bandits.Sum(b => b.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood);
			if (hit > 0) hits.Add(hit);
		}
		// the Peacemaker's attack from the gun table, twice for a head shot (the last shot of each may be cut by the blood left)
		Assert.All(hits, h => Assert.True(h == 20 || h == 40 || h < 20, "hit " + h));
		Assert.Contains(40f, hits);
		Assert.Equal(1, MissionCtrl.GetInstance().m_dMissionSpecialData.HeadShotNum); // for the Headshot goals
		// The factory still lists a dead bandit until he has disappeared.
		Assert.True(Boot.Until(() => bandits.All(b => b.m_sCurrentDieStates == NPCenemyStates.DieStates.HasDisappeared), 300));
		Assert.Empty(Active<enemy_npc>());

		// Copied, because each pickup removes its drop from dropItems.
		List<GameObject> drops = MissionCtrl.GetInstance().dropItems.ToList();
		Assert.Equal(2, drops.Count); // drop table 0: its chances add up to 1
		foreach (GameObject drop in drops)
		{
			DropItemCtrl item = drop.GetComponent<DropItemCtrl>();
			DropGoodsType type = GoodsLoader.GetGoodsOriData(item.GoodIDs).dropGoodsType;
			// Read before each pickup, so every expectation is relative to that drop; the caps are
			// taken from the save at the time of the check.
			int gold = GameDataSave.Gold, ammo = GameDataSave.PistolBullet, vials = GameDataSave.MinBloodCurNum;
			Vector3 at = drop.transform.position;
			WalkTo(() => at);
			Engine.Step(5);
			Assert.DoesNotContain(drop, MissionCtrl.GetInstance().dropItems);
			Assert.Equal(type == DropGoodsType.Gold ? gold + item.GoodNum : gold, GameDataSave.Gold);
			Assert.Equal(type == DropGoodsType.PistolAmmo ? Mathf.Min(ammo + item.GoodNum, GameDataSave.PistolBulletMax) : ammo, GameDataSave.PistolBullet);
			Assert.Equal(type == DropGoodsType.BloodVial ? Mathf.Min(vials + item.GoodNum, GameDataSave.MinBloodMaxNum) : vials, GameDataSave.MinBloodCurNum);
		}
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void InTheCanyonTheWolfAttacksAndTheDeerFlees()
	{
		IntoNormalPlay();
		GoTo(SceneInOutType.ToCanyon, "Canyon");
		Assert.True(MiniGameCtrl.GetInstance() == null); // no mini-game entrances out of the village and the Bar
		Assert.True(Boot.Until(() => Active<Animal>().Count == 2, 100));
		Animal wolf = Active<Animal>().Single(a => a.m_dPlayerBaseData.m_dAIdata.animalType == AnimalType.Wolf01);
		Animal deer = Active<Animal>().Single(a => a.m_dPlayerBaseData.m_dAIdata.animalType == AnimalType.Deer);
		Assert.True(AnimalLoader.GetAnimalOriData(1).canAttack);
		Assert.False(AnimalLoader.GetAnimalOriData(3).canAttack);

		bool fled = false;
		// The walk goes toward the deer until it is seen fleeing, then toward the player's own
		// position, which ends the walk at once.
		WalkTo(() => { fled |= StateOf(deer) == "Escape"; return fled ? Me.GetPosition() : deer.m_dPlayer.GetPosition(); }, 1f);
		Assert.True(fled);

		WalkTo(() => wolf.m_dPlayer.GetPosition(), 2f);
		int before = Blood;
		Assert.True(Boot.Until(() => Blood < before, 300));
		Assert.True(StateOf(wolf) == "Attack");
		// The loss is a whole number of bites: with a bite of 10, a loss of 20 passes and 15
		// fails.
		Assert.Equal(0, (before - Blood) % AnimalLoader.GetAnimalOriData(1).attack); // the wolf's bite from its table
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void ZombiesInTheCemeteryAndTheOgreInTheForestAttack()
	{
		IntoNormalPlay(() => { GameDataSave.ReceivedCurMissionMain = true; GameDataSave.MissionMainID = 8; GameDataSave.MissionTypeCurrentIndex = 1; });
		GoTo(SceneInOutType.ToCanyon, "Canyon");
		GoTo(SceneInOutType.ToCemetery, "Cemetery");
		// Full blood after the restart is taken to be 100.
		Assert.True(Boot.Until(() => Blood < 100, 900));
		Assert.Equal(3, Active<Zombies>().Count);
		Assert.Contains(Active<Zombies>(), z => StateOf(z) == "Attack");

		// A fresh restart with a new save replaces the cemetery run.
		IntoNormalPlay(() => { GameDataSave.ReceivedCurMissionMain = true; GameDataSave.MissionMainID = 10; GameDataSave.MissionTypeCurrentIndex = 1; });
		GoTo(SceneInOutType.ToCanyon, "Canyon");
		GoTo(SceneInOutType.ToForest, "Forest");
		Assert.True(Boot.Until(() => Blood < 100, 900));
		Ogre ogre = Active<Ogre>().Single();
		Assert.True(StateOf(ogre) == "Attack");
		// Checked right after the first loss, so exactly one ogre blow is expected.
		Assert.Equal(100 - EnemyOgreLoader.GetOgreOriData(0).attack, Blood);
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void TownsfolkWanderFleeFromGunfireAndKillingOneBringsThePolice()
	{
		IntoNormalPlay();
		Assert.True(Boot.Until(() => Active<NonPermanentNpc>().Count > 0, 300));
		List<NonPermanentNpc> folk = Active<NonPermanentNpc>();
		Vector3 start = folk[0].m_dPlayer.GetPosition();
		Engine.Step(60);
		Assert.NotEqual(start, folk[0].m_dPlayer.GetPosition());
		Assert.All(folk, f => Assert.True(StateOf(f) == "WanderLine"));

		NonPermanentNpc victim = folk[0];
		// Standing 8 m back on z keeps the shot aimed along the victim's line.
		WalkTo(() => victim.m_dPlayer.GetPosition() - new Vector3(0, 0, 8), 1f);
		int ammo = GameDataSave.PistolBullet;
		// Up to 5 taps, stopping once a bullet is spent, since the first tap only draws the gun.
		for (int i = 0; i < 5 && GameDataSave.PistolBullet == ammo; i++)
		{
			Boot.Click("HUD_Shoot"); // the first tap draws the gun
			Engine.Step(15);
		}
		Assert.Equal(ammo - 1, GameDataSave.PistolBullet);
		// Only townsfolk in the dangerous range are required to stop wandering.
		Assert.All(folk.Where(f => f.IsDangerousRange()), f => Assert.False(StateOf(f) == "WanderLine"));
		for (int i = 0; i < 40 && victim.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood > 0; i++)
		{
			// The victim runs, so the player walks after him before each shot.
			WalkTo(() => victim.m_dPlayer.GetPosition() - new Vector3(0, 0, 8), 3f);
			Boot.Click("HUD_Shoot");
			Engine.Step(15);
		}
		Assert.Equal(0f, victim.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood);
		Assert.DoesNotContain(victim.m_dPlayer, MissionCtrl.GetInstance().nonTaskNonPerNpcPlayers);

		// The police show up by taking blood from the player.
		Assert.True(Boot.Until(() => Blood < 100, 1500));
		Assert.NotEmpty(MissionCtrl.GetInstance().policePlayers);
		Assert.All(MissionCtrl.GetInstance().policePlayers, p => Assert.Equal(AnimalType.Sheriff, p.m_player.m_dPlayerBaseData.m_dAIdata.animalType));
		Assert.Empty(Boot.Errors);
	}

	[Fact]
	public void DropTablesDrawOneItemByTheirAddedUpChances()
	{
		Boot.IntoGame();
		UnityEngine.Random.seed = 5;
		MissionCtrl mc = MissionCtrl.GetInstance();
		int id = -1, num = 0;
		// A table id of -1 draws nothing and returns false.
		Assert.False(mc.GetDropGoods(-1, ref id, ref num)); // no drop table

		Dictionary<int, int> seen = new Dictionary<int, int>();
		int none = 0;
		for (int i = 0; i < 400; i++)
		{
			// Reset, so an id left over from the gem table cannot pass the check below.
			id = -1;
			Assert.True(mc.GetDropGoods(0, ref id, ref num)); // 0.5 gold + 0.3 ammo + 0.2 vial: always one
			seen[id] = seen.ContainsKey(id) ? seen[id] + 1 : 1;
			// && binds tighter than ||: each id must come with its own count range.
			Assert.True(id == 15 && num >= 10 && num <= 30 || id == 2 && num >= 5 && num <= 10 || id == 0 && num == 1, id + " x" + num);
			Assert.True(mc.GetDropGoods(9, ref id, ref num)); // a sure drop: 5 gems
			Assert.Equal(16, id);
			Assert.Equal(5, num);
			if (!mc.GetDropGoods(2, ref id, ref num)) none++; // a deer skin nine times in ten
		}
		// 400 draws against chances of 0.5, 0.3 and 0.2 give about 200, 120 and 80; no skin one
		// time in ten gives about 40. Each range allows about 40 either way.
		Assert.InRange(seen[15], 160, 240);
		Assert.InRange(seen[2], 80, 160);
		Assert.InRange(seen[0], 40, 120);
		Assert.InRange(none, 20, 60);
	}

	/// <summary>Kills the character as the player's hit does; waits until his death is reported (and what it calls comes).</summary>
	static void Kill(Player who)
	{
		MissionCtrl mc = MissionCtrl.GetInstance();
		// 1000 is more than any of these characters' blood.
		Me.HitPlayerBase(who.m_player, 1000f, ColliderBodyParts.Body);
		Assert.True(Boot.Until(() => !mc.nonTaskNonPerNpcPlayers.Contains(who) && !mc.policePlayers.Contains(who), 300));
		// Gives what the death sets off, such as a police call, time to arrive.
		Engine.Step(30);
	}

	/// <summary>A townsperson out in the street (they come one by one).</summary>
	static Player Townsperson()
	{
		// The first one with blood left, since a dead one can stay active for a while.
		Func<NonPermanentNpc> alive = () => Active<NonPermanentNpc>().FirstOrDefault(f => f.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood > 0);
		Assert.True(Boot.Until(() => alive() != null, 1500), "no townsfolk");
		return alive().m_dPlayer;
	}

	[Fact]
	public void KillingTownsfolkCallsPoliceUpToTheMaximum()
	{
		IntoNormalPlay();
		MissionCtrl mc = MissionCtrl.GetInstance();
		Assert.True(Boot.Until(() => mc.nonTaskNonPerNpcPlayers.Count > 0 && mc.nonTaskPerNpcPlayers.Count > 0, 300));
		Player man = mc.nonTaskPerNpcPlayers[0]; // the player set against a standing townsman is pushed out to about 1 m (separation)
		// An offset of about 0.32 m, well inside the 1 m the separation keeps.
		Me.ctrlPlayer.SetPosition(man.GetPosition() + new Vector3(0.3f, 0f, 0.1f));
		Engine.Step(90);
		Assert.InRange((Me.GetPosition() - man.GetPosition()).magnitude, 0.9f, 1f);
		Kill(Townsperson());
		Assert.InRange(mc.policePlayers.Count, 1, 2); // the first call: one or two from the first three rows
		Assert.All(mc.policePlayers, p => Assert.InRange(p.m_player.m_dPlayerBaseData.m_dAIdata.ID, 0, 2));
		Kill(Townsperson());
		int police = mc.policePlayers.Count;
		Kill(mc.policePlayers[0]); // a dead policeman leaves the list
		Assert.Equal(police - 1, mc.policePlayers.Count);
		Kill(Townsperson()); // more come in his place, up to the maximum, their blood bars named apart from the living ones'
		Assert.Equal(MissionCtrl.MAX_POLICE_NUM, mc.policePlayers.Count);
		List<string> bars = UI_Manage.GetInstance().uiPlayingUIBloods.transform.Cast<Transform>().Select(t => t.name).ToList();
		// Every blood bar's name must be unique.
		Assert.Equal(bars.Count, bars.Distinct().Count());
		Assert.Empty(Boot.Errors);
	}
}
