// The scene table's places for the fights: the enemies' shooting places (ShootPosCtrl) with a square of crates
// round each of them, around the player's start and around each mission place of the scene.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds one ShootPos list for the whole scene: four places round the origin, then four round
	/// each mission place, so 3 mission places give 16. The mission places must already stand where
	/// MissionPlaces put them.
	/// </summary>
	static void NpcPlaces(GameObject missionPos)
	{
		// the bullet factories' prefabs: inactive objects of the scene (assets in Unity), copied when a shot flies
		GameObject managers = s_built.Find(g => g.name == "Managers");
		managers.GetComponent<BulletTailFactory>().BulletTailPrefab = PrefabObject<BulletTailCtrl>("BulletTail");
		BulletShellFactory shells = managers.GetComponent<BulletShellFactory>();
		shells.BulletShellPistolPrefab = PrefabObject<BulletShellCtrl>("BulletShellPistol");
		shells.BulletShellShotgunPrefab = PrefabObject<BulletShellCtrl>("BulletShellShotgun");
		// Only the shotgun shell's type is set; the pistol shell keeps the component's default.
		shells.BulletShellShotgunPrefab.bulletShellType = BulletShellType.BullestShotgun;

		GameObject ctrl = Add("ShootPosCtrl", Vector3.zero, typeof(ShootPosCtrl));
		ShootPosCtrl shootPosCtrl = ctrl.GetComponent<ShootPosCtrl>();
		shootPosCtrl.listShootPos = new List<ShootPos>();
		shootPosCtrl.listCanShootPos = new List<ShootPos>();
		List<Vector3> centers = new List<Vector3>();
		centers.Add(Vector3.zero);
		foreach (Transform place in missionPos.transform)
		{
			centers.Add(place.position);
		}
		foreach (Vector3 center in centers)
		{
			for (int k = 0; k < 4; k++)
			{
				// The places sit on the diagonals at 10 m: k = 0 gives about (7.07, 0, 7.07).
				Vector3 dir = Quaternion.Euler(0f, 45f + 90f * k, 0f) * Vector3.forward;
				GameObject pos = Child(ctrl, "ShootPos", center + dir * 10f);
				shootPosCtrl.listShootPos.Add(pos.AddComponent<ShootPos>());
				// a square of crates, 1 m high, round the place: cover when crouching, shot over when standing
				for (int side = 0; side < 4; side++)
				{
					Vector3 toSide = Quaternion.Euler(0f, 90f * side, 0f) * Vector3.forward;
					// Each crate is 1.6 m wide and 0.8 m out, so neighbouring sides meet at the
					// corners. Raised 0.5 m, the 1 m box stands on the ground.
					GameObject crate = Child(pos, "Crate", toSide * 0.8f + new Vector3(0f, 0.5f, 0f));
					crate.transform.rotation = Quaternion.LookRotation(toSide);
					crate.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1f, 0.2f);
				}
			}
		}
	}

	/// <summary>
	/// The object is kept inactive, so the component does not run on the prefab itself.
	/// </summary>
	static T PrefabObject<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T comp = go.AddComponent<T>();
		UIBuild.Fill(comp, 2);
		return comp;
	}
}
