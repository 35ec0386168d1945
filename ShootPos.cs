/*
 * Marks one firing spot; ShootPosCtrl sets hasEnemy when it gives the spot to an enemy.
 */
using UnityEngine;

public class ShootPos : MonoBehaviour
{
	public ShootPosType posType; 
	[HideInInspector]
	public bool hasEnemy;
	
	public Vector3 GetPosition()
	{
		return transform.position;
	}
}
