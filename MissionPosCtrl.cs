/*
 * Resolves scene positions by name. FindPos builds a name cache from missionPositions on first
 * use, then falls back to searching every child, inactive ones included. The three getters chain
 * their fallbacks from camera to player to the base position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景中任务用到的位置：每个位置是本物体下的一个子物体，名字为 ScenePosType 的名字；
/// 重玩任务时主角与相机的位置为 名字_Player 与 名字_Camera（没有时用任务位置本身）
/// </summary>
public class MissionPosCtrl : MonoInstance<MissionPosCtrl>
{
	public List<Transform> missionPositions = new List<Transform>();

	Dictionary<string, Transform> m_dPositions = null;

	public static MissionPosCtrl GetInstance()
	{
		return MonoInstance<MissionPosCtrl>.instance;
	}

	Transform FindPos(string posName)
	{
		if (m_dPositions == null)
		{
			m_dPositions = new Dictionary<string, Transform>();
			for (int i = 0; i < missionPositions.Count; i++)
			{
				if (missionPositions[i] != null)
				{
					// A later list entry with the same name replaces an earlier one.
					m_dPositions[missionPositions[i].name] = missionPositions[i];
				}
			}
		}
		Transform trans = null;
		if (m_dPositions.TryGetValue(posName, out trans) && trans != null)
		{
			return trans;
		}
		foreach (Transform child in GetComponentsInChildren<Transform>(true))
		{
			if (child.name == posName)
			{
				// Hits from the child search are cached, but misses are not, so a missing name
				// rescans the children on each call.
				m_dPositions[posName] = child;
				return child;
			}
		}
		return null;
	}

	public Transform GetMissionPosition(ScenePosType scenePosType)
	{
		Transform trans = FindPos(scenePosType.ToString());
		if (trans == null)
		{
			Debug.Log("MissionPosCtrl: no position " + scenePosType.ToString());
		}
		return trans;
	}

	public Transform GetMissionPlayerPos(ScenePosType scenePosType)
	{
		Transform trans = FindPos(scenePosType.ToString() + "_Player");
		return trans != null ? trans : GetMissionPosition(scenePosType);
	}

	public Transform GetMissionCamPos(ScenePosType scenePosType)
	{
		Transform trans = FindPos(scenePosType.ToString() + "_Camera");
		// For a type X it tries X_Camera, then X_Player, then X, and only the last step logs when
		// nothing is found.
		return trans != null ? trans : GetMissionPlayerPos(scenePosType);
	}
}
