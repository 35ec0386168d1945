/*
 * Owns the mini-map hint icons: GenerateMiniMapHints creates a named child icon and adds it to
 * iconList, the DestroyHint overloads remove icons by type, followed transform or ID, and
 * SetHintsActive toggles them. Each icon keeps its own isActive flag, and Show and Hide set the
 * icon objects from that flag and isShowing, so hints switched off stay off when the panel comes
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

//小地图的提示图标管理：任务、敌人、目的地、小游戏、掉落物
public class UI_MiniMap_IconCtrl : MonoBehaviour
{
	List<UI_MiniMap_Icon> iconList = new List<UI_MiniMap_Icon>();
	List<UI_MiniMap_Icon> activeIcons = new List<UI_MiniMap_Icon>();
	/// <summary>
	/// Only grows, so generated icon names never repeat.
	/// </summary>
	int iconIndex = 0;
	bool isShowing = true;

	public void Show()
	{
		isShowing = true;
		gameObject.active = true;
		for(int i = 0; i < iconList.Count; i++){
			// Restores each icon to its own flag instead of showing all of them.
			iconList[i].gameObject.active = iconList[i].isActive;
		}
	}

	public void Hide()
	{
		isShowing = false;
		for(int i = 0; i < iconList.Count; i++){
			iconList[i].gameObject.active = false;
		}
	}

	public void GenerateMiniMapHints(MiniMapHintsParam param)
	{
		UI_MiniMap_Icon icon = UIBuild.Child<UI_MiniMap_Icon>(transform, "MiniMapHint_" + param.hintsType.ToString() + "_" + iconIndex);
		iconIndex++;
		icon.Init(param);
		// A new icon appears only while the panel is showing and active; its isActive stays true
		// either way.
		icon.gameObject.active = isShowing && gameObject.active;
		iconList.Add(icon);
	}

	//当前有效的图标（大地图按它生成图标）
	public List<UI_MiniMap_Icon> GetIconList()
	{
		// The same list object is refilled on each call, so a result a caller kept from an earlier
		// call changes too.
		activeIcons.Clear();
		for(int i = 0; i < iconList.Count; i++){
			if(iconList[i] != null && iconList[i].isActive){
				activeIcons.Add(iconList[i]);
			}
		}
		return activeIcons;
	}

	public bool ContainMissionHint(MiniMapHintsType hintsType, int ID)
	{
		for(int i = 0; i < iconList.Count; i++){
			if(iconList[i].hintsType == hintsType && iconList[i].ID == ID){
				return true;
			}
		}
		return false;
	}

	void RemoveAt(int index)
	{
		UI_MiniMap_Icon icon = iconList[index];
		iconList.RemoveAt(index);
		if(icon != null){
			Destroy(icon.gameObject);
		}
	}

	//删除这一类的所有图标
	public void DestroyHint(MiniMapHintsType hintsType)
	{
		// Loops backwards so RemoveAt does not skip the entry that slides into index i.
		for(int i = iconList.Count - 1; i >= 0; i--){
			if(iconList[i].hintsType == hintsType){
				RemoveAt(i);
			}
		}
	}

	//删除跟随这个物体的图标
	public void DestroyHint(MiniMapHintsType hintsType, Transform target)
	{
		DestroyHint(hintsType, target, false);
	}

	//删除跟随这个物体的图标；destroyAllIfNotFound: 没有跟随它的图标（或者没给物体）时，删除这一类的所有图标
	public void DestroyHint(MiniMapHintsType hintsType, Transform target, bool destroyAllIfNotFound)
	{
		bool found = false;
		if(target != null){
			for(int i = iconList.Count - 1; i >= 0; i--){
				if(iconList[i].hintsType == hintsType && iconList[i].followTarget == target){
					RemoveAt(i);
					found = true;
				}
			}
		}
		// With no target, found stays false, so destroyAllIfNotFound clears the whole type.
		if(!found && destroyAllIfNotFound){
			DestroyHint(hintsType);
		}
	}

	//按ID删除（任务图标、掉落物图标）
	public void DestroyHint(MiniMapHintsType hintsType, int ID)
	{
		for(int i = iconList.Count - 1; i >= 0; i--){
			if(iconList[i].hintsType == hintsType && iconList[i].ID == ID){
				RemoveAt(i);
			}
		}
	}

	public void DestroyMissionHint(MiniMapHintsType hintsType, int ID)
	{
		DestroyHint(hintsType, ID);
	}

	//显示或隐藏图标；target为空时是这一类的所有图标
	public void SetHintsActive(MiniMapHintsType hintsType, Transform target, bool active)
	{
		for(int i = 0; i < iconList.Count; i++){
			if(iconList[i].hintsType == hintsType && (target == null || iconList[i].followTarget == target)){
				iconList[i].isActive = active;
				// isActive keeps the requested state; the object is shown only when the panel is
				// showing too.
				iconList[i].gameObject.active = active && isShowing && gameObject.active;
			}
		}
	}

	void Update()
	{
		//跟随的物体被销毁后，图标也删除
		for(int i = iconList.Count - 1; i >= 0; i--){
			if(iconList[i] == null){
				iconList.RemoveAt(i);
			}
		}
	}
}
