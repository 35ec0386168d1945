/*
 * Drives the mini-map HUD: Awake fills missing references to the icon part, the map part and the
 * pack button, Show hands the render parameters to the map and shows hint icons only when asked,
 * and a click on the pack button opens the big map.
 */
using UnityEngine;

//小地图界面：显示小地图摄像机的贴图、提示图标，点击打开大地图和背包
public class UI_MiniMapCtrl : MonoBehaviour, UIBase
{
	public UI_MiniMap_IconCtrl uiIconCtrl;
	public UI_MiniMap_MapCtrl uiMapCtrl;
	public UIButton buttonPack;

	void Awake()
	{
		if(uiIconCtrl == null) uiIconCtrl = UIBuild.Child<UI_MiniMap_IconCtrl>(transform, "MiniMap_IconCtrl");
		if(uiMapCtrl == null) uiMapCtrl = UIBuild.Child<UI_MiniMap_MapCtrl>(transform, "MiniMap_MapCtrl");
		//按钮可能已由UIBuild.Fill建好：每次都挂上点击
		if(buttonPack == null) buttonPack = UIBuild.Button(transform, "MiniMap_Pack", null);
		// The click handler is set on every Awake, replacing any listener already on the button.
		buttonPack.gameObject.name = "MiniMap_Pack";
		UIEventListener.Get(buttonPack.gameObject).onClick = ButtonOnClicked;
	}

	public void Show(object param)
	{
		gameObject.SetActiveRecursively(true);
		MiniMapUIParam uiParam = param as MiniMapUIParam;
		uiMapCtrl.Show(uiParam);
		// A null param, or one that is not a MiniMapUIParam, hides the hints; the map part is
		// still shown.
		if(uiParam != null && uiParam.showHints){
			uiIconCtrl.Show();
		}
		else{
			uiIconCtrl.Hide();
		}
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonPack.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonPack.isEnabled = false;
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonPack.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// PlayingUI is passed as the window that opened the map. While the tutorial is
			// unfinished, the game control entity is also told the map button was clicked.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Show, UIWindows.PlayingUI);
			if(!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null){
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedButtonMap);
			}
		}
	}
}
