/*
 * Credits window built in code: Awake creates a label and a Skip button and hides the window until
 * Show fills the text and registers the Escape handler. Skip, by click or Escape, plays a sound,
 * asks UI_Manage to hide the window and sends GameFinish_CreditSkip to the game control entity.
 */
using UnityEngine;

//游戏结束的字幕：可以跳过，跳过后回到新手村
public class UI_Credits_Creator : MonoBehaviour, UIBase
{
	public UILabel labelCredits;
	public UIButton buttonSkip;

	void Awake()
	{
		labelCredits = UIBuild.Label(transform, "Credits_Label", "");
		buttonSkip = UIBuild.Button(transform, "Credits_Skip", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		gameObject.SetActiveRecursively(true);
		// The text is written on every Show, so any earlier change is overwritten.
		labelCredits.text = "THE END\n\nThanks for playing!";
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		// Popping mirrors the push in Show; without it the handler would stay registered after the
		// window closes.
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonSkip.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonSkip.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		ButtonOnClicked(buttonSkip.gameObject);
	}

	void ButtonOnClicked(GameObject button)
	{
		// Only the skip button is handled; clicks from any other object are ignored.
		if(button == buttonSkip.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Credits_Hide, null);
			MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameFinish_CreditSkip);
		}
	}
}
