/*
 * Init attaches a render texture to a camera, using the Camera on this object when none is
 * assigned. Repeated calls do not create a second texture, and GetRenderTexture calls Init on
 * demand. DestroyTexture detaches the texture from the camera and frees it. The next
 * GetRenderTexture then builds a new texture from the current size fields.
 */
using UnityEngine;

//把所在的摄像机渲染到一张贴图上（小地图、大地图、商店模型用）
public class RenderToTexture : MonoBehaviour
{
	public Camera renderCamera;
	public int textureWidth = 512;
	public int textureHeight = 512;
	public int depth = 16;

	RenderTexture renderTexture;

	public void Init()
	{
		if(renderCamera == null){
			renderCamera = GetComponent<Camera>();
		}
		if(renderTexture == null){
			// Width, height and depth are read only here, so later changes to them apply after
			// DestroyTexture.
			renderTexture = new RenderTexture(textureWidth, textureHeight, depth);
		}
		if(renderCamera != null){
			renderCamera.targetTexture = renderTexture;
			renderCamera.enabled = true;
		}
	}

	public RenderTexture GetRenderTexture()
	{
		if(renderTexture == null){
			Init();
		}
		return renderTexture;
	}

	public void DestroyTexture()
	{
		// The camera is detached before the texture is released.
		if(renderCamera != null){
			renderCamera.enabled = false;
			renderCamera.targetTexture = null;
		}
		if(renderTexture != null){
			renderTexture.Release();
			Destroy(renderTexture);
			renderTexture = null;
		}
	}
}
