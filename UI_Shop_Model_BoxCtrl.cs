/*
 * Activates the box preview and gives both box renderers the same material, chosen by ID 0 to 3.
 */
using UnityEngine;

public class UI_Shop_Model_BoxCtrl : MonoBehaviour
{
    public Material WoodenMat;
    public Material BrozenMat;
    public Material SivlerMat;
    public Material GoldenMat;

    public MeshRenderer BoxRender1;
    public MeshRenderer BoxRender2;
	
	public void SetCurrentBox(int ID)
	{
	    gameObject.SetActiveRecursively(true);
	    // Any other ID leaves the previous materials; assigning sharedMaterial avoids creating a
	    // material instance for each renderer.
	    switch(ID)
		{
			case 0:
				BoxRender1.sharedMaterial = WoodenMat;
				BoxRender2.sharedMaterial = WoodenMat;
				break;
			case 1:
				BoxRender1.sharedMaterial = BrozenMat;
				BoxRender2.sharedMaterial = BrozenMat;
				break;
			case 2:
				BoxRender1.sharedMaterial = SivlerMat;
				BoxRender2.sharedMaterial = SivlerMat;
				break;
			case 3:
				BoxRender1.sharedMaterial = GoldenMat;
				BoxRender2.sharedMaterial = GoldenMat;
				break;
		}
	}
}
