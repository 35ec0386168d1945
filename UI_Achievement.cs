/*
 * Achievement list window. Awake builds the back button and an items container in code, then hides
 * the window. Show activates it, builds one item per achievement type that has data on the first
 * show, refreshes and enables every item, and registers an Escape handler that Hide unregisters.
 * Back, by click or Escape, asks UI_Manage to hide the window rather than hiding it directly.
 */
using UnityEngine;
using System.Collections.Generic;

//成就列表：每种成就一项，可以领取奖励
public class UI_Achievement : MonoBehaviour, UIBase
{
	public UIButton buttonBack;
	public GameObject objectItems;

	Dictionary<int, UI_Achievement_Item> items = new Dictionary<int, UI_Achievement_Item>();
	bool hasCreatedItems = false;

	void Awake()
	{
		buttonBack = UIBuild.Button(transform, "Achievement_Back", ButtonOnClicked);
		objectItems = UIBuild.Child(transform, "Achievement_Items");
		gameObject.SetActiveRecursively(false);
	}

	public void Show(object param)
	{
		gameObject.SetActiveRecursively(true);
		CreateItems();
		UpdateState();
		EnableButtons();
		// This push must be balanced by the pop in Hide, or the handler stays registered.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void Hide(object param)
	{
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		gameObject.SetActiveRecursively(false);
	}

	//有数据的成就类型各一项
	void CreateItems()
	{
		// Items are built once, so a type that gains data after the first show is not added.
		if(hasCreatedItems){
			return;
		}
		hasCreatedItems = true;
		foreach(AchievementType type in System.Enum.GetValues(typeof(AchievementType))){
			AchievementLoader.GetAchievementState((int)type);
			// The result is read from AchievementLoader.ID after the call; a negative value skips
			// the type.
			if(AchievementLoader.ID < 0){
				continue;
			}
			UI_Achievement_Item item = UIBuild.Child<UI_Achievement_Item>(objectItems.transform, "Achievement_" + type.ToString());
			UIBuild.Fill(item, 1);
			// Keys are the enum's int values; two enum names sharing a value would make Add throw.
			items.Add((int)type, item);
		}
	}

	public void UpdateState()
	{
		foreach(KeyValuePair<int, UI_Achievement_Item> pair in items){
			pair.Value.Show(this, pair.Key);
		}
	}

	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		foreach(UI_Achievement_Item item in items.Values){
			item.EnableButtons();
		}
	}

	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		foreach(UI_Achievement_Item item in items.Values){
			item.DisableButtons();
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
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Hide, null);
		}
	}
}
