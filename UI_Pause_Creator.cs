/*
 * Pause dialog: Show stops game time and remembers the previous time scale, and Hide puts it back.
 * isShowing guards both, so repeated calls do not lose the saved value. Resume hides the dialog
 * through UI_Manage; the achievement and character windows open with Pause as their caller.
 */
using UnityEngine;

//暂停界面：游戏时间停止，可以继续或打开成就
public class UI_Pause_Creator : MonoBehaviour, UIBase
{
	public UIButton buttonResume;
	public UIButton buttonAchievement;
	public UIButton buttonCharacter;

	float savedTimeScale = 1f;
	bool isShowing = false;

	void Awake()
	{
		buttonResume = UIBuild.Button(transform, "Pause_Resume", ButtonOnClicked);
		buttonAchievement = UIBuild.Button(transform, "Pause_Achievement", ButtonOnClicked);
		buttonCharacter = UIBuild.Button(transform, "Pause_Character", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		if(!isShowing){
			// Saved only on the first Show: a second Show while paused would otherwise save 0, and
			// Hide would leave time stopped.
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}
		isShowing = true;
		gameObject.SetActiveRecursively(true);
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		if(isShowing){
			// Restores only if Show ran; a Hide without a Show leaves the time scale alone.
			Time.timeScale = savedTimeScale;
		}
		isShowing = false;
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		gameObject.SetActiveRecursively(false);
	}

	public bool IsShowing()
	{
		return isShowing;
	}

	public void EnableButtons()
	{
		buttonResume.isEnabled = true;
		buttonAchievement.isEnabled = true;
		buttonCharacter.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonResume.isEnabled = false;
		buttonAchievement.isEnabled = false;
		buttonCharacter.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		// Escape always behaves as Resume.
		ButtonOnClicked(buttonResume.gameObject);
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonResume.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Hide, null);
		}
		else if(button == buttonAchievement.gameObject){
			//成就界面也盖在暂停界面上（返回时回到暂停界面）
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Show, UIWindows.Pause);
		}
		else if(button == buttonCharacter.gameObject){
			//人物界面盖在暂停界面上（UI_Character关闭时看暂停界面是否还在）
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Character_Show, UIWindows.Pause);
		}
	}
}
