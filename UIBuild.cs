/*
 * Creates UI child objects in code. Child makes a named GameObject under a parent, and Label and
 * Button add and configure a component on such a child. Fill uses reflection to populate a
 * component's empty public GameObject, Transform and component fields, either with an instance
 * already on an ancestor or with a new child. Window combines Child and Fill down to three levels.
 */
using UnityEngine;
using System;
using System.Reflection;

//界面的搭建：没有预制体时，按字段把界面的子物体建出来（标签、按钮、图片、子界面）
public static class UIBuild
{
	//建一个子物体
	public static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		// With a null parent, the object stays at the scene root with its default transform.
		if(parent != null){
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}

	public static T Child<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	public static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	//按钮：物体的名字就是按钮的名字，点击回调挂在UIEventListener上
	public static UIButton Button(Transform parent, string name, UIEventListener.VoidDelegate onClick)
	{
		UIButton button = Child<UIButton>(parent, name);
		button.isEnabled = true;
		if(onClick != null){
			// Assigning replaces any earlier click handler on this listener rather than adding to
			// it.
			UIEventListener.Get(button.gameObject).onClick = onClick;
		}
		return button;
	}

	//把组件上还是空的公共字段（物体、标签、按钮、子界面）建成子物体，名字为 物体名_字段名
	public static void Fill(Component owner, int depth)
	{
		// depth bounds the recursion: each created MonoBehaviour is filled with depth - 1, so 3
		// fills the window, its sub-components and theirs, then stops.
		if(owner == null || depth <= 0){
			return;
		}
		FieldInfo[] fields = owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
		for(int i = 0; i < fields.Length; i++){
			FieldInfo field = fields[i];
			Type type = field.FieldType;
			if(type != typeof(GameObject) && type != typeof(Transform) && !typeof(Component).IsAssignableFrom(type)){
				continue;
			}
			// Abstract and base component types cannot be added with AddComponent, so they are
			// skipped.
			if(type.IsAbstract || type.IsInterface || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)){
				continue;
			}
			object value = field.GetValue(owner);
			// Destroyed Unity objects compare equal to null through Unity's overloaded ==, so such
			// dangling fields are rebuilt too.
			if(value != null && !((value is UnityEngine.Object) && ((UnityEngine.Object)value) == null)){
				continue;
			}
			//指向上层界面的字段（如子界面的 uiMapCtrl）：用上层已有的那个
			if(type != typeof(GameObject) && type != typeof(Transform)){
				// The search starts at the parent, so a component on the owner's own object is
				// never reused.
				Component parentComp = FindInParents(owner.transform.parent, type);
				if(parentComp != null){
					field.SetValue(owner, parentComp);
					continue;
				}
			}
			// Example: object Shop with field buttonBack gives a child named Shop_buttonBack.
			GameObject go = Child(owner.transform, owner.gameObject.name + "_" + field.Name);
			if(type == typeof(GameObject)){
				field.SetValue(owner, go);
			}
			else if(type == typeof(Transform)){
				field.SetValue(owner, go.transform);
			}
			else{
				Component comp = go.AddComponent(type);
				field.SetValue(owner, comp);
				// Only MonoBehaviours recurse; other added components keep their fields as they
				// are.
				if(comp is MonoBehaviour){
					Fill(comp, depth - 1);
				}
			}
		}
	}

	static Component FindInParents(Transform t, Type type)
	{
		while(t != null){
			Component comp = t.GetComponent(type);
			if(comp != null){
				return comp;
			}
			t = t.parent;
		}
		return null;
	}

	public static T Window<T>(Transform parent, string name) where T : Component
	{
		T window = Child<T>(parent, name);
		Fill(window, 3);
		return window;
	}
}
