/*
 * Opens one of five mission dialogs from a UIMissionRelatePara. Show hides every button, sets the
 * texts, shows only the buttons the chosen window uses, and pushes an escape listener that Hide
 * pops. A click first closes the dialog through UI_Manage, then calls MissionCtrl to accept,
 * settle, retry, revive or give up. When the dialog was opened from the replay-mission window,
 * that window is refreshed after closing.
 */
using UnityEngine;

//任务相关窗口的参数：哪个窗口，从哪个界面打开，任务类型和ID
public class UIMissionRelatePara
{
	public MissionRelateWindows window;
	public UIWindows whichCallMe;
	/// <summary>
	/// These defaults serve the windows that read the current mission instead of a given one.
	/// </summary>
	public MissionUnlockType missionType = MissionUnlockType.Main;
	public int missionID = 0;

	public UIMissionRelatePara(MissionRelateWindows _window, UIWindows _whichCallMe)
	{
		window = _window;
		whichCallMe = _whichCallMe;
	}

	public UIMissionRelatePara(MissionRelateWindows _window, UIWindows _whichCallMe, MissionUnlockType _missionType, int _missionID)
	{
		window = _window;
		whichCallMe = _whichCallMe;
		missionType = _missionType;
		missionID = _missionID;
	}
}

//任务相关窗口：接任务、任务成功、失败重试、死亡后重试/继续、放弃任务
public class UI_MissionRelate_Creator : MonoBehaviour, UIBase
{
	public UILabel labelTitle;
	public UILabel labelDescribe;

	public UIButton buttonAccept;
	public UIButton buttonSuccessOK;
	public UIButton buttonRetry;
	public UIButton buttonContinue;
	public UIButton buttonGiveUp;
	public UIButton buttonGiveUpOK;
	public UIButton buttonClose;

	UIMissionRelatePara para;

	void Awake()
	{
		// Awake builds all labels and buttons, then hides the dialog until Show.
		labelTitle = UIBuild.Label(transform, "Mission_Title", "");
		labelDescribe = UIBuild.Label(transform, "Mission_Describe", "");
		buttonAccept = UIBuild.Button(transform, "Mission_Accept", ButtonOnClicked);
		buttonSuccessOK = UIBuild.Button(transform, "Mission_SuccessOK", ButtonOnClicked);
		buttonRetry = UIBuild.Button(transform, "Mission_Retry", ButtonOnClicked);
		buttonContinue = UIBuild.Button(transform, "Mission_Continue", ButtonOnClicked);
		buttonGiveUp = UIBuild.Button(transform, "Mission_GiveUp", ButtonOnClicked);
		buttonGiveUpOK = UIBuild.Button(transform, "Mission_GiveUpOK", ButtonOnClicked);
		buttonClose = UIBuild.Button(transform, "Mission_Close", ButtonOnClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		para = param as UIMissionRelatePara;
		// Without a valid para the dialog stays as it was and no escape listener is pushed.
		if(para == null){
			return;
		}

		gameObject.SetActiveRecursively(true);
		// All seven buttons are hidden first so buttons from a previous window do not remain.
		buttonAccept.gameObject.SetActiveRecursively(false);
		buttonSuccessOK.gameObject.SetActiveRecursively(false);
		buttonRetry.gameObject.SetActiveRecursively(false);
		buttonContinue.gameObject.SetActiveRecursively(false);
		buttonGiveUp.gameObject.SetActiveRecursively(false);
		buttonGiveUpOK.gameObject.SetActiveRecursively(false);
		buttonClose.gameObject.SetActiveRecursively(false);

		switch(para.window)
		{
			case MissionRelateWindows.MissionAccept:
				labelTitle.text = GetMissionTitle(para.missionType, para.missionID);
				labelDescribe.text = "Accept this mission?";
				buttonAccept.gameObject.SetActiveRecursively(true);
				buttonClose.gameObject.SetActiveRecursively(true);
				break;
			case MissionRelateWindows.MissionSuccess:
				labelTitle.text = "Mission Complete";
				labelDescribe.text = GetCurrentMissionTitle();
				buttonSuccessOK.gameObject.SetActiveRecursively(true);
				break;
			case MissionRelateWindows.MissionFailed_Retry:
				labelTitle.text = "Mission Failed";
				labelDescribe.text = GetCurrentMissionTitle();
				buttonRetry.gameObject.SetActiveRecursively(true);
				buttonGiveUp.gameObject.SetActiveRecursively(true);
				break;
			case MissionRelateWindows.MissionFailed_RetryContinue:
				labelTitle.text = "You Died";
				// The death dialog shows the revive cost instead of a mission title.
				labelDescribe.text = UI_DiedRecover_Creator.GetReviveCostWords();
				buttonRetry.gameObject.SetActiveRecursively(true);
				buttonContinue.gameObject.SetActiveRecursively(true);
				buttonGiveUp.gameObject.SetActiveRecursively(true);
				break;
			case MissionRelateWindows.MissionGiveUp:
				labelTitle.text = "Give up the mission?";
				labelDescribe.text = GetCurrentMissionTitle();
				buttonGiveUpOK.gameObject.SetActiveRecursively(true);
				buttonClose.gameObject.SetActiveRecursively(true);
				break;
		}

		EnableButtons();
		// Pushed on each Show; Hide pops the same delegate.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		gameObject.SetActiveRecursively(false);
	}

	static string GetMissionTitle(MissionUnlockType missionType, int missionID)
	{
		if(missionType == MissionUnlockType.Branch){
			// missionID indexes the title arrays directly, so it must be within the range of the
			// chosen array.
			return MissionString.MissionBranchTitle[missionID];
		}
		return MissionString.MissionMainTitle[missionID];
	}

	static string GetCurrentMissionTitle()
	{
		// The branch title is used whenever a branch mission has been received; otherwise the main
		// one is used.
		if(GameDataSave.ReceivedCurMissionBranch){
			return MissionString.MissionBranchTitle[GameDataSave.MissionBranchID];
		}
		return MissionString.MissionMainTitle[GameDataSave.MissionMainID];
	}

	public void EnableButtons()
	{
		SetButtonsEnabled(true);
	}

	public void DisableButtons()
	{
		SetButtonsEnabled(false);
	}

	void SetButtonsEnabled(bool enable)
	{
		buttonAccept.isEnabled = enable;
		buttonSuccessOK.isEnabled = enable;
		buttonRetry.isEnabled = enable;
		buttonContinue.isEnabled = enable;
		buttonGiveUp.isEnabled = enable;
		buttonGiveUpOK.isEnabled = enable;
		buttonClose.isEnabled = enable;
	}

	public void KeyEscapeClicked()
	{
		// Escape acts only in the windows that show Close, the accept and give-up dialogs; the
		// others ignore it.
		if(buttonClose.gameObject.active){
			ButtonOnClicked(buttonClose.gameObject);
		}
	}

	void Close()
	{
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Hide, null);
		// para from the last Show decides whether the replay window is refreshed.
		if(para != null && para.whichCallMe == UIWindows.ReplayMission){
			UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		// Clicks are ignored until a valid Show has run.
		if(para == null){
			return;
		}
		MissionCtrl missionCtrl = MissionCtrl.GetInstance();

		if(button == buttonAccept.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Close();
			missionCtrl.AcceptMission(para.missionType, para.missionID);
		}
		else if(button == buttonSuccessOK.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Close();
			// Rewards are calculated before the mission data is cleared, then the money display is
			// refreshed.
			missionCtrl.MissionSuccessCalculate();
			missionCtrl.MissionSuccessClear();
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		}
		else if(button == buttonRetry.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Close();
			// In the death dialog the player is revived before the mission restarts.
			if(para.window == MissionRelateWindows.MissionFailed_RetryContinue){
				UI_DiedRecover_Creator.Revive();
			}
			missionCtrl.RetryMission();
		}
		else if(button == buttonContinue.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// The dialog closes only when the revive is paid; otherwise it stays open for another
			// choice.
			if(UI_DiedRecover_Creator.PayRevive()){
				Close();
				UI_DiedRecover_Creator.Revive();
			}
		}
		else if(button == buttonGiveUp.gameObject || button == buttonGiveUpOK.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Close();
			missionCtrl.MissionFailedClear();
			if(para.window == MissionRelateWindows.MissionFailed_RetryContinue){
				UI_DiedRecover_Creator.GiveUpRevive();
			}
			// Close refreshed the replay window before MissionFailedClear ran, so it is refreshed
			// again to reflect the cleared mission.
			if(para.whichCallMe == UIWindows.ReplayMission){
				UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
			}
		}
		else if(button == buttonClose.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Close();
		}
	}
}
