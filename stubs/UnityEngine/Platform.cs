// Stand-in for Unity's player services (UnityEngine.Input, Touch, PlayerPrefs, Resources, TextAsset, Application,
// AsyncOperation, Debug, Screen, SystemInfo, the script attributes, AndroidJavaClass/AndroidJavaObject).
// The host feeds input, sets the screen/device values, the PlayerPrefs file, the Resources folder and the scene loader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this() { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	/// <summary>Touches come from the host: SetTouches (held until changed) or Tap/Drag (played over the next frames).</summary>
	public sealed class Input
	{
		static Touch[] s_touches = new Touch[0];
		static readonly Queue<Touch[]> s_script = new Queue<Touch[]>();
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		/// <summary>Host hook: the touches of the next frames (held until changed).</summary>
		public static void SetTouches(params Touch[] touches) { s_script.Clear(); s_touches = touches ?? new Touch[0]; }
		/// <summary>Host hook: a tap at a screen point: Began next frame, Ended the frame after.</summary>
		public static void Tap(float x, float y)
		{
			Vector2 p = new Vector2(x, y);
			s_script.Enqueue(new[] { new Touch(0, p, TouchPhase.Began) });
			s_script.Enqueue(new[] { new Touch(0, p, TouchPhase.Ended) });
			s_script.Enqueue(new Touch[0]);
		}
		/// <summary>Host hook: a drag from a to b over the given frames.</summary>
		public static void Drag(Vector2 a, Vector2 b, int frames)
		{
			frames = Math.Max(1, frames);
			s_script.Enqueue(new[] { new Touch(0, a, TouchPhase.Began) });
			for (int i = 1; i <= frames; i++) { Vector2 p = Vector2.Lerp(a, b, (float)i / frames); s_script.Enqueue(new[] { new Touch(0, p, TouchPhase.Moved) }); }
			s_script.Enqueue(new[] { new Touch(0, b, TouchPhase.Ended) });
			s_script.Enqueue(new Touch[0]);
		}
		internal static void BeginFrame()
		{
			if (s_script.Count > 0) s_touches = s_script.Dequeue();
			foreach (Touch t in s_touches)
			{
				mousePosition = new Vector3(t.position.x, t.position.y, 0f);
			}
		}
		internal static void Reset() { s_touches = new Touch[0]; s_script.Clear(); mousePosition = Vector3.zero; }
		public static bool GetKeyDown(KeyCode k) { return false; }
	}
	public enum KeyCode { Escape = 27 }

	/// <summary>Kept in memory; Save() writes them as JSON to FilePath (read back on first use).</summary>
	public sealed class PlayerPrefs
	{
		sealed class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
		static Store s_store;
		static string s_path = Path.Combine(Directory.GetCurrentDirectory(), "game.prefs.json");
		/// <summary>Host/test hook: where the prefs live (setting it drops the memory copy; the file is read on next use).</summary>
		public static string FilePath { get { return s_path; } set { s_path = value; s_store = null; } }
		static Store S
		{
			get
			{
				if (s_store == null)
				{
					try { s_store = File.Exists(s_path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_path)) : null; }
					catch (Exception e) { Debug.LogError("PlayerPrefs: can't read " + s_path + ": " + e.Message); }
					if (s_store == null) s_store = new Store();
				}
				return s_store;
			}
		}
		static void Remove(string k) { S.ints.Remove(k); S.floats.Remove(k); S.strings.Remove(k); }
		public static void SetInt(string k, int v) { Remove(k); S.ints[k] = v; }
		public static int GetInt(string k, int def) { int v; return S.ints.TryGetValue(k, out v) ? v : def; }
		public static void SetFloat(string k, float v) { Remove(k); S.floats[k] = v; }
		public static float GetFloat(string k, float def) { float v; return S.floats.TryGetValue(k, out v) ? v : def; }
		public static void SetString(string k, string v) { Remove(k); S.strings[k] = v; }
		public static string GetString(string k, string def) { string v; return S.strings.TryGetValue(k, out v) ? v : def; }
		public static void DeleteAll() { s_store = new Store(); }
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(s_path, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { text = ""; }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
		public override string ToString() { return text; }
	}

	/// <summary>Text assets are files under RootPath; everything else (the missing art) is a blank placeholder.</summary>
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		/// <summary>Host/test hook: the folder standing for the game's Resources folders.</summary>
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Host hook: gives a placeholder prefab (path, object) the game's own scripts that the prefab carried.</summary>
		public static Action<string, GameObject> OnPlaceholder;
		internal static void ClearCache() { s_cache.Clear(); }
		static TextAsset LoadText(string path)
		{
			foreach (string ext in new[] { ".json", ".txt", ".bytes" })
			{
				string f = Path.Combine(RootPath, path + ext);
				if (File.Exists(f)) { TextAsset t = new TextAsset(File.ReadAllText(f)); t.name = Path.GetFileName(path); return t; }
			}
			return null;
		}
		/// <summary>A TextAsset if the file exists, else a placeholder prefab named after the path's last part
		/// (a template outside the scene, with an Animation and a MeshRenderer, ready to Instantiate); the same object each time.</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string key = path + "|" + type.Name;
			Object o;
			if (s_cache.TryGetValue(key, out o) && o != null) return o;
			o = LoadText(path);
			if (o == null || !type.IsInstanceOfType(o))
			{
				if (type == typeof(TextAsset)) return null;
				string n = path.Substring(path.LastIndexOf('/') + 1);
				if (type == typeof(Object) || type == typeof(GameObject))
				{
					bool was = Engine.s_assetMode; Engine.s_assetMode = true;
					try
					{
						GameObject go = new GameObject(n);
						go.AddComponent<Animation>(); go.AddComponent<MeshRenderer>();
						if (OnPlaceholder != null) OnPlaceholder(path, go);
						o = go;
					}
					finally { Engine.s_assetMode = was; }
				}
				else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
				else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
				else if (type.IsSubclassOf(typeof(Object)) && !type.IsAbstract && !type.IsSubclassOf(typeof(Component)) && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
				else return null;
				o.name = n;
			}
			s_cache[key] = o;
			return o;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Application
	{
		/// <summary>Host hook: builds the named scene (called after the old scene's objects are destroyed).</summary>
		public static Action<string> sceneLoader;
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }
		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name, null); }
		/// <summary>Loads the scene at the end of this frame; the operation is done from then on.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation(); Engine.RequestScene(name, op); return op; }
		public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
	}

	/// <summary>Screen size in pixels, set by the host (default 1280x720).</summary>
	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 160f;
	}

	/// <summary>Device values, set by the host (defaults: 2048 MB memory, 512 MB graphics memory).</summary>
	public sealed class SystemInfo
	{
		public static int systemMemorySize { get; set; } = 2048;
		public static int graphicsMemorySize { get; set; } = 512;
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	/// <summary>No Java here: calls do nothing and return their type's default (the ad and pay SDKs behind them are absent).</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public void CallStatic(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) { return default(T); }
		public T Get<T>(string field) { return default(T); }
		public T GetStatic<T>(string field) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
