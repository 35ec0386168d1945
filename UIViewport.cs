using UnityEngine;

/// <summary>
/// Attaching this script to a camera will automatically make it ignore the parent panel's rectangle, and will dictate it's own instead.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right point gives the rect's y. Example: screen
			// 1000x800, tl (100,600), br (500,200) gives (0.1, 0.25, 0.4, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			float rw = fullSize * rect.height;

			// Assigned only on change to avoid rewriting camera settings every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != rw) mCam.orthographicSize = rw;
		}
	}
}
