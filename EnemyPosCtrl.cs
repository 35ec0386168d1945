/*
 * Hands out spawn points. Enemies get random navmesh points around a mission area, each kept at
 * least 1.5 units from every point already handed out. Police get one of the police spawn points
 * whose distance to the player falls inside a band; when none fits, they get a point on a circle
 * around the player. Every enemy point returned is recorded until ClearHasEnemy empties the
 * record, so callers should clear it between waves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人出生位置: 在任务区域(ScenePosCtrl给出的位置)周围找导航网格上没有被占用的点;
/// 警察从离玩家不远不近的警察出生点(子物体)出来.
/// </summary>
public class EnemyPosCtrl : MonoBehaviour
{
	static EnemyPosCtrl instance;

	//警察出生点
	public List<Transform> listPolicePos = new List<Transform>();

	//已经出生了敌人的位置
	private List<Vector3> listHasEnemyPos = new List<Vector3>();
	//两个敌人之间的最小距离
	private const float MinEnemyDistance = 1.5f;

	/// <summary>
	/// 场景没有放置时, 生成一个(没有警察出生点, 警察在玩家周围出生).
	/// </summary>
	public static EnemyPosCtrl GetInstance()
	{
		if (instance == null)
		{
			instance = new GameObject("EnemyPosCtrl").AddComponent<EnemyPosCtrl>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		// Children are collected only when the inspector left the list empty, so a list filled by
		// hand is kept as it was set.
		if (listPolicePos.Count == 0)
		{
			foreach (Transform child in transform)
			{
				listPolicePos.Add(child);
			}
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void ClearHasEnemy()
	{
		listHasEnemyPos.Clear();
	}

	/// <summary>
	/// 区域内的一个出生点: 动物散得更开.
	/// </summary>
	public Vector3 GetEnemyBurnPos(ModelBonesType modelType, ScenePosType posType)
	{
		// Without a ScenePosCtrl, or without a position for posType, the search centres on the
		// world origin.
		Vector3 center = Vector3.zero;
		if (ScenePosCtrl.GetInstance() != null)
		{
			Transform scenePos = ScenePosCtrl.GetInstance().GetScenePos(posType);
			if (scenePos != null)
			{
				center = scenePos.position;
			}
		}
		float radius = 4f;
		switch (modelType)
		{
			case ModelBonesType.Cheetah:
			case ModelBonesType.Bear:
			case ModelBonesType.Wolf:
			case ModelBonesType.Deer:
			case ModelBonesType.Fox:
			case ModelBonesType.Horse:
				radius = 8f;
				break;
		}
		Vector3 burnPos = center;
		// The search makes at most ten tries. If every sample misses the navmesh or lands within
		// 1.5 units of a used point, the centre itself is returned.
		for (int i = 0; i < 10; i++)
		{
			Vector2 offset = Random.insideUnitCircle * radius;
			Vector3 pos = center + new Vector3(offset.x, 0, offset.y);
			Vector3 samplePos = pos;
			if (!MathfVec.SampleNavMesh(pos, GameCtrl.NavMeshAllMask, ref samplePos, radius))
			{
				continue;
			}
			if (IsFree(samplePos))
			{
				burnPos = samplePos;
				break;
			}
		}
		// The chosen point is recorded even when it is the fallback centre, so later calls keep
		// their distance from it too.
		listHasEnemyPos.Add(burnPos);
		return burnPos;
	}

	private bool IsFree(Vector3 pos)
	{
		for (int i = 0; i < listHasEnemyPos.Count; i++)
		{
			// The comparison uses squared distances, so 1.5 becomes a threshold of 2.25 and no
			// square root is needed.
			if ((listHasEnemyPos[i] - pos).sqrMagnitude < MinEnemyDistance * MinEnemyDistance)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 警察出生点: 到玩家距离的平方在[minDisSqr, maxDisSqr]内的点, 没有则在玩家周围这个距离上.
	/// </summary>
	public Vector3 GetPoliceBurnPos(Vector3 playerPos, int minDisSqr, int maxDisSqr)
	{
		List<Transform> canUse = new List<Transform>();
		for (int i = 0; i < listPolicePos.Count; i++)
		{
			float dis = (listPolicePos[i].position - playerPos).sqrMagnitude;
			// Both bounds are squared distances: minDisSqr 100 and maxDisSqr 400 accept police
			// points between 10 and 20 units away. If min is larger than max, no point can match.
			if (dis >= minDisSqr && dis <= maxDisSqr)
			{
				canUse.Add(listPolicePos[i]);
			}
		}
		if (canUse.Count > 0)
		{
			return canUse[Random.Range(0, canUse.Count)].position;
		}
		Vector2 dir = Random.insideUnitCircle.normalized;
		// Normalising a near-zero random vector can give a zero vector. In that case the direction
		// falls back to Vector2.up, which becomes +z in the world.
		if (dir.sqrMagnitude < 0.5f)
		{
			dir = Vector2.up;
		}
		// The fallback distance is the square root of the mean of the two bounds: 100 and 400 give
		// the square root of 250, about 15.8 units.
		float distance = Mathf.Sqrt((minDisSqr + maxDisSqr) * 0.5f);
		Vector3 pos = playerPos + new Vector3(dir.x, 0, dir.y) * distance;
		// The point is moved toward the navmesh through the ref argument before it is returned.
		MathfVec.SampleNavMesh(ref pos, GameCtrl.NavMeshAllMask);
		return pos;
	}
}
