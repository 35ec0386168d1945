/*
 * Tags a collider with its owning ShootTarget and the body part it counts as.
 */
using UnityEngine;

public class ShootTargetCollider : MonoBehaviour {
	
	public ShootTarget shootTarget;
	public ColliderBodyParts part;

}
