/*
 * Keeps one hint icon on the mini-map circle: each frame an active icon projects its world
 * position into the circle and scales it by the radius.
 */
using UnityEngine;

//小地图上的一个提示图标
public class UI_MiniMap_Icon : MonoBehaviour
{
	public MiniMapHintsType hintsType;
	public Transform followTarget;
	public Vector3 targetPosition;
	public int ID = -1;
	public bool isActive = true;

	//小地图圆的半径（界面坐标）
	public float miniMapRadius = 60f;

	public void Init(MiniMapHintsParam param)
	{
		hintsType = param.hintsType;
		followTarget = param.followTarget;
		targetPosition = param.targetPosition;
		ID = param.ID;
		isActive = true;
	}

	public Vector3 GetWorldPosition()
	{
		// The followed transform's position is cached, so after it is destroyed the icon keeps its
		// last known spot.
		if(followTarget != null){
			targetPosition = followTarget.position;
		}
		return targetPosition;
	}

	//世界坐标投影到小地图的圆里
	public void UpdatePos()
	{
		if(MiniMapCtrl.Instance == null){
			return;
		}
		Vector3 pos = MiniMapCtrl.Instance.GetMiniMapCircleRelativePos(GetWorldPosition());
		// World x and z become UI x and y: relative (0.5, _, -1) with radius 60 gives (30, -60).
		transform.localPosition = new Vector3(pos.x, pos.z, 0f) * miniMapRadius;
	}

	void Update()
	{
		if(isActive){
			UpdatePos();
		}
	}
}
