/*
 * UI_ReplayMission_Creator passes show, hide, refresh and button calls on to a child
 * UI_ReplayMission. That child lists the selected tab's missions. GetMissionIDs picks the IDs,
 * GetItem creates and caches one item per tab and ID, and UpdateState hides every cached item
 * before showing only the current tab's. shownItems limits button enabling and disabling to
 * visible items, and while shown the escape key acts as the back button.
 */
using UnityEngine;
using System.Collections.Generic;

//任务列表界面的入口
public class UI_ReplayMission_Creator : MonoBehaviour, UIBase
{
	public UI_ReplayMission uiReplayMission;

	void Awake()
	{
		uiReplayMission = UIBuild.Child<UI_ReplayMission>(transform, "ReplayMission");
	}

	public void Show(object param)
	{
		// Activates only this object. The child does its own recursive activation.
		gameObject.active = true;
		uiReplayMission.Show(param);
	}

	public void Hide(object param)
	{
		uiReplayMission.Hide(param);
	}

	public bool IsShowing()
	{
		// Showing is judged by the child's active flag, not this object's.
		return uiReplayMission.gameObject.active;
	}

	//任务状态变化后刷新列表
	public void UpdateState()
	{
		// Skipped while hidden, because Show rebuilds the list through SetTab anyway.
		if(IsShowing()){
			uiReplayMission.UpdateState();
		}
	}

	public void EnableButtons()
	{
		uiReplayMission.EnableButtons();
	}

	public void DisableButtons()
	{
		uiReplayMission.DisableButtons();
	}
}

//任务列表：主线、支线、每日任务分页，每个任务一项（重玩、领取、追踪、放弃）
public class UI_ReplayMission : MonoBehaviour, UIBase
{
	public UIButton buttonBack;
	public UIButton buttonTabMain;
	public UIButton buttonTabBranch;
	public UIButton buttonTabDaily;
	public GameObject objectItems;

	/// <summary>
	/// Kept across Hide and Show, so reopening returns to the last tab.
	/// </summary>
	MissionUnlockType curTab = MissionUnlockType.Main;
	/// <summary>
	/// Keyed by tab name and ID; tab Main with ID 3 gives "Replay_Main_3". Items are hidden and
	/// reused, never destroyed.
	/// </summary>
	Dictionary<string, UI_ReplayMission_Item> items = new Dictionary<string, UI_ReplayMission_Item>();
	List<UI_ReplayMission_Item> shownItems = new List<UI_ReplayMission_Item>();

	void Awake()
	{
		buttonBack = UIBuild.Button(transform, "Replay_Back", ButtonOnClicked);
		buttonTabMain = UIBuild.Button(transform, "Replay_TabMain", ButtonOnClicked);
		buttonTabBranch = UIBuild.Button(transform, "Replay_TabBranch", ButtonOnClicked);
		buttonTabDaily = UIBuild.Button(transform, "Replay_TabDaily", ButtonOnClicked);
		objectItems = UIBuild.Child(transform, "Replay_Items");
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		gameObject.SetActiveRecursively(true);
		SetTab(curTab);
		EnableButtons();
		// Paired with the pop in Hide, so each Show must be matched by a Hide.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		gameObject.SetActiveRecursively(false);
	}

	public void SetTab(MissionUnlockType tab)
	{
		curTab = tab;
		UpdateState();
	}

	//当前分页的任务ID：已解锁的主线、已解锁的支线、今天的每日任务
	List<int> GetMissionIDs(MissionUnlockType tab)
	{
		List<int> ids = new List<int>();
		switch(tab)
		{
			case MissionUnlockType.Main:
				{
					List<int> kinds = MissionMainLoader.GetMissionKindIDs();
					for(int i = 0; i < kinds.Count; i++){
						// A main mission is listed if its ID is at most the current main mission
						// ID, or if it is finished. With MissionMainID 4, IDs 1 to 4 appear and 5
						// appears only when finished.
						if(kinds[i] <= GameDataSave.MissionMainID || MissionMainLoader.GetMissionMainRealData(kinds[i]).hasFinished){
							ids.Add(kinds[i]);
						}
					}
				}
				break;
			case MissionUnlockType.Branch:
				{
					List<int> kinds = MissionBranchLoader.GetMissionBranchKindIDs();
					for(int i = 0; i < kinds.Count; i++){
						if(MissionBranchLoader.IfMissionUnlock(kinds[i])){
							ids.Add(kinds[i]);
						}
					}
				}
				break;
			case MissionUnlockType.Daily:
				ids.AddRange(DailyMissionLoader.GetDailyMissionRealtimeData().curMissionID);
				break;
		}
		return ids;
	}

	UI_ReplayMission_Item GetItem(MissionUnlockType tab, int ID)
	{
		string key = "Replay_" + tab.ToString() + "_" + ID.ToString();
		UI_ReplayMission_Item item;
		if(!items.TryGetValue(key, out item)){
			item = UIBuild.Child<UI_ReplayMission_Item>(objectItems.transform, key);
			UIBuild.Fill(item, 1);
			items.Add(key, item);
		}
		return item;
	}

	public void UpdateState()
	{
		foreach(UI_ReplayMission_Item item in items.Values){
			item.gameObject.SetActiveRecursively(false);
		}
		// Rebuilt on every refresh, so only items of the current tab get button calls.
		shownItems.Clear();

		List<int> ids = GetMissionIDs(curTab);
		for(int i = 0; i < ids.Count; i++){
			UI_ReplayMission_Item item = GetItem(curTab, ids[i]);
			item.Show(ids[i], curTab);
			shownItems.Add(item);
		}
	}

	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		buttonTabMain.isEnabled = true;
		buttonTabBranch.isEnabled = true;
		buttonTabDaily.isEnabled = true;
		for(int i = 0; i < shownItems.Count; i++){
			shownItems[i].EnableButtons();
		}
	}

	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonTabMain.isEnabled = false;
		buttonTabBranch.isEnabled = false;
		buttonTabDaily.isEnabled = false;
		for(int i = 0; i < shownItems.Count; i++){
			shownItems[i].DisableButtons();
		}
	}

	public void KeyEscapeClicked()
	{
		ButtonOnClicked(buttonBack.gameObject);
	}

	void ButtonOnClicked(GameObject button)
	{
		if(button == buttonBack.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Hide, null);
			return;
		}
		// Tab buttons refresh the list even when the same tab is clicked again.
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
		if(button == buttonTabMain.gameObject){
			SetTab(MissionUnlockType.Main);
		}
		else if(button == buttonTabBranch.gameObject){
			SetTab(MissionUnlockType.Branch);
		}
		else if(button == buttonTabDaily.gameObject){
			SetTab(MissionUnlockType.Daily);
		}
	}
}
