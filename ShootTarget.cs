/*
 * Wraps one practice target and drives its ShootTargetRotate: Init records the starting pose, and
 * SetMovePara picks where the target moves.
 */
using UnityEngine;

public class ShootTarget : MonoBehaviour {
	
	public Transform rootTarget;
	public Transform upperTarget;
	public Transform posA;
	public Transform posB;
	
	public ShootTargetRotate shootTargetRotate;
	public ShootTargetType shootTargetType = ShootTargetType.ahead;
	
	public void Init()
	{
		shootTargetRotate.Init(transform.position, transform.rotation);
	}
	
	public void SetMovePara(bool canMove, float MoveTime)
	{
		shootTargetRotate.shouldMove = canMove;
		if(canMove)
		{
			// Targets whose object name contains "_M" move toward posA or posB with even odds; all
			// others always move toward posB.
			if(this.gameObject.name.Contains("_M"))
			{
				if(Random.Range(0f, 1f) > 0.5f)
				{
					shootTargetRotate.SetMovingRange(posB.position, MoveTime);
				}
				else
				{
					shootTargetRotate.SetMovingRange(posA.position, MoveTime);
				}
			}
			else
				shootTargetRotate.SetMovingRange(posB.position, MoveTime);
			
		}
	}
	
	public void RoateToUp()
	{
		shootTargetRotate.RotateToUp();
	}
}
