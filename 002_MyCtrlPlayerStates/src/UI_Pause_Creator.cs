using UnityEngine;

//暂停界面：游戏时间停止，可以继续或打开成就
public class UI_Pause_Creator : MonoBehaviour, UIBase
{
	public UIButton buttonResume;
	public UIButton buttonAchievement;

	float savedTimeScale = 1f;
	bool isShowing = false;

	void Awake()
	{
		buttonResume = UIBuild.Button(transform, "Pause_Resume", ButtonOnClicked);
		buttonAchievement = UIBuild.Button(transform, "Pause_Achievement", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		if(!isShowing){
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
	}

	public void DisableButtons()
	{
		buttonResume.isEnabled = false;
		buttonAchievement.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		ButtonOnClicked(buttonResume.gameObject);
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonResume.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Hide, null);
		}
		else if(button == buttonAchievement.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Hide, null);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Show, UIWindows.Pause);
		}
	}
}
