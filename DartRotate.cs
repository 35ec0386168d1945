/*
 * While enabled, FixedUpdate multiplies the local rotation by rotationSpeed; StartRotate picks a
 * random y step from -15 to -8 degrees, EndRoate stops it, and Init also resets the local pose.
 */
using UnityEngine;

public class DartRotate : MonoBehaviour {
	public Quaternion rotationSpeed;
	private bool enableRotate;

	void FixedUpdate () {
		if(enableRotate)
		{
			this.transform.localRotation *= rotationSpeed;
		}
	}

	public void Init()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		enableRotate = false;
	}

	public void StartRotate()
	{
		rotationSpeed = Quaternion.Euler(0,Random.Range(-15f,-8f),0);
		enableRotate = true;
	}

	public void EndRoate()
	{
		enableRotate = false;
	}
}
