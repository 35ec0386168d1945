// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// coroutines, Time): a real hierarchy, components and the MonoBehaviour life cycle, run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";
		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		/// <summary>Like Unity: a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		/// <summary>Destroys at the end of the current frame (or after t seconds).</summary>
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Engine.Clone(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	/// <summary>
	/// Only Self is declared, while Unity's Space also has World (0), so the world branch of Rotate
	/// is reached here only through a cast value.
	/// </summary>
	public enum Space { Self = 1 }
	/// <summary>
	/// Only DontRequireReceiver is declared, while Unity also has RequireReceiver (0). SendMessage
	/// here ignores the options argument in any case, so a missing receiver is never reported.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_dontDestroy, m_isAsset;
		Transform m_transform;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
		/// in the tag manager is assigned.
		/// </summary>
		public string tag { get; set; }
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.s_assetMode) { }
		internal GameObject(string name, bool asAsset)
		{
			this.name = name; tag = "Untagged"; m_isAsset = asAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asAsset) Engine.s_objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null ? !m_isAsset : p.m_gameObject.activeInHierarchy;
			}
		}
		/// <summary>Unity 4: reads activeInHierarchy, writes activeSelf.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { Engine.ChangeActive(this, delegate { m_activeSelf = value; }); }
		public void SetActiveRecursively(bool value)
		{
			Engine.ChangeActive(this, delegate { foreach (Transform t in m_transform.SelfAndDescendants()) t.m_gameObject.m_activeSelf = value; });
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			c.OnAdded();
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}
		public T GetComponent<T>() { foreach (Component c in m_components) if (!c.m_destroyed && c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type t) { foreach (Component c in m_components) if (!c.m_destroyed && t.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in m_components) if (!c.m_destroyed && c is T) r.Add((T)(object)c); return r.ToArray(); }
		public T GetComponentInChildren<T>() { T[] a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		/// <summary>Self first, then children depth-first; inactive objects only when includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			foreach (Transform t in m_transform.SelfAndDescendants())
			{
				if (!includeInactive && !t.m_gameObject.activeInHierarchy && !t.m_gameObject.m_isAssetTree()) continue;
				foreach (Component c in t.m_gameObject.m_components) if (!c.m_destroyed && c is T) r.Add((T)(object)c);
			}
			return r.ToArray();
		}
		internal bool m_isAssetTree() { Transform r = m_transform.root; return r.m_gameObject.m_isAsset && IsActiveInTree(); }
		bool IsActiveInTree() { for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.m_gameObject.m_activeSelf) return false; return true; }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) Engine.Send((MonoBehaviour)c, method, value);
		}

		/// <summary>First active object with that name, or a path "a/b" from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in Engine.s_objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == path) return go; }
				else if (go.m_transform.m_parent == null && go.name == path.Substring(0, slash))
				{
					Transform t = go.m_transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }
		public override string name { get { return m_gameObject == null ? "" : m_gameObject.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
		internal virtual void OnAdded() { }
		/// <summary>Called on a fresh copy made by Instantiate: copy internal state that must not be shared.</summary>
		internal virtual void OnCloned(Func<Object, Object> remap) { }
		internal virtual void EngineUpdate(float dt) { }
		internal virtual bool IsEnabled { get { return true; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_gameObject.GetComponent(t); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Animation animation { get { return m_gameObject.animation; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				bool wasOn = m_gameObject != null && m_gameObject.activeInHierarchy && m_enabled;
				m_enabled = value;
				if (!value && this is NavMeshAgent) ((NavMeshAgent)this).ResetPath(); // a disabled agent drops its path, as in Unity
				if (m_gameObject != null && m_gameObject.activeInHierarchy && !m_destroyed)
				{
					if (value && !wasOn) Engine.Activate(this);
					else if (!value && wasOn && this is MonoBehaviour) Engine.Call((MonoBehaviour)this, "OnDisable");
				}
			}
		}
		internal override bool IsEnabled { get { return m_enabled; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_routine;
		internal MonoBehaviour m_owner;
		internal string m_methodName;
		internal object m_wait;
		internal float m_waitUntil;
		internal bool m_done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		internal List<Coroutine> m_coroutines = new List<Coroutine>();
		internal override void OnCloned(Func<Object, Object> remap) { m_awoken = false; m_started = false; m_coroutines = new List<Coroutine>(); }


		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, -1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator e = m.Invoke(this, args) as IEnumerator;
			return e == null ? null : Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_methodName == methodName) { c.m_done = true; m_coroutines.Remove(c); } }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines) c.m_done = true; m_coroutines.Clear(); }

		/// <summary>
		/// The call runs as a coroutine named "Invoke:" plus the method name, so StopAllCoroutines
		/// cancels a pending call here. In Unity, StopAllCoroutines leaves Invoke calls alone.
		/// </summary>
		public void Invoke(string methodName, float time) { Engine.StartCoroutine(this, Engine.InvokeLater(this, methodName, time, -1f), "Invoke:" + methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero, m_localScale = Vector3.one;
		Quaternion m_localRotation = Quaternion.identity;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the local scales along the parent chain and ignores rotation. Under a
		/// rotated, non-uniformly scaled parent this differs from Unity, which derives lossyScale
		/// from the world matrix.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? r : m_parent.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(r.x, m_localScale.x), Div(r.y, m_localScale.y), Div(r.z, m_localScale.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>Setting the parent keeps the world position, rotation and (approximately) scale, like Unity.</summary>
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			for (Transform a = p; a != null; a = a.m_parent) if (a == this) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			Engine.ChangeActive(m_gameObject, delegate
			{
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = p;
				if (p != null) p.m_children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				if (p != null) { Vector3 ps = p.lossyScale; scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z)); }
				m_localScale = scale;
			}
		}
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }
		/// <summary>Direct child by name, or a path "a/b/c" of child names (inactive children included).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.m_gameObject.name == part && !c.m_destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in m_children.ToArray()) foreach (Transform d in c.SelfAndDescendants()) yield return d;
		}

		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = m_localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
		internal override void OnCloned(Func<Object, Object> remap) { }
	}

	public sealed class Time
	{
		/// <summary>Seconds per frame at timeScale 1 (the host or tests may change it).</summary>
		public static float frameDuration = 1f / 30f;
		public static float timeScale = 1f;
		/// <summary>
		/// Set on each Step to frameDuration times timeScale and kept at that value inside
		/// FixedUpdate too. Unity measures the real frame time and returns fixedDeltaTime during
		/// FixedUpdate.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>Unscaled seconds of all frames run so far (deterministic, not the wall clock).</summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
