/*
 * Two plain carriers. One hands the minimap view its render texture, camera transform and hint
 * toggle. The other describes one hint icon, placed at a fixed position or on a followed
 * transform.
 */
using UnityEngine;

//小地图界面显示参数
public class MiniMapUIParam
{
	public RenderTexture renderTexture;
	public Transform miniCameraTrans;
	public bool showHints;

	public MiniMapUIParam(RenderTexture _renderTexture, Transform _miniCameraTrans, bool _showHints)
	{
		renderTexture = _renderTexture;
		miniCameraTrans = _miniCameraTrans;
		showHints = _showHints;
	}
}

//小地图提示图标的参数：固定位置或跟随物体，任务图标带任务ID
public class MiniMapHintsParam
{
	public MiniMapHintsType hintsType;
	public Vector3 targetPosition;
	public Transform followTarget;
	/// <summary>
	/// Only the three-argument constructor sets ID; the other two leave it at -1.
	/// </summary>
	public int ID = -1;

	public MiniMapHintsParam(MiniMapHintsType _hintsType, Vector3 _targetPosition)
	{
		hintsType = _hintsType;
		targetPosition = _targetPosition;
	}

	public MiniMapHintsParam(MiniMapHintsType _hintsType, Transform _followTarget)
	{
		hintsType = _hintsType;
		followTarget = _followTarget;
		// targetPosition starts at the followed object's current position, and with a null target
		// it stays the zero vector.
		if(_followTarget != null){
			targetPosition = _followTarget.position;
		}
	}

	public MiniMapHintsParam(MiniMapHintsType _hintsType, Vector3 _targetPosition, int _ID)
	{
		hintsType = _hintsType;
		targetPosition = _targetPosition;
		ID = _ID;
	}
}
