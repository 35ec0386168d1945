// The Bar's two tables in the scene table: the entrances (the twenty-one and dart follow buttons) at the tables'
// places, the twenty-one cards and camera, and the dart board with its camera and the darts of each team.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// the dart camera looks down -z from z = 0; the darts fly to z = -3.963933 (DartFollowing's zEndPos): the board
	const float DartBoardZ = -3.963933f;

	static void BarTables()
	{
		Transform places = s_built.Find(g => g.name == "MissionPosCtrl").transform;
		MiniGameCtrl mini = s_built.Find(g => g.name == "GameCtrl").AddComponent<MiniGameCtrl>();
		// the tables' givers stand at their mission places (MissionReceivePos below), the entrances beside them
		mini.TwentyOneEntrance = Child(mini.gameObject, "TwentyOneEntrance", places.FindChild("Bar_TwentyOne").position + new Vector3(4f, 0f, 0f)).transform;
		mini.DartEntrance = Child(mini.gameObject, "DartEntrance", places.FindChild("Bar_Dart").position + new Vector3(4f, 0f, 0f)).transform;
		// the village's games are not in the Bar: out of reach
		mini.ShootPracticeEntrance = Child(mini.gameObject, "NoShootPractice", new Vector3(0f, -1000f, 0f)).transform;
		mini.QuickDrawEntrance = Child(mini.gameObject, "NoQuickDraw", new Vector3(0f, -1000f, 0f)).transform;
		mini.HorseRideEntrance = Child(mini.gameObject, "NoHorseRide", new Vector3(0f, -1000f, 0f)).transform;

		TwentyOnePosCtrl table = s_built.Find(g => g.name == "TwentyOnePosCtrl").GetComponent<TwentyOnePosCtrl>();
		table.MissionReceivePos = places.FindChild("Bar_TwentyOne");
		GameObject cardCam = Child(table.gameObject, "Cam", new Vector3(0f, 1.5f, -1f));
		table.Cam = cardCam.AddComponent<Camera>();
		cardCam.AddComponent<Animation>();
		cardCam.SetActive(false);
		table.listPokers = new List<PokerCtrl>();
		for (int n = 0; n < 8; n++)
		{
			table.listPokers.Add(Child(table.gameObject, "Poker" + n, Vector3.zero).AddComponent<PokerCtrl>());
		}

		DartPosCtrl board = s_built.Find(g => g.name == "DartPosCtrl").GetComponent<DartPosCtrl>();
		board.MissionReceivePos = places.FindChild("Bar_Dart");
		Vector3 eye = new Vector3(board.transform.position.x, 1.6f, 0f);
		GameObject dartCam = Child(board.gameObject, "DartCam", Vector3.zero);
		dartCam.transform.position = eye;
		dartCam.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		board.DartCam = dartCam.AddComponent<Camera>();
		board.DartCam.fieldOfView = 10f;
		dartCam.SetActive(false);
		board.BoardCenter = Child(board.gameObject, "BoardCenter", Vector3.zero).transform;
		board.BoardCenter.position = new Vector3(eye.x, eye.y + 0.08f, DartBoardZ);
		board.BoardCenter.rotation = dartCam.transform.rotation;
		// where the camera flies to show a visit's darts: close before the board
		board.CamTargetPos = Child(board.gameObject, "CamTargetPos", Vector3.zero).transform;
		board.CamTargetPos.position = board.BoardCenter.position + new Vector3(0f, 0f, 1.5f);
		board.CamTargetPos.rotation = dartCam.transform.rotation;
		for (int n = 0; n < 3; n++)
		{
			board.RedDarts.Add(Dart(board.gameObject, "RedDart" + n));
			board.BlueDarts.Add(Dart(board.gameObject, "BlueDart" + n));
			board.Shadows.Add(Child(board.gameObject, "Shadow" + n, Vector3.zero));
		}
	}

	/// <summary>A scene exit's trigger: walking into it shows the follow button that changes the scene (ToBar: SceneInOut_Bar).</summary>
	static void ExitDoor(GameObject exit, SceneInOutType type)
	{
		if (type == SceneInOutType.PlayerBurn)
		{
			return;
		}
		ColliderSend send = exit.AddComponent<ColliderSend>();
		send.collideType = (ColliderType)System.Enum.Parse(typeof(ColliderType), "SceneInOut_" + type.ToString().Substring(2).TrimEnd('1', '2'));
		send.followPoint = exit.transform;
		BoxCollider box = exit.AddComponent<BoxCollider>();
		box.isTrigger = true;
		exit.layer = 2; // Ignore Raycast: shots pass through trigger zones
		box.size = new Vector3(3f, 3f, 3f);
	}

	static DartFollowing Dart(GameObject board, string name)
	{
		GameObject go = Child(board, name, Vector3.zero);
		DartFollowing dart = go.AddComponent<DartFollowing>();
		dart.dartRotate = Child(go, "Rotate", Vector3.zero).AddComponent<DartRotate>();
		go.SetActive(false);
		return dart;
	}
}
