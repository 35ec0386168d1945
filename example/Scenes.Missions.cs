// The scene table's places for the missions. In NoviceVillage the receive places that the missions' data
// use beyond the first ones (NV_GoodsDropA-C, NV_StableGroomB) and the exits to the Bar and the Canyon stand near the
// start. The outer scenes (Canyon, Cell, Forest, Mine, Cemetery), where the missions send the player to fight, find or
// arrive, are small: their mission places on a ring of 12 m round the centre, their exits on a ring of 24 m.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Only NoviceVillage gets fixed places; the Bar keeps the table's own, and every other prefix
	/// is laid out on rings, whatever the scene.
	/// </summary>
	static void MissionPlaces(string posPrefix, GameObject missionPos, GameObject inOut)
	{
		if (posPrefix == "NV_")
		{
			Place(missionPos, ScenePosType.NV_GoodsDropA, new Vector3(14f, 0f, -14f));
			Place(missionPos, ScenePosType.NV_GoodsDropB, new Vector3(-14f, 0f, -14f));
			Place(missionPos, ScenePosType.NV_GoodsDropC, new Vector3(-16f, 0f, 16f));
			Place(missionPos, ScenePosType.NV_StableGroomB, new Vector3(16f, 0f, 16f));
			inOut.transform.FindChild(SceneInOutType.ToBar.ToString()).position = new Vector3(-25f, 0f, 25f);
			inOut.transform.FindChild(SceneInOutType.ToCanyon.ToString()).position = new Vector3(25f, 0f, -25f);
			return;
		}
		if (posPrefix == "Bar_")
		{
			return;
		}
		Ring(missionPos.transform, 12f, 0f);
		Ring(inOut.transform, 24f, 180f); // the first exit faces the first place (in the Cell, the captive) across the centre
	}

	/// <summary>A game's giver stands at the game's mission place (one object for both, so a replay starts beside him), at the offset from the game's place.</summary>
	static Transform Giver(GameObject game, ScenePosType type, Vector3 offset)
	{
		// FindChild gives null for a type with no child of that name, and the next line then
		// throws. The place itself is moved and returned.
		Transform place = s_built.Find(g => g.name == "MissionPosCtrl").transform.FindChild(type.ToString());
		place.position = game.transform.position + offset;
		return place;
	}

	static void Place(GameObject missionPos, ScenePosType type, Vector3 position)
	{
		missionPos.transform.FindChild(type.ToString()).position = position;
	}

	static void Ring(Transform parent, float radius, float start)
	{
		int n = parent.childCount;
		for (int k = 0; k < n; k++)
		{
			// Rotating (0, 0, r) about y by a puts the child at (r·sin a, 0, r·cos a): 4 children
			// from start 0 stand at +z, +x, -z, -x. 360f keeps the division in floats, and with no
			// children nothing moves.
			parent.GetChild(k).position = Quaternion.Euler(0f, start + 360f * k / n, 0f) * new Vector3(0f, 0f, radius);
		}
	}
}
