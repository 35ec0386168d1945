/*
 * Chooses firing spots for enemies from ShootPos markers and answers line-of-sight questions about
 * the player. UpdateCanShootPos keeps only the markers 1 to 30 m from the player. GetBestShootPos
 * and GetEscapePos score that filtered list, rebuilding it first when it is empty. A chosen marker
 * gets hasEnemy set so later searches skip it. The claim is released only when GetEscapePos moves
 * it or ClearHasEnemy resets all markers. Every raycast uses GameCtrl.EnemyGunMask and counts as a
 * clear line only when its first hit is on the player layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootPosCtrl : MonoBehaviour
{
	public List<ShootPos> listShootPos;
	public List<ShootPos> listCanShootPos;

	/// <summary>
	/// These are squared distances: 1 and 900 limit candidates to 1–30 m from the player, and
	/// flexMaxDisSqr is 20 m, used by CanEnemyShootPlayerWhenRunning.
	/// </summary>
	private float MinDisSqr = 1f;
	private float MaxDisSqr = 900f;
	private float flexMaxDisSqr = 400f;

	/// <summary>
	/// Score weights: GetBestShootPos can reach 0.3 + 0.4 + 0.3 + 0.3 = 1.3, while GetEscapePos
	/// uses only distToEnemy, so its best score is 0.3.
	/// </summary>
	private float distToEnemy = 0.3f;
	private float distToMy = 0.4f;
	private float betweenEnemyAndMy = 0.3f;
	private float canAvoidScore = 0.3f;
	
	/// <summary>
	/// Squared 30 m and 15 m: nearness to enemyPosition scores nothing at 30 m or beyond, and
	/// distance from myPosition scores highest at exactly 15 m.
	/// </summary>
	private float toEnemyMaxDis = 30 * 30;
	private float toMyBestDis = 15 * 15;
	
	static ShootPosCtrl instance; 
	
	public static ShootPosCtrl GetInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
	}
	
	public void ClearHasEnemy()
	{
		for(int i = 0; i < listShootPos.Count; i++)
		{
			listShootPos[i].hasEnemy = false;
		}
	}
	
	public void UpdateCanShootPos(Vector3 playerPos)
	{
		listCanShootPos.Clear();
		float dis = 0;
		for(int i = 0; i < listShootPos.Count; i++)
		{
			dis = (playerPos - listShootPos[i].transform.position).sqrMagnitude;
			if(dis <= MaxDisSqr && dis >= MinDisSqr)
			{
				listCanShootPos.Add(listShootPos[i]);
			}
		}
	}
	
	public bool GetEscapePos(Vector3 enemyPosition, Vector3 myPosition, ref ShootPos shootPosRef)
	{
		// Refreshes the list around the controlled player only when nothing is cached; if it is
		// still empty afterwards the method returns false.
		if(listCanShootPos.Count <= 0)
		{
			UpdateCanShootPos(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
		}
		
		enemyPosition.y = 0;
		myPosition.y = 0;
		// max starts at 0 and the test is strictly greater, so a marker 30 m or more from
		// enemyPosition scores 0 and is never chosen.
		float max = 0;
		int maxIndex = -1;
		Vector3 myNeckPos = GameCtrl.GetInstance().myPlayer.Neck.position;
		RaycastHit hitInfo = new RaycastHit();
		for(int i = 0; i < listCanShootPos.Count; i++)
		{
			float cur = 0;
			if(listCanShootPos[i].hasEnemy)
			{
				continue;
			}

			// 射线检测
			Vector3 shootPosition = listCanShootPos[i].GetPosition();
			Vector3 raycastOrigin = shootPosition + new Vector3(0, 1.5f, 0);
			// The reverse of GetBestShootPos: a marker is rejected when a ray from 1.5 m above it
			// first hits the player, so an escape spot must be out of the player's sight.
			if(Physics.Raycast(raycastOrigin, myNeckPos - raycastOrigin, out hitInfo, 100, GameCtrl.EnemyGunMask))
			{
				if(hitInfo.collider.gameObject.layer == GameCtrl.PlayerLayer)
				{
					continue;
				}
			}
			
			Vector3 shootPos = listCanShootPos[i].transform.position;
			shootPos.y = 0;
			float disSqr = (shootPos - enemyPosition).sqrMagnitude;
			// Example: 15 m away gives disSqr 225, so 1 - 225/900 = 0.75, and 0.75 × 0.3 = 0.225.
			float value = Mathf.Clamp01(1f - disSqr/toEnemyMaxDis);
			cur += value * distToEnemy;
			
			if(cur > max)
			{
				max = cur;
				maxIndex = i;
			}
		}
		
		if(maxIndex >= 0)
		{
			// Frees the caller's previous marker before claiming the new one; on failure the
			// reference and the flags stay unchanged.
			if(shootPosRef != null)
			{
				shootPosRef.hasEnemy = false;
			}
			listCanShootPos[maxIndex].hasEnemy = true;
			shootPosRef = listCanShootPos[maxIndex];
			return true;
		}
		
		return false;
	}
	
	public ShootPos GetBestShootPos(Vector3 enemyPosition, Vector3 myPosition)
	{
		if(listCanShootPos.Count <= 0)
		{
			UpdateCanShootPos(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition());
		}
		
		enemyPosition.y = 0;
		myPosition.y = 0;
		float max = -1f;
		int maxIndex = -1;
		Vector3 myNeckPos = GameCtrl.GetInstance().myPlayer.Neck.position;
		RaycastHit hitInfo = new RaycastHit();
		for(int i = 0; i < listCanShootPos.Count; i++)
		{
			float cur = 0;
			if(listCanShootPos[i].hasEnemy)
			{
				continue;
			}
			
			// 射线检测
			Vector3 shootPosition = listCanShootPos[i].GetPosition();
			Vector3 raycastOrigin = shootPosition + new Vector3(0, 1.5f, 0);
			// Rejects a marker when the ray from standing height meets something other than the
			// player first; a ray that hits nothing still lets the marker through.
			if(Physics.Raycast(raycastOrigin, myNeckPos - raycastOrigin, out hitInfo, 100, GameCtrl.EnemyGunMask))
			{
				if(hitInfo.collider.gameObject.layer != GameCtrl.PlayerLayer)
				{
					continue;
				}
			}
			
			// A second ray from 0.5 m that is blocked means there is low cover to crouch behind,
			// worth canAvoidScore.
			raycastOrigin = shootPosition + new Vector3(0, 0.5f, 0);
			if(Physics.Raycast(raycastOrigin, myNeckPos - raycastOrigin, out hitInfo, 300, GameCtrl.EnemyGunMask)
				&& hitInfo.collider.gameObject.layer != GameCtrl.PlayerLayer)
			{
				cur += canAvoidScore;
			}
			
			Vector3 shootPos = listCanShootPos[i].transform.position;
			shootPos.y = 0;
			Vector3 dirMyToHere = shootPos - myPosition;
			Vector3 dirMyToEnemy = enemyPosition - myPosition;
			// Dot product of the two flat directions, clamped to 0..1: markers toward
			// enemyPosition earn up to 0.3, while markers to the side or behind earn 0.
			float value1 = Mathf.Clamp01(Vector3.Dot(dirMyToHere.normalized, dirMyToEnemy.normalized));
			cur += value1 * betweenEnemyAndMy;
			
			float disSqr = (shootPos - enemyPosition).sqrMagnitude;
			float value2 = Mathf.Clamp01(1f - disSqr/toEnemyMaxDis);
			cur += value2 * distToEnemy;
			
			float MyDis = dirMyToHere.sqrMagnitude;
			// Peaks at 1 at 15 m: 10 m gives 100/225 ≈ 0.44, about 17.3 m gives 1 - 75/225 ≈ 0.67,
			// and 21.2 m or more gives 0.
			float value3 = MyDis <= toMyBestDis ? MyDis/toMyBestDis : 
												  Mathf.Clamp01(1f - (MyDis - toMyBestDis)/toMyBestDis);
			cur += value3 * distToMy;
			
			if(cur > max)
			{
				max = cur;
				maxIndex = i;
			}
		}
		if(maxIndex < 0)
		{
			return null;
		}
		listCanShootPos[maxIndex].hasEnemy = true;
		return listCanShootPos[maxIndex];
	}
	
	public bool NeedChanggeShootPos(Vector3 neckPos, Vector3 enemyPos, Player myPlayer)
	{
		RaycastHit hitInfo = new RaycastHit();
		Vector3 myPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
		
		if((myPos - enemyPos).sqrMagnitude > MaxDisSqr)
		{
			return true;
		}
		
		// Within 30 m, a change is needed unless the ray from neckPos reaches the player first; a
		// ray that hits nothing also calls for a change.
		if(Physics.Raycast(neckPos, myPlayer.Neck.position - neckPos, out hitInfo, 300, GameCtrl.EnemyGunMask))
		{
			return hitInfo.collider.gameObject.layer != GameCtrl.PlayerLayer;
		}
		
		return true;
	}
	
	public bool CanEnemyShootPlayerWhenRunning(Player enemyPlayer, Player myPlayer)
	{
		RaycastHit hitInfo = new RaycastHit();
		Vector3 neckPos = enemyPlayer.Neck.position;
		Vector3 myPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
		Vector3 enemyPos = enemyPlayer.GetPosition();
		
		if((myPos - enemyPos).sqrMagnitude > flexMaxDisSqr)
		{
			return false;
		}
		
		if(Physics.Raycast(neckPos, myPlayer.Neck.position - neckPos, out hitInfo, 300, GameCtrl.EnemyGunMask))
		{
			return hitInfo.collider.gameObject.layer == GameCtrl.PlayerLayer;
		}
		
		return false;
	}
	
	public bool CanSquattDown(Player enemyPlayer, Player myPlayer)
	{
		RaycastHit hitInfo = new RaycastHit();
		Vector3 raycastOrigin = enemyPlayer.GetPosition() + new Vector3(0, 0.5f, 0);
		// Casts from 0.5 m above the enemy toward the player's upper body: crouching is allowed
		// only when something else blocks this low line, and no hit gives false.
		if(Physics.Raycast(raycastOrigin, myPlayer.UpHalfBody.position - raycastOrigin, out hitInfo, 300, GameCtrl.EnemyGunMask))
		{
			return hitInfo.collider.gameObject.layer != GameCtrl.PlayerLayer;
		}
		return false;
	}
}
