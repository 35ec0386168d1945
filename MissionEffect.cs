/*
 * Spins the object about its local Y and bobs it around the local position it had at Start. With
 * the defaults it turns once every 4 s and moves up to 0.2 above and below that position.
 */
using UnityEngine;

/// <summary>
/// 任务接取点的特效：标记缓慢旋转，上下浮动
/// </summary>
public class MissionEffect : MonoBehaviour
{
	public float rotateSpeed = 90f;
	public float floatHeight = 0.2f;
	public float floatSpeed = 2f;

	Vector3 m_dStartLocalPos;
	float m_fTime = 0f;

	void Start()
	{
		m_dStartLocalPos = transform.localPosition;
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		transform.Rotate(0f, rotateSpeed * Time.deltaTime, 0f);
		transform.localPosition = m_dStartLocalPos + new Vector3(0f, Mathf.Sin(m_fTime * floatSpeed) * floatHeight, 0f);
	}
}
