/*
 * Shows the preview render texture on a UI texture and sends drag input to the shop model
 * singleton for rotation.
 */
using UnityEngine;

public class UI_Shop_ModelUI : MonoBehaviour
{
	public UITexture uiTexture;
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void Show(RenderTexture texture)
	{
		gameObject.SetActiveRecursively(true);
		uiTexture.mainTexture = texture;
	}
	
	void OnDrag(Vector2 delta)
	{
		UI_Shop_Model.Instance.OnDrag(delta);
	}
}
