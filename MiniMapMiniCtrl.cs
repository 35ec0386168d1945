/*
 * Keeps a small map camera over a tracked object, converting its world position into map space
 * each frame and turning the view with the tracking camera's yaw. It also draws path lines in map
 * space. Update does nothing until Show supplies the tracked transforms.
 */
using UnityEngine;

public class MiniMapMiniCtrl : MonoBehaviour {
    //小地图控制器
    public MiniMapCtrl miniMapCtrl;
    public RenderToTexture renderToTexture;
    //小摄像机
    public GameObject miniCameraObj;
    public Transform miniCameraTrans;
    public Camera miniCamera;


    //追踪人物
    private Transform tragetTrans;
    //追踪人物摄像机
    private Transform targetCamera;

    //小摄像机移动速度
    public float CameraMoveSpeed = 4f;

    public PathLine MapPaths;
    public Transform pathY;
	void Update () {
        if (tragetTrans != null)
        {
            // Eases toward the target's map position at the camera's own current height, so its
            // altitude never changes.
            miniCameraTrans.position = Vector3.Slerp(miniCameraTrans.position, miniMapCtrl.WorldPos2MapPos(tragetTrans.position, miniCameraTrans.position.y), CameraMoveSpeed * Time.deltaTime);
            // Rolls the view by the negated yaw, so the map turns as the followed camera turns.
            miniCamera.transform.localRotation = Quaternion.Euler(0, 0, -(targetCamera.rotation * miniMapCtrl.peopleRotation).eulerAngles.y);
        }
	}

    public void Show(Transform _tragetTrans,Transform _targetCamera)
    {
        tragetTrans = _tragetTrans;
        targetCamera = _targetCamera;
        gameObject.SetActiveRecursively(true);
        // Snaps into place at once, so the first frame shows no slide from an old position.
        miniCameraTrans.position = miniMapCtrl.WorldPos2MapPos(tragetTrans.position, miniCameraTrans.position.y);
        renderToTexture.Init();
    }

    //获取渲染到的贴图用于现实

    public RenderTexture GetRenderTexture()
    {
        return renderToTexture.GetRenderTexture();
    }

    #region 路径
    public void DrawPath(Vector3[] path)
    {
        Vector3[] objpath = new Vector3[path.Length];
        for(int i = 0;i<path.Length;i++)
        {
            // Every point is mapped at pathY's height, so the whole line lies on one plane.
            objpath[i] = miniMapCtrl.WorldPos2MapPos(path[i],pathY.position.y );
        }
        MapPaths.CreateEdge(pathY.position,objpath);
    }

    public void ClearPath()
    {
        MapPaths.ClearEdge();
    }
    #endregion
}
