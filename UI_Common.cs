/*
 * Routes show and hide requests for the shared overlay widgets, such as loading, money and health
 * bars, back button, joystick, camera rotation and mini map, to the child panel for each type.
 * Coin_Gem, Blood and Back all go to the same money and health panel, which tells them apart by
 * the type. Button enabling is forwarded to the joystick, the mini map and that panel.
 */
using UnityEngine;

public class UI_Common : MonoBehaviour {

	//屏幕效果控制
	public UI_ScreenEffect uiScreenEffect;
	
	//文字显示
	public UI_WordsHints uiWordHints;
	
	//小地图的控制界面
	public UI_MiniMapCtrl uiMiniMapCtrl;
		
	//交互窗口
	public UI_Cmmon_Windows uiCommonWindow;

	//固定摇杆
	public UI_Common_Joystick uiJoystick;
	
	//登陆界面
	public UI_Common_Loading uiLoading;
	
	public UI_ForCameraRotate uiForCameraRotate;
	
	//商城相关信息的显示，也加入公用就是考虑，商城一般都是退出战斗模式才开放
	public UI_Common_BackMoneyBlood uiBackMoneyBlood;
	
	public UI_Common_Tutorial uiTutorial;
	
	public void Show(UICommonType type, object param)
	{
		// The overlay root is activated on every Show; Hide only hides the child panel and leaves
		// the root active.
		gameObject.active = true;
		
		// Types with no case here are ignored.
		switch(type){
			case UICommonType.Loading:
				uiLoading.Show();
				
				break;
			case UICommonType.Coin_Gem:
			case UICommonType.Blood:
			case UICommonType.Back:
				uiBackMoneyBlood.Show(type, param);
				break;
			case UICommonType.UICamerRotate:
				uiForCameraRotate.Show();
				break;
			case UICommonType.MyJoystick:
				uiJoystick.Show();
				break;
			case UICommonType.UIMiniMap:
				uiMiniMapCtrl.Show(param);
				break;
		}
		
	}
	
	public void Hide(UICommonType type)
	{
		switch(type)
		{
			case UICommonType.Loading:
				uiLoading.Hide();		
				break;
			case UICommonType.Coin_Gem:
			case UICommonType.Blood:
			case UICommonType.Back:
				uiBackMoneyBlood.Hide(type);
				break;
			case UICommonType.UICamerRotate:
				uiForCameraRotate.Hide();
				break;
			case UICommonType.MyJoystick:
				uiJoystick.Hide();
				break;	
			case UICommonType.UIMiniMap:
				uiMiniMapCtrl.Hide();
				break;
		}
	}
	
	public void EnableButtons()
	{
		// The joystick is touched only while active, while the mini map and money bar are always
		// toggled.
		if(uiJoystick.gameObject.active){
			uiJoystick.EnableJoystick();	
		}
		uiMiniMapCtrl.EnableButtons();
		uiBackMoneyBlood.EnableButtons();
	}
		
	public void DisableButtons()
	{
		if(uiJoystick.gameObject.active){
			uiJoystick.DisableJoystick();
		}
		uiMiniMapCtrl.DisableButtons();
		uiBackMoneyBlood.DisableButtons();
	}
	
}
