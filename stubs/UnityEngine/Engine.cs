// The frame loop that the Unity player would run (no Unity counterpart): the host and tests drive the game through
// UnityEngine.Engine: Step() runs one frame, LoadScene(name) loads a scene through Application.sceneLoader,
// Reset() clears the world, Quit()/Pause()/Focus() send the application messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static bool s_assetMode;
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<long> s_triggerPairs = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> s_triggerPairObjs = new Dictionary<long, Collider[]>();
		static string s_pendingScene;
		static AsyncOperation s_pendingOp;
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, MethodInfo> s_methodCache = new Dictionary<string, MethodInfo>();

		/// <summary>Called with every exception thrown by game code run from the engine (default: printed to stderr, and the frame goes on as in Unity).</summary>
		public static Action<Exception> OnException = e => Console.Error.WriteLine("[Exception] " + e);
		/// <summary>True after Application.Quit().</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Clears the world: every object, pending destroy, scene load, time, input (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_destroyQueue.Clear(); s_triggerPairs.Clear(); s_triggerPairObjs.Clear();
			s_pendingScene = null; s_pendingOp = null; QuitRequested = false;
			Time.time = 0f; Time.realtimeSinceStartup = 0f; Time.frameCount = 0; Time.deltaTime = 0f; Time.timeScale = 1f;
			Input.Reset(); Resources.ClearCache();
		}

		/// <summary>Runs one frame: Start, FixedUpdate, triggers, Update, coroutines, animations/agents, LateUpdate, destroys, scene load.</summary>
		public static void Step()
		{
			Time.unscaledDeltaTime = Time.frameDuration;
			Time.deltaTime = Time.frameDuration * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.frameDuration;
			Time.frameCount++;
			Input.BeginFrame();

			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.m_started && mb.m_awoken) { mb.m_started = true; any = true; Call(mb, "Start"); }
				if (!any) break;
			}
			// FixedUpdate runs exactly once per Step, before Update and with the frame's
			// deltaTime. Unity runs it zero or more times per frame on its fixed timestep.
			Run("FixedUpdate");
			// Only trigger messages come from this step. Unity's physics step would also send
			// collision messages.
			Triggers();
			Run("Update");
			foreach (MonoBehaviour mb in Behaviours(false)) RunCoroutines(mb);
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (!c.m_destroyed && c.IsEnabled && !(c is MonoBehaviour)) Guard(() => c.EngineUpdate(Time.deltaTime));
			Run("LateUpdate");
			ProcessDestroyQueue();
			if (s_pendingScene != null)
			{
				string scene = s_pendingScene; AsyncOperation op = s_pendingOp;
				s_pendingScene = null; s_pendingOp = null;
				LoadScene(scene);
				if (op != null) { op.isDone = true; }
			}
		}
		/// <summary>Runs n frames.</summary>
		public static void Step(int n) { for (int i = 0; i < n; i++) Step(); }

		/// <summary>Destroys every object not marked DontDestroyOnLoad, then asks Application.sceneLoader to build the scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
			Application.loadedLevelName = name;
			if (Application.sceneLoader != null) Application.sceneLoader(name);
			else Debug.Log("[Engine] no Application.sceneLoader: scene '" + name + "' is empty");
			// The argument is always 0 here, whereas Unity passes the index of the loaded level.
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnLevelWasLoaded", 0);
		}
		internal static void RequestScene(string name, AsyncOperation op) { s_pendingScene = name; s_pendingOp = op; }

		/// <summary>Sends OnApplicationQuit to every behaviour, then writes PlayerPrefs to disk (as Unity does on quit).</summary>
		public static void Quit() { foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit"); PlayerPrefs.Save(); }

		// ---- behaviours and messages ----
		static List<MonoBehaviour> Behaviours(bool enabledOnly = true)
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (c is MonoBehaviour && !c.m_destroyed && (!enabledOnly || ((MonoBehaviour)c).m_enabled)) r.Add((MonoBehaviour)c);
			return r;
		}
		static void Run(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy) Call(mb, message);
		}
		static void Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { OnException(e.InnerException ?? e); }
			catch (Exception e) { OnException(e); }
		}

		/// <summary>Finds an instance method by name on the type or its bases (any access); argCount -1 = any.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "|" + name + "|" + argCount;
			MethodInfo found;
			lock (s_methodCache)
			{
				if (s_methodCache.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(AnyInstance))
						if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 || m.GetParameters().Length == argCount)) { found = m; break; }
				s_methodCache[key] = found;
			}
			return found;
		}
		/// <summary>Calls a message method if the behaviour has it (with the argument if it takes one); an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			Type type = mb.GetType();
			MethodInfo m = hasArg ? (FindMethod(type, name, 1) ?? FindMethod(type, name, 0)) : (FindMethod(type, name, 0) ?? FindMethod(type, name, 1));
			if (m == null) return;
			int n = m.GetParameters().Length;
			object[] args = n == 0 ? null : new object[] { arg };
			Guard(delegate
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
			});
		}
		internal static void Call(MonoBehaviour mb, string name, object arg) { Call(mb, name, arg, true); }
		internal static void Send(MonoBehaviour mb, string name, object arg) { Call(mb, name, arg, true); }

		// ---- life cycle ----
		/// <summary>Awake (once) and OnEnable for a component that became active.</summary>
		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_destroyed) return;
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
			if (mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}
		/// <summary>Applies an activation change and sends Awake/OnEnable/OnDisable to components whose state changed.</summary>
		internal static void ChangeActive(GameObject go, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			foreach (Transform t in go.transform.SelfAndDescendants()) tree.Add(t.m_gameObject);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in tree[i].m_components.ToArray())
				{
					if (c.m_destroyed) continue;
					if (now) Activate(c);
					else if (c is MonoBehaviour)
					{
						MonoBehaviour mb = (MonoBehaviour)c;
						mb.StopAllCoroutines();
						if (mb.m_enabled) Call(mb, "OnDisable");
					}
				}
			}
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o, float t) { s_destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		static void ProcessDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> kv in s_destroyQueue.ToArray())
				if (kv.Value <= Time.time + 1e-5f) { s_destroyQueue.Remove(kv); if (!kv.Key.m_destroyed) DestroyNow(kv.Key); }
		}
		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is Transform) { Debug.LogError("Can't destroy Transform component"); return; }
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c != null && c.m_gameObject != null)
				{
					bool wasActive = c.m_gameObject.activeInHierarchy;
					c.m_destroyed = true;
					EndComponent(c, wasActive);
					c.m_gameObject.m_components.Remove(c);
				}
				else o.m_destroyed = true;
				return;
			}
			List<Transform> tree = new List<Transform>(go.transform.SelfAndDescendants());
			bool[] active = tree.ConvertAll(t => t.m_gameObject.activeInHierarchy).ToArray();
			for (int i = tree.Count - 1; i >= 0; i--)
			{
				GameObject g = tree[i].m_gameObject;
				g.m_destroyed = true;
				foreach (Component c in g.m_components.ToArray()) { c.m_destroyed = true; EndComponent(c, active[i]); }
				s_objects.Remove(g);
			}
			Transform p = go.transform.m_parent;
			if (p != null) p.m_children.Remove(go.transform);
		}
		static void EndComponent(Component c, bool wasActive)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null) return;
			if (wasActive && mb.m_enabled) Call(mb, "OnDisable");
			if (mb.m_awoken) Call(mb, "OnDestroy");
			foreach (Coroutine co in mb.m_coroutines) co.m_done = true;
			mb.m_coroutines.Clear();
		}

		// ---- instantiate ----
		/// <summary>Deep copy of a GameObject (children, components, fields; references into the copied tree point to the copies).</summary>
		internal static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null) { Object copy = original.ShallowCopy(); copy.name = original.name + "(Clone)"; return copy; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasAsset = s_assetMode; s_assetMode = false;
			GameObject root;
			try { root = CopyTree(srcGo, null, map); }
			finally { s_assetMode = wasAsset; }
			root.name = srcGo.name + "(Clone)";
			Func<Object, Object> remap = o => { Object r; return !ReferenceEquals(o, null) && map.TryGetValue(o, out r) ? r : o; };
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Value is Component && !(kv.Value is Transform)) RemapFields(kv.Value, remap);
			if (root.activeInHierarchy)
				foreach (Transform t in root.transform.SelfAndDescendants())
					if (t.m_gameObject.activeInHierarchy)
						foreach (Component c in t.m_gameObject.m_components.ToArray()) Activate(c);
			return remap(original);
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.layer = src.layer; go.tag = src.tag; go.m_activeSelf = src.m_activeSelf; go.isStatic = src.isStatic;
			map[src] = go; map[src.transform] = go.transform;
			Transform t = go.transform, st = src.transform;
			t.m_parent = parent; if (parent != null) parent.m_children.Add(t);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				// The shallow copy carries every field, private ones included. RemapFields later
				// replaces only Object references, arrays and List<> fields, so other
				// reference-type fields stay shared with the original; Unity's Instantiate copies
				// serialized state instead.
				Component cc = (Component)c.ShallowCopy();
				cc.m_gameObject = go;
				go.m_components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform ch in st.m_children) if (!ch.m_destroyed) CopyTree(ch.m_gameObject, t, map);
			return go;
		}
		static void RemapFields(Object obj, Func<Object, Object> remap)
		{
			((Component)obj).OnCloned(remap);
			for (Type t = obj.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyInstance))
				{
					if (f.IsStatic || f.IsInitOnly && !f.FieldType.IsArray) continue;
					object v = f.GetValue(obj);
					if (v is Object) { f.SetValue(obj, remap((Object)v)); continue; }
					if (v is Array && !f.IsInitOnly)
					{
						Array a = (Array)((Array)v).Clone();
						if (a.Rank == 1) for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object) a.SetValue(remap((Object)a.GetValue(i)), i);
						f.SetValue(obj, a);
						continue;
					}
					if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>) && !f.IsInitOnly)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(e is Object ? remap((Object)e) : e);
						f.SetValue(obj, l);
					}
				}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_routine = routine, m_owner = owner, m_methodName = name };
			if (routine == null || owner.m_destroyed) { co.m_done = true; return co; }
			owner.m_coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void RunCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in mb.m_coroutines.ToArray())
			{
				if (co.m_done || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
				object w = co.m_wait;
				if (w is WaitForSeconds && Time.time + 1e-5f < co.m_waitUntil) continue;
				if (w is Coroutine && !((Coroutine)w).m_done) continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
				Advance(co);
			}
		}
		static void Advance(Coroutine co)
		{
			bool more = false;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception e) { OnException(e); }
			if (!more || co.m_done) { co.m_done = true; co.m_owner.m_coroutines.Remove(co); return; }
			object w = co.m_routine.Current;
			if (w is IEnumerator) w = StartCoroutine(co.m_owner, (IEnumerator)w, null);
			co.m_wait = w;
			if (w is WaitForSeconds) co.m_waitUntil = Time.time + ((WaitForSeconds)w).m_seconds;
		}
		internal static IEnumerator InvokeLater(MonoBehaviour mb, string method, float delay, float rate)
		{
			yield return new WaitForSeconds(delay);
			while (true)
			{
				Call(mb, method);
				if (rate < 0f) yield break;
				yield return new WaitForSeconds(rate);
			}
		}

		// ---- triggers ----
		static void Triggers()
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.m_components) if (c is Collider && !c.m_destroyed && ((Collider)c).enabled) cols.Add((Collider)c);
			HashSet<long> now = new HashSet<long>();
			Bounds[] boxes = new Bounds[cols.Count]; // each box once a frame
			bool[] trigger = new bool[cols.Count];
			for (int i = 0; i < cols.Count; i++) { boxes[i] = cols[i].bounds; trigger[i] = cols[i].isTrigger; }
			for (int t = 0; t < cols.Count; t++)
				for (int o = 0; trigger[t] && o < cols.Count; o++)
				{
					// each pair with a trigger in it once (i < j)
					if (o == t || trigger[o] && o < t) continue;
					int i = Math.Min(t, o), j = Math.Max(t, o);
					Collider a = cols[i], b = cols[j];
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					// Overlap is tested on axis-aligned bounds, and neither collider needs a
					// Rigidbody. Unity tests the actual shapes and sends trigger events only when
					// one collider of the pair has a Rigidbody.
					if (!boxes[i].Intersects(boxes[j])) continue;
					long key = PairKey(a, b);
					now.Add(key);
					s_triggerPairObjs[key] = new[] { a, b };
					string msg = s_triggerPairs.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					TriggerMessage(a, b, msg); TriggerMessage(b, a, msg);
				}
			foreach (long key in s_triggerPairs)
				if (!now.Contains(key))
				{
					Collider[] p = s_triggerPairObjs[key];
					s_triggerPairObjs.Remove(key);
					if (p[0] == null || p[1] == null) continue;
					TriggerMessage(p[0], p[1], "OnTriggerExit"); TriggerMessage(p[1], p[0], "OnTriggerExit");
				}
			s_triggerPairs.Clear(); s_triggerPairs.UnionWith(now);
		}
		static long PairKey(Collider a, Collider b)
		{
			long x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}
		static void TriggerMessage(Collider self, Collider other, string msg)
		{
			if (self.m_destroyed || !self.gameObject.activeInHierarchy) return;
			// Only enabled behaviours get trigger messages here, while Unity also sends them to
			// disabled MonoBehaviours.
			foreach (Component c in self.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && ((MonoBehaviour)c).m_enabled) Call((MonoBehaviour)c, msg, other);
		}
		internal static List<Collider> ActiveColliders()
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.m_components) if (c is Collider && !c.m_destroyed && ((Collider)c).enabled) cols.Add((Collider)c);
			return cols;
		}
	}
}
