/*
 * Passes every press and drag event this object receives, unchanged, to the shared MiniMapCtrl
 * instance.
 */
using UnityEngine;

public class UI_Map_MapMove : MonoBehaviour
{
	public UI_Map_MapCtrl uiMapCtrl;
	public UITexture uiTexture;

    void OnPress(bool isDown)
    {
        MiniMapCtrl.Instance.OnPress(isDown);
    }

    void OnDrag(Vector2 delta)
    {
        MiniMapCtrl.Instance.OnDrag(delta);
    }
}
