/*
 * Drives the full-screen map camera from press and drag events. A one-finger drag moves a target
 * position, and a two-finger drag turns the change in finger spread into a new orthographic size.
 * Update eases the camera toward that target each frame. Show must run first, because it reads the
 * map corners into the bounds and centres the camera. LateUpdate clears the per-frame touch
 * samples that OnDrag collects.
 */
using UnityEngine;

/// <summary>
/// 地图全屏UI控制器
/// 负责地图的拖动等操作
/// </summary>
public class MiniMapFullScreenCtrl : MonoBehaviour
{
    //小地图控制器
    public MiniMapCtrl miniMapCtrl;

    //大摄像机
    public Camera mapCamera;
    public RenderToTexture renderToTexture;

    //大地图摄像机移动的边界
    public float minX, maxX, minZ, maxZ;
    /// <summary>
    /// Size range the camera settles back into when no finger is down. The scale range below is the
    /// wider limit allowed during a pinch: a pinch can reach 80, and the size is then eased back up
    /// to 100.
    /// </summary>
    public float normalMinSize = 100.0f;
    public float normalMaxSize = 274.0f;
    public float scaleMinSize = 80.0f;
    public float scaleMaxSize = 310.0f;

    //大摄像机移动范围的偏移量
    public float xOffset = 30f;
    public float zOffset = 30f;

    //大摄像机移动速度
    public float camMoveSpeed = 50f;
    //大摄像机插值速度
    public float SlerpSpeed = 50f;
    //地图缩放速度
    public float ScaleSpeed = 100f;

    /// <summary>
    /// Lerp factor per second used to ease the size back into the normal range after a pinch.
    /// </summary>
    public float ScaleRecoverSpeed = 1f;
    //大地图摄像机当前的目标位置
    private Vector3 TargetPos = Vector3.zero;

    /// <summary>
    /// Selects which branch of Update runs. OnPress sets it and Show resets it to Null.
    /// </summary>
    private MapMoveState mapMoveState;
    /// <summary>
    /// Positions from the first and second drag calls of one frame. A zero vector means that slot
    /// has not been sampled this frame.
    /// </summary>
    private Vector2[] TouchPoss = new Vector2[2];
    /// <summary>
    /// Number of OnDrag calls since the last LateUpdate, used to tell the first finger's drag from
    /// the second's.
    /// </summary>
    private int savedTouchCount;
    /// <summary>
    /// Finger distance at the previous pinch sample. A value of 0 means there is no baseline yet.
    /// </summary>
    private float previousDis;


    #region UI事件相应

    public void Show()
    {
        gameObject.SetActiveRecursively(true);

        //设置地图拖动区域边界值
        minX = miniMapCtrl.leftTopMapTrans.position.x;
        // The top-left corner gives min x and max z, and the bottom-right corner gives max x and
        // min z, so z grows toward the top of the map.
        maxZ = miniMapCtrl.leftTopMapTrans.position.z;
        maxX = miniMapCtrl.RightDownMapTrans.position.x;
        minZ = miniMapCtrl.RightDownMapTrans.position.z;

        //设置大摄像机的初始位置
        TargetPos = new Vector3((minX + maxX) / 2, mapCamera.transform.position.y, (minZ + maxZ) / 2);
        // Starts halfway through the normal range: with the defaults, (100 + 274) / 2 = 187.
        float initSize = (normalMinSize + normalMaxSize) / 2.0f;
        // Placed directly rather than eased, so the map opens already centred.
        mapCamera.transform.position = TargetPos;

        SetCameraSize(initSize);

        // Clears pinch state left from an earlier session, so the first distance measured is only
        // a baseline.
        previousDis = 0;
        TouchPoss[0] = Vector2.zero;
        TouchPoss[1] = Vector2.zero;

        mapMoveState = MapMoveState.Null;

    }
    #endregion

    void Update()
    {
        switch (mapMoveState)
        {
            case MapMoveState.Null:
                // With no finger down, a size outside the normal range is eased back toward the
                // nearer limit.
                if (mapCamera.orthographicSize < normalMinSize)
                {
                    mapCamera.orthographicSize = Mathf.Lerp(mapCamera.orthographicSize, normalMinSize, ScaleRecoverSpeed * RealTime.deltaTime);
                }
                if (mapCamera.orthographicSize > normalMaxSize)
                {
                    mapCamera.orthographicSize = Mathf.Lerp(mapCamera.orthographicSize, normalMaxSize, ScaleRecoverSpeed * RealTime.deltaTime);
                }
                // The target must stay at least one orthographic size from each edge. For example,
                // bounds 0..1000 at size 187 allow x from 187 to 813. This also takes back the
                // offset slack that a drag may have used.
                TargetPos.x = Mathf.Clamp(TargetPos.x, minX + mapCamera.orthographicSize, maxX - mapCamera.orthographicSize);
                TargetPos.z = Mathf.Clamp(TargetPos.z, minZ + mapCamera.orthographicSize, maxZ - mapCamera.orthographicSize);
                mapCamera.transform.position = Vector3.Slerp(mapCamera.transform.position, TargetPos, RealTime.deltaTime * SlerpSpeed / 3f);
                break;
            case MapMoveState.Scaling:
                // While pinching, the edge clamp is applied only when the size is below the normal
                // minimum.
                if (mapCamera.orthographicSize < normalMinSize)
                {
                    TargetPos.x = Mathf.Clamp(TargetPos.x, minX + mapCamera.orthographicSize, maxX - mapCamera.orthographicSize);
                    TargetPos.z = Mathf.Clamp(TargetPos.z, minZ + mapCamera.orthographicSize, maxZ - mapCamera.orthographicSize);
                }
                mapCamera.transform.position = Vector3.Slerp(mapCamera.transform.position, TargetPos, RealTime.deltaTime * SlerpSpeed / 3f);
                break;
            case MapMoveState.Moving:
                // Follows a drag three times faster than the other states, which divide SlerpSpeed
                // by 3.
                mapCamera.transform.position = Vector3.Slerp(mapCamera.transform.position, TargetPos, RealTime.deltaTime * SlerpSpeed);
                break;
        }
    }

    #region UI事件相应（按压滑动）
    public void OnPress(bool isDown)
    {
        if (isDown)
        {
            // One finger starts a pan, and two or more start a pinch.
            if(UICamera.touchCount<2)
            {
                mapMoveState = MapMoveState.Moving;
            }
            else
            {
                mapMoveState = MapMoveState.Scaling;
            }
        }
        else if (UICamera.touchCount <= 2)//当手指离开的瞬间，还存在的手指只有1个且未保存坐标
        {
            // Releasing ends the gesture, so Update then pulls size and position back into the
            // normal limits.
            previousDis = 0;
            TouchPoss[0] = Vector2.zero;
            TouchPoss[1] = Vector2.zero;
            mapMoveState = MapMoveState.Null;
        }
    }

    #endregion

    #region UI事件相应（按压移动）
    public void OnDrag(Vector2 delta)
    {
        savedTouchCount++;
        if (UICamera.touchCount <= 1 && mapMoveState ==MapMoveState.Moving)  //处理只有一个手指的情况
        {
            // The delta is subtracted from the target, so the camera moves against the finger and
            // the map appears to follow it.
            Vector2 MovementPos = MathfVec.ScreenPosCM(delta);
            //更新摄像机的位置并限制其移动范围
            TargetPos.x -= MovementPos.x * camMoveSpeed * RealTime.deltaTime;
            // The pan limit is looser than the rest limit by the offset. Bounds 0..1000 at size
            // 187 with offset 30 give 157..843, and the Null state pulls the target back after
            // release.
            TargetPos.x = Mathf.Clamp(TargetPos.x, minX + mapCamera.orthographicSize - xOffset, maxX - mapCamera.orthographicSize + xOffset);
            TargetPos.z -= MovementPos.y * camMoveSpeed * RealTime.deltaTime;
            TargetPos.z = Mathf.Clamp(TargetPos.z, minZ + mapCamera.orthographicSize - zOffset, maxZ - mapCamera.orthographicSize + zOffset);
        }
        else 
        {
            // The first drag call of a frame stores one finger position, and later calls store the
            // other.
            if (savedTouchCount == 1)//处理两个手指的情况
            {
                TouchPoss[0] = MathfVec.ScreenPosCM(UICamera.lastTouchPosition);
            }
            else if (savedTouchCount >= 1)
            {
                TouchPoss[1] = MathfVec.ScreenPosCM(UICamera.lastTouchPosition);
                // Both samples must be non-zero, meaning both were taken this frame, before a
                // distance is measured.
                if (TouchPoss[0].sqrMagnitude >= 0.01f && TouchPoss[1].sqrMagnitude >= 0.01f )
                {
                    float currentDis = Vector2.Distance(TouchPoss[0], TouchPoss[1]);
                    // While previousDis is still 0, no zoom happens and the spread is only
                    // recorded.
                    if(previousDis>=0.001f)
                    {
                        ZoomMap(currentDis-previousDis);
                    }
                    previousDis = currentDis;
                    TouchPoss[0] = Vector2.zero;
                    TouchPoss[1] = Vector2.zero;
                }
            }
        }
    }

    void LateUpdate()
    {
        // Runs after the frame's drag events, so the next frame's first drag call is again counted
        // as 1.
        savedTouchCount = 0; 
        TouchPoss[0] = Vector2.zero;
        TouchPoss[1] = Vector2.zero;
    }


    #endregion
    #region 视野操作
    //地图的缩放（偏移量）    
    public void ZoomMap(float delta)
    {
        // Spreading the fingers gives a positive delta, which shrinks the size and zooms in. For
        // example, delta 0.5 with ScaleSpeed 100 and a 0.02 frame time lowers the size by 1.
        float size = mapCamera.orthographicSize;
        size -= delta * ScaleSpeed * RealTime.deltaTime;
        // Clamped only to the wider scale range. Update eases the size into the normal range once
        // the fingers are released.
        size = Mathf.Clamp(size, scaleMinSize, scaleMaxSize);

        SetCameraSize(size);
    }

    //设置摄像机视野
    public void SetCameraSize(float Size)
    {
        mapCamera.orthographicSize = Size;
    }
    #endregion

    public RenderTexture GetRenderTexture()
    {
        return renderToTexture.GetRenderTexture();
    }

    /// <summary>
    /// Sets size and local position, then copies the resulting world position into TargetPos so
    /// Update does not pull the camera back to an old target.
    /// </summary>
    public void SetLocalPosAndField(Vector3 localPos, float field)
    {
        mapCamera.orthographicSize = field;
        mapCamera.transform.localPosition = localPos;
        TargetPos = mapCamera.transform.position;
    }
}
