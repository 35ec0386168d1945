/*
 * Shows a shared popup with back, left and right buttons for a given window type. Show stores the
 * type and the caller's listener, activates the window and pushes the escape handler. Hide pops
 * that handler and deactivates the window, so each Show needs a matching Hide. In the shown code,
 * only the back button reaches the listener.
 */
using UnityEngine;

public class UI_Cmmon_Windows : MonoInstance<UI_Cmmon_Windows>, UIBase {
	
	/// <summary>
	/// Receives which popup button was pressed.
	/// </summary>
	public delegate void ButtonClickLisener(CommonWindowButtons commonButton);
	
	public UIButton buttonBack;
	
	public UIButton buttonLeft;
	public UILabel labelLeft;
	
	public UIButton buttonRight;
	public UILabel labelRight;
	
	public UILabel labelDescribe;
	
	CommonWindowType windowType;

	ButtonClickLisener ButtonOnClickedLisener;
	
	bool hasSetScale;

	void Start () {
		
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonLeft.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonRight.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(CommonWindowType _windowType, ButtonClickLisener _ButtonLisener)
	{
		windowType = _windowType;
		ButtonOnClickedLisener = _ButtonLisener;
		
		// The scale is forced to one only on the first Show.
		if(!hasSetScale){
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		gameObject.SetActiveRecursively(true);
		
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		
		UpdateState(_windowType);
	}
	
	void UpdateState(CommonWindowType windowType)
	{
		switch(windowType)
		{
			case CommonWindowType.UseSunFlower:
				break;
			case CommonWindowType.WantSunFlower:
				break;
		}
	}
	
	public void Hide()
	{
		// This removes the handler that Show pushed; without it, escape would still call into the
		// hidden window.
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		
		buttonLeft.isEnabled = true;
		buttonRight.isEnabled = true;
	}
	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		
		buttonLeft.isEnabled = false;
		buttonRight.isEnabled = false;
	}
	
	public void KeyEscapeClicked(){
		// Escape acts only while the back button is active and goes through the click path.
		if(buttonBack.gameObject.active){
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonBack.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			
			// A null listener is allowed; the close sound still plays.
			if(ButtonOnClickedLisener != null){
				ButtonOnClickedLisener(CommonWindowButtons.Back);
			}
		}
		else if(button == buttonLeft.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			if(ButtonOnClickedLisener != null){
			}
		}
		else if(button == buttonRight.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			switch(windowType)
			{
				case CommonWindowType.UseSunFlower:
					
					break;
				case CommonWindowType.WantSunFlower:
					
					break;
			}
		}
	}
	
}
