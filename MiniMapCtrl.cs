/*
 * Maps world positions onto a top-down map and switches between a camera-rendered mini map and a
 * full-screen map. Awake publishes the instance through a static property. Init records the
 * terrain corners and the matching map-image corners (the tunnel set in Mine), all flattened to y
 * = 0, and the projection helpers build on them. Init must therefore run before those helpers and
 * before SetPlayerInfo. Show enables the needed map objects and hands miniCtrl's render texture to
 * the common UI, while presses and drags are forwarded only in full-screen state.
 */
using UnityEngine;

public class MiniMapCtrl : MonoBehaviour 
{   	
	public MiniMapMiniCtrl miniCtrl;
	public MiniMapFullScreenCtrl fullScreenCtrl;
    /// <summary>
    /// 主地图
    /// </summary>
    public GameObject MapObj;
    /// <summary>
    /// 主地图隧道
    /// </summary>
    public GameObject MapObjTunnel;
    public GameObject MapPathObject;
    /// <summary>
    /// 小地图框中心点
    /// </summary>
	public Transform CircleCenter;//圆心
	/// <summary>
	/// 小地图框半径
	/// </summary>
	public Transform CircleEdge;//edge  -- circleedge
    /// <summary>
    /// 地图四个角坐标
    /// </summary>
    public Transform leftTopMapTrans, LeftDownMapTrans, RightTopMapTrans,RightDownMapTrans;
    /// <summary>
    /// 地图四个角坐标,隧道
    /// </summary>
    public Transform leftTopMapTrans_Tunnel, LeftDownMapTrans_Tunnel, RightTopMapTrans_Tunnel, RightDownMapTrans_Tunnel;
    /// <summary>
    /// Filled by Init from the corner transforms as they stand when it runs, with y set to 0.
    /// </summary>
    private Vector3 leftTopMapVec, leftDownMapVec, rightDownMapVec, rightTopMapVec;//地图贴图的四个顶点
    /// <summary>
    /// Terrain corners passed to Init, with y forced to 0.
    /// </summary>
    private Vector3 leftTopTer, leftDownTer, rightDownTer, rightTopTer;//Terrain四个顶点
    private Transform tragetTrans;
    private Transform targetCamera;
    [HideInInspector]
    public Quaternion peopleRotation = Quaternion.identity;//人的朝向
	/// <summary>
	/// Set by the last Show call. GetRenderTexture, OnPress and OnDrag branch on it.
	/// </summary>
	private MiniMapState miniMapState;	

	private static MiniMapCtrl instance;
	
	
	public static MiniMapCtrl Instance
	{
		get{
			return instance;
		       }
	}
	
	void Awake()
	{
		// The last MiniMapCtrl to wake replaces any earlier instance.
		instance = this;	
	}
	/// <summary>
	/// 获取地图数据
	/// </summary>
	/// <param name="LeftTop_S">地形左上角</param>
	/// <param name="RightTop_S">地形右上角</param>
	/// <param name="LeftDown_S">地形左下角</param>
	/// <param name="RightDown_S">地形右下角</param>
	public void Init(Vector3 LeftTop_S, Vector3 RightTop_S, Vector3 LeftDown_S, Vector3 RightDown_S)
	{
		{
			// Mine uses the tunnel corner set and every other scene uses the main set. Show makes
			// the same choice when picking which map object to enable.
			GameScenes scene=GameSceneCtrl.GetCurrentScene();
			switch(scene)
			{
				case GameScenes.Mine:
				{
					leftTopMapVec = leftTopMapTrans_Tunnel.position;
					leftDownMapVec = LeftDownMapTrans_Tunnel.position;
					rightDownMapVec = RightDownMapTrans_Tunnel.position;
					rightTopMapVec = RightTopMapTrans_Tunnel.position;
					break;
				}
				default:
				{
					leftTopMapVec = leftTopMapTrans.position;
					leftDownMapVec = LeftDownMapTrans.position;
					rightDownMapVec = RightDownMapTrans.position;
					rightTopMapVec = RightTopMapTrans.position;
					break;
				}
			}
		}
        // Zeroing y keeps all mapping math on the XZ plane, so height never shifts a map position.
        leftTopMapVec.y = 0;
        leftDownMapVec.y = 0;
        rightDownMapVec.y = 0;
        rightTopMapVec.y = 0;

        leftTopTer = LeftTop_S;
        leftTopTer.y = 0;
        leftDownTer = LeftDown_S;
        leftDownTer.y = 0;
        rightTopTer = RightTop_S;
        rightTopTer.y = 0;
        rightDownTer = RightDown_S;
        rightDownTer.y = 0;		
	}
    /// <summary>
    /// 获取目标对象和摄像机 -- 任何时候调用都会判断是否获取方向
    /// </summary>
    /// <param name="_targetTrans"></param>
    /// <param name="_targetCam"></param>
    public void SetPlayerInfo(Transform _targetTrans, Transform _targetCam)
    {
        tragetTrans = _targetTrans;
        targetCamera = _targetCam;
        // The orientation is built from the terrain corners, so Init must already have run.
        peopleRotation = GetPeopleRotate();
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiMapCtrl.SetPlayerInfo(_targetTrans,peopleRotation);
    }

	/// <summary>
	/// 设置显示
	/// </summary>
	/// <param name="state"></param>
	public void Show(MiniMapState state)
	{
		 
        // Turning the whole hierarchy off and then only the root back on leaves every child
        // disabled. Each case re-enables just what it needs, and Null leaves only the root active.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;
		miniMapState=state;
		switch(state)
		{
        case MiniMapState.Null:
            break;               
        case MiniMapState.MiniMapWithoutHints:
                MapPathObject.SetActiveRecursively(true);
                GameScenes scene0 = GameSceneCtrl.GetCurrentScene();
                if (scene0 == GameScenes.Mine)
                {
                    MapObjTunnel.SetActiveRecursively(true);
                }
                else
                {
     
                    MapObj.SetActiveRecursively(true);
                }
                	
                
				miniCtrl.Show(tragetTrans,targetCamera);
				// The only difference from the hinted case below is the final flag passed in
				// MiniMapUIParam.
				UI_Manage.GetInstance().uiCommon.Show(UICommonType.UIMiniMap, new MiniMapUIParam(miniCtrl.GetRenderTexture(),
                    miniCtrl.miniCamera.transform, false));
				break;
		case MiniMapState.MiniMapWithHints:		
			MapPathObject.SetActiveRecursively(true);
            GameScenes scene1 = GameSceneCtrl.GetCurrentScene();
            if (scene1 == GameScenes.Mine)
            {
                MapObjTunnel.SetActiveRecursively(true);
            }
            else
            {
                
                MapObj.SetActiveRecursively(true);
            }
			miniCtrl.Show(tragetTrans,targetCamera);
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.UIMiniMap, new MiniMapUIParam(miniCtrl.GetRenderTexture(), 
                miniCtrl.miniCamera.transform, true));
				break;
		case MiniMapState.FullScreenMap:
                // The full-screen case clears the drawn path first and does not show the mini map
                // UI.
                ClearPath();
                MapPathObject.SetActiveRecursively(true);
                if (GameSceneCtrl.GetCurrentScene() == GameScenes.Mine)
                {
                    MapObjTunnel.SetActiveRecursively(true);
                }
                else
                {
                    MapObj.SetActiveRecursively(true);
                }
				fullScreenCtrl.Show();
                
				break;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
		
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.UIMiniMap);
	}

    /// <summary>
    /// 任何ui的世界坐标计算在地图上的相对位置
    /// </summary>
    /// <param name="targetPosition"></param>
    /// <param name="targetY"></param>
    /// <returns></returns>
    public Vector3 WorldPos2MapPos(Vector3 targetPosition,float targetY)
    {
        // Treats the terrain's left edge (a) and bottom edge (b) as axes. s and t are the
        // fractions of c along each, and the same fractions are applied to the map edges d and e.
        // Example: leftDown (0,0,0), leftTop (0,0,100), rightDown (200,0,0) and a point (50,y,25)
        // give s = 2500/10000 = 0.25 and t = 10000/40000 = 0.25. The result is exact only when a
        // and b are perpendicular, and a zero-length edge makes the division undefined.
        Vector3 pos = targetPosition; pos.y = 0;
        Vector3 a = leftTopTer - leftDownTer;
        Vector3 b = rightDownTer - leftDownTer;
        Vector3 c = pos - leftDownTer;
        float s = Vector3.Dot(a, c) / a.sqrMagnitude;
        float t = Vector3.Dot(b, c) / b.sqrMagnitude;
        Vector3 d = leftTopMapVec - leftDownMapVec;
        Vector3 e = rightDownMapVec - leftDownMapVec;
        Vector3 res = (s * d + t * e + leftDownMapVec);
        res.y = targetY;
        return res;
    }

    public Vector3 GetMiniMapCircleRelativePos(Vector3 targetPosition)
    {
        Vector3 res = WorldPos2MapPos(targetPosition,0f);
        Vector3 center = CircleCenter.position;
        center.y = 0;
        res.y = 0;
        // The mini camera's orthographic size serves as the radius, and the distance is clamped to
        // it so the result has length at most 1. With r1 = 50, a point 25 away gives 0.5 and one
        // 80 away sits on the rim at 1. A point exactly at the centre gives zero.
        float r1 = miniCtrl.miniCamera.orthographicSize;
        float distance = (res - center).magnitude;
        distance = Mathf.Min(r1, distance);
        Vector3 miniMapPos = (res - center).normalized * distance / r1;
        // Rotated by the mini camera's z angle so the offset follows the turned mini map.
        miniMapPos = MathfVec.TurnVec3WithAngle(miniMapPos, miniCtrl.miniCamera.transform.localEulerAngles.z, RotatePlane.Y);
        return miniMapPos;
    }

    public Vector3 GetFullMapRelativePos(Vector3 targetPosition)
    {
        Vector3 res = WorldPos2MapPos(targetPosition, 0f);
        Vector3 center = fullScreenCtrl.mapCamera.transform.position;
        center.y = 0;
        res.y = 0;
        float r1 = fullScreenCtrl.mapCamera.orthographicSize;
        // Not clamped: dividing by the orthographic size gives values beyond ±1 for points outside
        // the camera's view.
        Vector3 resultPos = (res - center);
        Vector3 miniMapPos = resultPos / r1;
        return miniMapPos;
    }

	/// <summary>
	/// 返回MiniMap对应的RenderTexture
	/// </summary>
	/// <returns></returns>
	public RenderTexture GetRenderTexture()
	{
		// Null and any unlisted state return null.
		switch(miniMapState)
		{
		case MiniMapState.Null:
			return null;
		case MiniMapState.MiniMapWithHints:
		case MiniMapState.MiniMapWithoutHints:
			return miniCtrl.GetRenderTexture();
		case MiniMapState.FullScreenMap:
			return fullScreenCtrl.GetRenderTexture();
			
		}
		return null;
	}
	/// <summary>
	/// 响应按钮
	/// </summary>
	/// <param name="isDown"></param>
	public void OnPress(bool isDown)
	{
		// Presses are ignored unless the full-screen map is showing. In that state the map UI is
		// told it is being touched before the event is forwarded, and OnDrag below works the same
		// way.
		switch(miniMapState)
		{
		case MiniMapState.FullScreenMap:
            UI_Manage.GetInstance().uiMapCreator.IsTouchingMap();
			fullScreenCtrl.OnPress(isDown);
			break;
		}
	}
    /// <summary>
    /// 响应拖拽
    /// </summary>
    /// <param name="delta"></param>
	public void OnDrag(Vector2 delta)
	{
		switch(miniMapState)
		{
		case MiniMapState.FullScreenMap:
            UI_Manage.GetInstance().uiMapCreator.IsTouchingMap();
            fullScreenCtrl.OnDrag(delta);
			break;
		}
	}
    /// <summary>
    /// 获取人物朝向
    /// </summary>
    /// <returns></returns>
    public Quaternion GetPeopleRotate()
    {
        // Measures the angle between the terrain's left edge and world +Z and applies it about Y.
        Vector3 dir1 = leftTopTer - leftDownTer;//地形为世界坐标，只有y轴旋转
        Vector3 dir2 = new Vector3(0, 0, 1);
        float angle = MathfVec.GetAngleBetweenVec3(dir1, dir2);
        return Quaternion.Euler(0, angle, 0);
    }


    public void DrawPath(Vector3[] path)
    {
        miniCtrl.DrawPath(path);
    }
    public void ClearPath()
    {
        miniCtrl.ClearPath();
    }

    public void SetCameraPosAndField(MiniMapState type, Vector3 CamLocalPos, float CamFieldView)
    {
        // Only FullScreenMap is handled; other states change nothing.
        switch (type)
        {
            case MiniMapState.FullScreenMap:
                fullScreenCtrl.SetLocalPosAndField(CamLocalPos, CamFieldView);
                break;
        }
    }
}
