/*
 * Each frame after animation, fills linePoints in the order left bridle point, middle point, right
 * bridle point.
 */
using UnityEngine;

/// <summary>
/// 马的缰绳: 从马头两侧的缰绳点连到骑手的手(或目标点); 美术缺失, 只记下线的各点.
/// 挂在马模型的子物体上, 开始时把自己交给马的Player.
/// </summary>
public class LinerHorse : MonoBehaviour
{
	public Player horse;
	public Transform target;
	[HideInInspector]
	public Vector3[] linePoints = new Vector3[3];

	void Start()
	{
		if (horse == null && transform.parent != null)
		{
			horse = transform.parent.GetComponent<Player>();
		}
		// Only the first LinerHorse to start claims the horse's bridgeRenderer slot, and Start
		// looks only at the direct parent; later ones leave the slot alone.
		if (horse != null && horse.bridgeRenderer == null)
		{
			horse.bridgeRenderer = this;
		}
	}

	/// <summary>
	/// 缰绳拉向的目标(null为马自己的缰绳点).
	/// </summary>
	public void SetTransform(Transform _target)
	{
		target = _target;
	}

	void LateUpdate()
	{
		if (horse == null || horse.LBrideTransform == null || horse.RBrideTransform == null)
		{
			return;
		}
		linePoints[0] = horse.LBrideTransform.position;
		linePoints[2] = horse.RBrideTransform.position;
		// With no target the middle point is the midpoint of the two bridle points; for example,
		// (0,1,0) and (2,1,0) give (1,1,0).
		linePoints[1] = target != null ? target.position : (linePoints[0] + linePoints[2]) * 0.5f;
	}
}
