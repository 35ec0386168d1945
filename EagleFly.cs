/*
 * Flies an object endlessly between random points inside the box spanned by the two corners given
 * to Init, and nothing moves before Init. Each frame it turns toward the current target by at most
 * turnSpeed degrees per second and moves forward, so it arcs instead of heading straight there.
 */
using UnityEngine;

/// <summary>
/// 天上的鹰: 在左下和右上两点围成的区域内, 一个接一个地飞向随机的点.
/// </summary>
public class EagleFly : MonoBehaviour
{
	public float speed = 6f;
	public float turnSpeed = 90f;

	private Vector3 leftDown;
	private Vector3 rightTop;
	private Vector3 target;
	private bool init = false;

	public void Init(Vector3 _leftDown, Vector3 _rightTop)
	{
		leftDown = _leftDown;
		rightTop = _rightTop;
		transform.position = RandomPoint();
		target = RandomPoint();
		init = true;
	}

	private Vector3 RandomPoint()
	{
		return new Vector3(Random.Range(leftDown.x, rightTop.x), Random.Range(leftDown.y, rightTop.y), Random.Range(leftDown.z, rightTop.z));
	}

	void Update()
	{
		if (!init)
		{
			return;
		}
		Vector3 toTarget = target - transform.position;
		// A squared distance below 1 means the target is within 1 unit; it then counts as reached
		// and a new random point is chosen.
		if (toTarget.sqrMagnitude < 1f)
		{
			target = RandomPoint();
			return;
		}
		Quaternion look = Quaternion.LookRotation(toTarget);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, look, turnSpeed * Time.deltaTime);
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
