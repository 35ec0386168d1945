// Stand-in for the NGUI widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIButtonColor, UIButton,
// UIEventListener, UICamera, UIGrid, UIScrollView, UICenterOnChild, RealTime): nothing is drawn; a label prints each new
// text with its object's path, and the host raises clicks by object (UIEventListener.Click / ClickByName).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	/// <summary>"root/child/…/this" path of an object, as the labels print it.</summary>
	public static string PathOf(Transform t) { string p = t.name; for (t = t.parent; t != null; t = t.parent) p = t.name + "/" + p; return p; }
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	string m_text = "";
	/// <summary>Setting a new text prints "[UI] path: text".</summary>
	public string text
	{
		get { return m_text; }
		set
		{
			string v = value ?? "";
			if (v == m_text) return;
			m_text = v;
			System.Console.WriteLine("[UI] " + PathOf(transform) + ": " + v);
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	bool m_isEnabled = true;
	/// <summary>A disabled button takes no clicks.</summary>
	public virtual bool isEnabled { get { return m_isEnabled && enabled; } set { m_isEnabled = value; } }
}

public class UIButton : UIButtonColor
{
	public string normalSprite;
	/// <summary>Called after the object's OnClick listeners when the button is clicked.</summary>
	public List<System.Action> onClick = new List<System.Action>();
	void OnClick() { foreach (System.Action a in onClick.ToArray()) a(); }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public VoidDelegate onClick, onDoubleClick;
	public BoolDelegate onPress, onHover, onSelect;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}

	static bool Takes(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (UIButtonColor b in go.GetComponents<UIButtonColor>()) if (!b.isEnabled) return false;
		return true;
	}
	/// <summary>Host hook: clicks the object as NGUI would (OnClick to its behaviours) if it is active and not a disabled button.</summary>
	public static bool Click(GameObject go)
	{
		if (!Takes(go)) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}
	/// <summary>Host hook: clicks the first active object of that name.</summary>
	public static bool ClickByName(string name) { return Click(GameObject.Find(name)); }
	/// <summary>Host hook: presses (true) or releases (false) the object.</summary>
	public static bool Press(GameObject go, bool pressed) { if (!Takes(go)) return false; go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver); return true; }
	/// <summary>Host hook: drags on the object by delta pixels.</summary>
	public static bool Drag(GameObject go, Vector2 delta) { if (!Takes(go)) return false; go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver); return true; }
}

public class UICamera : MonoBehaviour
{
	/// <summary>Touches on the screen now (from Input).</summary>
	public static int touchCount { get { return Input.touchCount; } }
	/// <summary>Where the last touch is or was.</summary>
	public static Vector2 lastTouchPosition { get { return new Vector2(Input.mousePosition.x, Input.mousePosition.y); } set { Input.mousePosition = value; } }
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true;
	/// <summary>Lays the (active) children out in rows (or columns) of maxPerLine cells.</summary>
	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(a * cellWidth, -b * cellHeight, t.localPosition.z) : new Vector3(b * cellWidth, -a * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Scrolls back to the start: the content (this object) at its origin.</summary>
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
	/// <summary>A finger on the view (as its UIDragScrollView passes it on): let go, the UICenterOnChild below re-centres (NGUI's onDragFinished).</summary>
	void OnPress(bool pressed)
	{
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (!pressed && center != null && center.enabled) center.Recenter();
	}
	/// <summary>The content follows the finger along the view's movement (horizontal, NGUI's default).</summary>
	void OnDrag(Vector2 delta) { transform.localPosition += new Vector3(delta.x, 0f, 0f); }
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }
	/// <summary>Centres on the (active) child nearest to the scroll view's centre.</summary>
	public void Recenter()
	{
		Transform nearest = null;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf && (nearest == null || Offset(t).sqrMagnitude < Offset(nearest).sqrMagnitude)) nearest = t;
		}
		CenterOn(nearest);
	}
	/// <summary>Moves the scroll view above so that the target child sits at its centre.</summary>
	public void CenterOn(Transform target)
	{
		if (target == null) return;
		ScrollView().localPosition -= Offset(target);
		centeredObject = target.gameObject;
	}
	/// <summary>The scroll view this list is in (NGUI: FindInParents).</summary>
	Transform ScrollView()
	{
		Transform t = transform;
		while (t.parent != null && t.GetComponent<UIScrollView>() == null) t = t.parent;
		return t;
	}
	/// <summary>Where the child is from the view's centre (the view's place at rest), in the frame of the view's parent.</summary>
	Vector3 Offset(Transform child)
	{
		Transform view = ScrollView();
		return view.parent != null ? view.parent.InverseTransformPoint(child.position) : child.position;
	}
}

public static class RealTime
{
	/// <summary>Frame time not scaled by Time.timeScale.</summary>
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
