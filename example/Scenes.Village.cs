// NoviceVillage's mini games in the scene table: the entrances (MiniGameCtrl), the quick-draw place, the shooting range
// with its targets, and the horse race course. Places are near the player's start (the origin) so a player walks there.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void VillageGames()
	{
		MiniGameCtrl mini = s_built.Find(g => g.name == "GameCtrl").AddComponent<MiniGameCtrl>();
		GameObject entrances = Add("MiniGameEntrances", Vector3.zero);
		mini.QuickDrawEntrance = Child(entrances, "QuickDrawEntrance", new Vector3(0f, 0f, 10f)).transform;
		mini.ShootPracticeEntrance = Child(entrances, "ShootPracticeEntrance", new Vector3(10f, 0f, 0f)).transform;
		mini.HorseRideEntrance = Child(entrances, "HorseRideEntrance", new Vector3(-10f, 0f, 0f)).transform;
		// no darts and no twenty-one here (they are in the Bar): out of reach
		mini.DartEntrance = Child(entrances, "NoDart", new Vector3(0f, -1000f, 0f)).transform;
		mini.TwentyOneEntrance = Child(entrances, "NoTwentyOne", new Vector3(0f, -1000f, 0f)).transform;

		// the duel: the two stand on a circle around the centre, facing each other
		GameObject qd = Add("QuickDrawPosCtrl", new Vector3(0f, 0f, 30f), typeof(QuickDrawPosCtrl));
		QuickDrawPosCtrl q = qd.GetComponent<QuickDrawPosCtrl>();
		q.MissionReceivePos = Giver(qd, ScenePosType.NV_QuickDraw, new Vector3(3f, 0f, -12f));
		q.DrawCenterPos = Child(qd, "DrawCenterPos", Vector3.zero).transform;
		q.PlayerStartPos = Child(qd, "PlayerStartPos", new Vector3(0f, 0f, -8f)).transform;
		q.PlayerDrawPos = Child(qd, "PlayerDrawPos", new Vector3(0f, 0f, -4f)).transform;
		q.EnemyStartPos = Child(qd, "EnemyStartPos", new Vector3(0f, 0f, 8f)).transform;
		q.EnemyStartPos.localRotation = Quaternion.Euler(0f, 180f, 0f);
		q.EnemyDrawPos = Child(qd, "EnemyDrawPos", new Vector3(0f, 0f, 4f)).transform;
		q.EnemyDrawPos.localRotation = Quaternion.Euler(0f, 180f, 0f);
		q.CamEnterParent = Child(qd, "CamEnterParent", new Vector3(6f, 2f, -8f)).transform;
		q.CamEnter = AddCamera(q.CamEnterParent.gameObject, "CamEnter");
		q.CamDrawPos = Child(qd, "CamDrawPos", new Vector3(0f, 1.8f, -7f)).transform;
		q.CamDrawParent = Child(q.CamDrawPos.gameObject, "CamDrawParent", Vector3.zero).transform;
		q.CamDraw = AddCamera(q.CamDrawParent.gameObject, "CamDraw");
		q.ObjectMoveParent = Child(qd, "ObjectMoveParent", Vector3.zero);
		q.ObjectMove = Child(q.ObjectMoveParent, "ObjectMove", Vector3.zero);
		q.ObjectMove.AddComponent<Animation>();

		// the race course: start, two points of the path, finish, ridden towards -z; 390 m, for the race table's times
		GameObject hr = Add("HorseRidePosCtrl", new Vector3(-20f, 0f, 0f), typeof(HorseRidePosCtrl));
		HorseRidePosCtrl h = hr.GetComponent<HorseRidePosCtrl>();
		h.MissionReceivePos = Giver(hr, ScenePosType.NV_RideHorse, new Vector3(2f, 0f, 3f));
		h.PlayerPos = Child(hr, "PlayerPos", Vector3.zero).transform;
		h.PlayerPos.localRotation = Quaternion.Euler(0f, 180f, 0f);
		h.PathPoints = new List<Transform>();
		h.PathPoints.Add(Child(hr, "PathPoint0", new Vector3(0f, 0f, -130f)).transform);
		h.PathPoints.Add(Child(hr, "PathPoint1", new Vector3(0f, 0f, -270f)).transform);
		h.FinishPos = Child(hr, "FinishPos", new Vector3(0f, 0f, -390f)).transform;
		h.RideObjects = Child(hr, "RideObjects", Vector3.zero);

		// the shooting range: the player stands at ShootPracticePos, looking down the range (+x) at three rows of two
		// targets (ahead, middle, back); a target's board flips up and down, with a body and a head to hit
		GameObject sp = Add("ShootPracticePosCtrl", new Vector3(20f, 0f, 0f), typeof(ShootPracticePosCtrl));
		ShootPracticePosCtrl s = sp.GetComponent<ShootPracticePosCtrl>();
		s.MissionReceivePos = Giver(sp, ScenePosType.NV_ShootPractice, new Vector3(-2f, 0f, 3f));
		s.ShootPracticePos = Child(sp, "ShootPracticePos", Vector3.zero).transform;
		s.ShootPracticePos.localRotation = Quaternion.Euler(0f, 90f, 0f);
		s.SpCamPos = Child(sp, "SpCamPos", new Vector3(-1.5f, 1.7f, 0.6f)).transform;
		s.SpCamLookPoint = Child(sp, "SpCamLookPoint", new Vector3(14f, 1.2f, 0f)).transform;
		s.ShootTargets = Child(sp, "ShootTargets", Vector3.zero);
		ShootTargetCtrl targets = s.ShootTargets.AddComponent<ShootTargetCtrl>();
		targets.listPosition = new List<ShootTarget>();
		string[] rows = { "ahead", "middle", "back" };
		for (int row = 0; row < 3; row++)
		{
			for (int side = 0; side < 2; side++)
			{
				GameObject t = Child(s.ShootTargets, "Target_" + rows[row] + "_" + side + (row == 1 ? "_M" : ""), new Vector3(8f + 6f * row, 0f, side == 0 ? 3f : -3f));
				t.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
				targets.listPosition.Add(ShootTargetPrefab(t, (ShootTargetType)(row + 1)));
			}
		}
		GameObject reference = s_built.Find(g => g.name == "NoviceVillageSceneReference");
		reference.GetComponent<NoviceVillageSceneReference>().objectShootTarget = Child(sp, "StandingTargets", new Vector3(11f, 0f, 0f));
	}

	/// <summary>One target: the base (moves between posA and posB), the board that flips, the body and the head.</summary>
	static ShootTarget ShootTargetPrefab(GameObject t, ShootTargetType type)
	{
		ShootTarget target = t.AddComponent<ShootTarget>();
		target.shootTargetType = type;
		target.posA = Child(t, "posA", new Vector3(-3f, 0f, 0f)).transform;
		target.posB = Child(t, "posB", new Vector3(3f, 0f, 0f)).transform;
		target.rootTarget = Child(t, "root", Vector3.zero).transform;
		target.upperTarget = Child(target.rootTarget.gameObject, "upper", Vector3.zero).transform;
		ShootTargetRotate rotate = target.upperTarget.gameObject.AddComponent<ShootTargetRotate>();
		rotate.rootTrans = target.rootTarget;
		rotate.upperTrans = target.upperTarget;
		rotate.shootTarget = target;
		target.shootTargetRotate = rotate;
		ShootTargetPart(target, "body", ColliderBodyParts.Body, new Vector3(0f, 0.8f, 0f), new Vector3(0.8f, 1.2f, 0.1f));
		ShootTargetPart(target, "head", ColliderBodyParts.Head, new Vector3(0f, 1.65f, 0f), new Vector3(0.4f, 0.4f, 0.1f));
		rotate.SetDown();
		return target;
	}

	static void ShootTargetPart(ShootTarget target, string name, ColliderBodyParts part, Vector3 center, Vector3 size)
	{
		GameObject go = Child(target.upperTarget.gameObject, name, Vector3.zero);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		ShootTargetCollider collider = go.AddComponent<ShootTargetCollider>();
		collider.shootTarget = target;
		collider.part = part;
	}

	static Camera AddCamera(GameObject parent, string name)
	{
		GameObject go = Child(parent, name, Vector3.zero);
		go.AddComponent<Animation>();
		return go.AddComponent<Camera>();
	}
}
