/*
 * Lazily provides the character gallery and forwards calls to it. Init reuses an existing child
 * named like the prefab, or loads the prefab from "UIPrefab/" once. Hide can tear the instance
 * down when the creator is marked for destruction.
 */
using UnityEngine;

public class UI_Character_Creator : MonoBehaviour, UIBase {
	
	public UICreator creator = new UICreator();
	string prefabName = "UI_Character";
	
	static object _lock = new object();
	
	public void Init()
	{
		// The static lock lets only one caller at a time check for and create the instance.
		lock(_lock){
			gameObject.active = true;
			
			if(MonoInstance<UI_Character>.instance == null){
				int tempCount = transform.childCount;
					
				bool hasCreated = false;
				
				// A child that was already spawned is found by name and becomes the instance, so
				// no second copy is made.
				for(int i = 0; i < tempCount; i++){
					if(transform.GetChild(i).name.Equals(prefabName)){
						hasCreated = true;
						MonoInstance<UI_Character>.instance = transform.GetChild(i).GetComponent<UI_Character>();
						break;
					}
				}
				
				if(!hasCreated){
					creator.createUI(transform, "UIPrefab/" + prefabName);	
				}
			}
		}
	}
	
	public void Show(object param)
	{
		Init();
		
		// This depends on Init having set the instance, either from the found child or through the
		// creator.
		MonoInstance<UI_Character>.instance.Show(param);
	}
	
	public void Hide(object param)
	{
		if(MonoInstance<UI_Character>.instance != null){
			MonoInstance<UI_Character>.instance.Hide(param);
		}
		
		// When the UI is meant to be destroyed, the close callback is called directly instead of
		// waiting for the animation, and then the object is removed.
		if(creator.willDestroy){
			if(MonoInstance<UI_Character>.instance != null){
				MonoInstance<UI_Character>.instance.AnimationOutFinished();
			}
			
			creator.destroyUI();
		}
		gameObject.active = true;
	}
	
	public void EnableButtons()
	{
		if(MonoInstance<UI_Character>.instance != null){
			MonoInstance<UI_Character>.instance.EnableButtons();
		}
	}

	public void DisableButtons()
	{
		if(MonoInstance<UI_Character>.instance != null){
			MonoInstance<UI_Character>.instance.DisableButtons();
		}
	}
}
