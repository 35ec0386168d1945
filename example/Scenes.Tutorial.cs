// Scene-table part of the tutorial: NoviceVillage's tutorial places, in a line ahead of where a new player
// stands (the burn place at the origin, facing +z): the first mark, the bandit, the town the player rides to, and the
// walk into town.
using UnityEngine;

public static partial class Scenes
{
	static void TutorialPlaces()
	{
		// FindChild gives null for a missing type, and the line that uses it then throws.
		Transform pos = s_built.Find(go => go.name == "MissionPosCtrl").transform;
		// All the places lie along +z: the mark at 10 m, the bandit 5 m beyond it, the ride to 80
		// m, then a 10 m walk from 90 to 100.
		pos.FindChild(ScenePosType.NV_TutorialMoveTarget1.ToString()).position = new Vector3(0f, 0f, 10f);
		pos.FindChild(ScenePosType.NV_TutorialEnemyBurnPos1.ToString()).position = new Vector3(0f, 0f, 15f);
		pos.FindChild(ScenePosType.NV_TutorialRunTarget2.ToString()).position = new Vector3(0f, 0f, 80f);
		pos.FindChild(ScenePosType.NV_TutorialPlayerWalkFrom.ToString()).position = new Vector3(0f, 0f, 90f);
		pos.FindChild(ScenePosType.NV_TutorialPlayerWalkTo.ToString()).position = new Vector3(0f, 0f, 100f);
	}
}
