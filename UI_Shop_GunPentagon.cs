/*
 * Singleton that activates its children, builds a mesh from the given lengths and returns the
 * texture it renders to; DestroyPentagon frees both and hides the children again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Shop_GunPentagon : MonoBehaviour
{
    public TestMeshCreator meshCreator;
	public RenderToTexture renderToTexture;
	
    static UI_Shop_GunPentagon instance = null;
    public static UI_Shop_GunPentagon Instance
    {
        get { return instance; }
    }
	
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
	
	public RenderTexture GeneratePentagon(List<float> lengths)
	{
		gameObject.SetActiveRecursively(true);
		meshCreator.GengerateMesh(lengths);
		return renderToTexture.GetRenderTexture();
	}
	
	public void DestroyPentagon()
	{
		meshCreator.DestroyMesh();
		renderToTexture.DestroyTexture();
		// Only the root is switched back on, so the children stay hidden while Instance still
		// points at an active object.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
}
