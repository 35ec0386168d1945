/*
 * Instantiates a UI under a parent from a Resources prefab path, or builds an empty object when no
 * prefab loads, and remembers it so destroyUI can remove it. The object is named after the last
 * path segment. If a Component type of that name exists and is missing from the object, it is
 * added and its fields are filled.
 */
using UnityEngine;
using System;

//界面的创建者：从Resources加载界面预制体放到父物体下，预制体上没有界面脚本时挂上同名脚本
public class UICreator
{
	//隐藏时是否销毁界面（节省内存）
	public bool willDestroy = false;

	/// <summary>
	/// Only the latest creation is tracked; a second createUI overwrites this reference without
	/// destroying the first.
	/// </summary>
	GameObject createdUI;

	public GameObject createUI(Transform parent, string prefabPath)
	{
		// Example: UI/Windows/UI_Achievement gives UI_Achievement; a path with no '/' is used
		// whole, since LastIndexOf returns -1.
		string uiName = prefabPath.Substring(prefabPath.LastIndexOf('/') + 1);

		GameObject prefab = Resources.Load(prefabPath) as GameObject;
		if(prefab != null){
			createdUI = (GameObject)UnityEngine.Object.Instantiate(prefab);
			createdUI.transform.parent = parent;
			createdUI.transform.localPosition = Vector3.zero;
			createdUI.transform.localScale = Vector3.one;
		}
		else{
			createdUI = UIBuild.Child(parent, uiName);
		}
		createdUI.name = uiName;

		//预制体上没有界面脚本时（美术资源缺失），挂上同名的脚本，并建出它的子物体
		Type uiType = Type.GetType(uiName);
		if(uiType != null && typeof(Component).IsAssignableFrom(uiType) && createdUI.GetComponent(uiType) == null){
			Component comp = createdUI.AddComponent(uiType);
			UIBuild.Fill(comp, 3);
		}
		createdUI.SetActiveRecursively(true);
		return createdUI;
	}

	public void destroyUI()
	{
		if(createdUI != null){
			UnityEngine.Object.Destroy(createdUI);
			createdUI = null;
		}
	}
}
