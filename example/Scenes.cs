// The scene table. A Unity scene is not written here: a scene is the list of the game's components it carries, on
// objects placed where the scene would place them. Each serialized field the scene would wire and that is left empty
// gets a blank placeholder object (UIBuild.Fill), as the missing art would be.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string FirstScene = "FirstLoading";

	static readonly List<GameObject> s_built = new List<GameObject>();

	public static void Build(string name)
	{
		s_built.Clear();
		switch (name)
		{
			case FirstScene:
				Add("GameSystemSetting", Vector3.zero, typeof(GameSystemSetting), typeof(AudioController));
				Add("UI_Shop_Model", Vector3.zero, typeof(UI_Shop_Model));
				Add("FirstSceneLoad", Vector3.zero, typeof(FirstSceneLoad));
				break;
			case GameSceneCtrl.LoadingSceneName:
				Add("LoadNextScene", Vector3.zero, typeof(LoadNextScene));
				break;
			case "NoviceVillage":
				GameScene("NV_", SceneInOutType.PlayerBurn, SceneInOutType.ToBar, SceneInOutType.ToCanyon);
				NoviceVillage();
				break;
			case "bar":
				GameScene("Bar_", SceneInOutType.PlayerBurn, SceneInOutType.ToNoviceVillage);
				Bar();
				break;
			case "Canyon":
				GameScene("Canyon_", SceneInOutType.ToNoviceVillage, SceneInOutType.ToCell, SceneInOutType.ToCemetery, SceneInOutType.ToForest);
				break;
			case "cell":
				GameScene("Cell_", SceneInOutType.ToCanyon);
				break;
			case "Forest":
				GameScene("Forest_", SceneInOutType.ToCanyon, SceneInOutType.ToMine);
				break;
			case "Mine":
				GameScene("Mine_", SceneInOutType.ToForest1, SceneInOutType.ToForest2);
				break;
			case "Cemetery":
				GameScene("Cemetery_", SceneInOutType.ToCanyon);
				break;
			default:
				Debug.Log("[Scenes] no scene " + name);
				break;
		}
		foreach (GameObject go in s_built)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				UIBuild.Fill(mb, 3);
			}
		}
		foreach (GameObject go in s_built.ToArray())
		{
			go.SetActive(true);
		}
		Debug.Log("[Scenes] loaded " + name);
	}

	/// <summary>The prefabs' own scripts: a placeholder prefab (the art is missing) gets the components the prefab carried.</summary>
	public static void Prefab(string path, GameObject go)
	{
		if (path == MyString.CollectableBottlePrefab)
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<ColliderCollectable>();
		}
		else if (path == MyString.DropItemPrefab)
		{
			BoxCollider near = go.AddComponent<BoxCollider>();
			near.isTrigger = true;
			near.size = new Vector3(3f, 2f, 3f); // picked up when the player comes near
			go.layer = 2; // Ignore Raycast: shots pass through trigger zones
			go.AddComponent<DropItemCtrl>();
			ColliderSend send = go.AddComponent<ColliderSend>(); // walking into a drop picks it up
			send.collideType = ColliderType.DropItem;
			send.followPoint = go.transform;
		}
		CharacterPrefab(path, go);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			UIBuild.Fill(mb, 2);
		}
	}

	/// <summary>An inactive object with the components (their Awake waits until the scene is wired).</summary>
	static GameObject Add(string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		s_built.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A place of the scene on a spiral around the origin, so that no two places meet.</summary>
	static Vector3 Spot(int i)
	{
		float angle = i * 2.4f;
		float radius = 12f + 4f * i;
		return new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
	}

	/// <summary>What every fighting scene carries: the game controller, camera, UI, mission, enemies, effects, places.</summary>
	static void GameScene(string posPrefix, params SceneInOutType[] exits)
	{
		GameObject cam = Add("Main Camera", new Vector3(0f, 3f, -6f), typeof(Camera), typeof(CameraCtrl));
		cam.GetComponent<CameraCtrl>().MainCamera = cam.GetComponent<Camera>();
		Add("UI_Manage", Vector3.zero, typeof(UI_Manage));
		Add("Managers", Vector3.zero, typeof(MissionCtrl), typeof(EnemyFactory), typeof(EnermyGC), typeof(CharacterGenerate),
			typeof(GunParticalEffectsCtrl), typeof(BulletTailFactory), typeof(BulletShellFactory), typeof(ScenePosCtrl));
		Add("AudioController", Vector3.zero, typeof(AudioController)); // its own object: a second AudioController destroys its object
		Add("MiniMapCtrl", Vector3.zero, typeof(MiniMapCtrl));
		Add("ModelInitPos", Vector3.zero, typeof(ModelInitPos));
		Add("EnemyPosCtrl", Vector3.zero, typeof(EnemyPosCtrl));

		GameObject missionPos = Add("MissionPosCtrl", Vector3.zero, typeof(MissionPosCtrl));
		int i = 1;
		foreach (string type in Enum.GetNames(typeof(ScenePosType)))
		{
			if (type.StartsWith(posPrefix))
			{
				Child(missionPos, type, Spot(i++));
			}
		}

		GameObject inOut = Add("SceneInOutPosCtrl", Vector3.zero, typeof(SceneInOutPosCtrl));
		List<SceneInOutPos> list = new List<SceneInOutPos>();
		foreach (SceneInOutType type in exits)
		{
			GameObject exit = Child(inOut, type.ToString(), type == SceneInOutType.PlayerBurn ? Vector3.zero : Spot(i++));
			SceneInOutPos pos = exit.AddComponent<SceneInOutPos>();
			pos.type = type;
			pos.CameraInitPos = Child(exit, "CameraInitPos", new Vector3(0f, 3f, -6f)).transform;
			pos.TransmitEffect = Child(exit, "TransmitEffect", Vector3.zero).transform;
			list.Add(pos);
			ExitDoor(exit, type);
		}
		inOut.GetComponent<SceneInOutPosCtrl>().sceneInOutList = list;

		MissionPlaces(posPrefix, missionPos, inOut);
		NpcPlaces(missionPos);
		GameObject area = Add("NonPermanentNpcAreaCtrl", Vector3.zero, typeof(NonPermanentNpcAreaCtrl));
		for (int n = 0; n < 3; n++)
		{
			GameObject point = Child(area, "NpcPos" + n, Quaternion.Euler(0f, 120f * n, 0f) * new Vector3(0f, 0f, 14f)); // townsfolk walk about the square
			point.AddComponent<NonPermanentNpcPos>();
			Child(point, "A", new Vector3(4f, 0f, 0f));
			Child(point, "B", new Vector3(-4f, 0f, 4f));
		}
		Add("GameCtrl", Vector3.zero, typeof(GameCtrl)); // MiniGameCtrl: only where a scene has mini games (NoviceVillage, the Bar)
		MapCorners();
	}

	static void NoviceVillage()
	{
		Add("NoviceVillageSceneReference", Vector3.zero, typeof(NoviceVillageSceneReference));
		TutorialPlaces();
		VillageGames();
	}

	static void Bar()
	{
		Add("BarSceneReference", Vector3.zero, typeof(BarSceneReference));
		Add("DartPosCtrl", Spot(30), typeof(DartPosCtrl));
		Add("TwentyOnePosCtrl", Spot(31), typeof(TwentyOnePosCtrl));
		BarTables();
	}
}
