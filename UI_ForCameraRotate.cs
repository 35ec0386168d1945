/*
 * Sums all drag movement on one screen area in a frame into the static DragDelta for other code to
 * read. It is cleared on release, on Hide, and in LateUpdate of any frame without a drag event.
 */
using UnityEngine;

//拖动屏幕转动镜头的区域：记录这一帧拖动的距离，镜头控制读取
public class UI_ForCameraRotate : MonoBehaviour
{
	public GameObject objectDragArea;

	public static Vector2 DragDelta = Vector2.zero;

	int dragFrame = -1;

	void Awake()
	{
		if(objectDragArea == null){
			objectDragArea = UIBuild.Child(transform, "CameraRotate_DragArea");
		}
		UIEventListener.Get(objectDragArea).onPress = OnAreaPress;
		UIEventListener.Get(objectDragArea).onDrag = OnAreaDrag;
	}

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		DragDelta = Vector2.zero;
		gameObject.SetActiveRecursively(false);
	}

	void OnAreaPress(GameObject go, bool isPressed)
	{
		if(!isPressed){
			DragDelta = Vector2.zero;
		}
	}

	void OnAreaDrag(GameObject go, Vector2 delta)
	{
		if(dragFrame != Time.frameCount){
			DragDelta = Vector2.zero;
			dragFrame = Time.frameCount;
		}
		DragDelta += delta;
	}

	void LateUpdate()
	{
		//拖动只在当帧有效
		if(dragFrame != Time.frameCount){
			DragDelta = Vector2.zero;
		}
	}
}
