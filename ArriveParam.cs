/*
 * Bundles the destination, deceleration, speed type and speed of an arrive movement into one
 * object.
 */
using UnityEngine;

/// <summary>
/// 到达(Arrive)移动的参数.
/// </summary>
public class ArriveParam
{
	public Vector3 destination;
	public Deceleration deceleration;
	public SpeedType speedType;
	public float speed;

	public ArriveParam(Vector3 destination, Deceleration deceleration, SpeedType speedType, float speed)
	{
		this.destination = destination;
		this.deceleration = deceleration;
		this.speedType = speedType;
		this.speed = speed;
	}
}
