/*
 * Places a hint icon on the map UI by projecting a stored world position through MiniMapCtrl and
 * hides the icon when the projection falls outside the map.
 */
using UnityEngine;

public class UI_Map_Icon : MonoBehaviour
{
    //hints icon
    private UI_Map_IconCtrl uiIconCtrl;
    public MiniMapHintsType hintsType;
    private Vector3 targetPosition;

    /// <summary>
    /// Half-width of the map in local units; projected coordinates from -1 to 1 are scaled by it.
    /// </summary>
    private float uiMapWidthRadius = 185f;
    private Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// 执行位置的更新
    /// </summary>
    public void MyUpdate()
    {
        UpdatePos(targetPosition,true);
    }

    //左右为X，上下为Y
    private void UpdatePos(Vector3 pos,bool SetForse)
    {
        targetPos = MiniMapCtrl.Instance.GetFullMapRelativePos(pos);
        // The relative z becomes the UI y and depth is dropped: (0.5, 0, -0.2) turns into (0.5,
        // -0.2, 0) and is placed at (92.5, -37, 0).
        targetPos.y = targetPos.z;
        targetPos.z = 0;

        // Any axis beyond ±1 hides the icon; a later update makes it visible again once it is back
        // in range.
        if (targetPos.x < -1f || targetPos.x > 1f || targetPos.y < -1f || targetPos.y > 1f)
        {
            if (gameObject.active)
            {
                SetActive(false);
            }
        }
        else
        {
            if (!gameObject.active)
            {
                gameObject.SetActiveRecursively(true);
            }
            targetPos = targetPos * uiMapWidthRadius;
            if (SetForse)
            {                
                transform.localPosition = targetPos;
            }
        }
    }

    public void Show(UI_Map_IconCtrl _uiIconCtrl,Vector3 position)
    {
        this.uiIconCtrl = _uiIconCtrl;
        this.targetPosition = position;

        // The icon is activated before projecting, so an out-of-range position is hidden again at
        // once.
        SetActive(true);

        UpdatePos(targetPosition,true);
    }

    //调整方向
    public void CorrectRotation(Quaternion localRotation)
    {
        transform.localRotation = localRotation;
    }

    public void Hide()
    {
        SetActive(false);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActiveRecursively(active);
    }
}
