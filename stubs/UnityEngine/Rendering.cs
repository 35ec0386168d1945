// Stand-in for Unity's rendering, sound and effect parts (UnityEngine.Renderer and kinds, Material, Shader, Texture,
// Texture2D, RenderTexture, Mesh, MeshFilter, Camera, Light, AudioSource, AudioClip, ParticleSystem, RenderSettings,
// StaticBatchingUtility, GUI): they keep their state and draw or play nothing. Camera projects points for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, created on first request and cached. Unity's
			// Shader.Find returns null for a shader it cannot find.
			if (!s_shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_shaders[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; name = "Material"; }
		public Material(Material source) { shader = source.shader; name = source.name; CopyPropertiesFromMaterial(source); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { Vector4 v = GetVector("_MainTex_ST"); return new Vector2(v.z, v.w); } set { Vector2 s = mainTextureScale; SetVector("_MainTex_ST", new Vector4(s.x, s.y, value.x, value.y)); } }
		public Vector2 mainTextureScale { get { object o; return m_props.TryGetValue("_MainTex_ST", out o) ? new Vector2(((Vector4)o).x, ((Vector4)o).y) : Vector2.one; } set { Vector2 f = mainTextureOffset; SetVector("_MainTex_ST", new Vector4(value.x, value.y, f.x, f.y)); } }
		public void CopyPropertiesFromMaterial(Material m) { m_props = new Dictionary<string, object>(m.m_props); }
		T Get<T>(string n, T def) { object v; return m_props.TryGetValue(n, out v) && v is T ? (T)v : def; }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { m_props[n] = f; }
		public void SetTexture(string n, Texture t) { m_props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetVector(string n, Vector4 v) { m_props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		internal Material CopyMaterial() { Material m = new Material(this); m.name = name + " (Instance)"; return m; }
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		Material m_shared, m_instance;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		internal override bool IsEnabled { get { return m_enabled; } }
		public bool useLightProbes { get; set; }
		/// <summary>
		/// This is only enabled plus active in the hierarchy, with no camera test. Unity's
		/// isVisible is true only while some camera renders the object.
		/// </summary>
		public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
		public Renderer() { m_shared = new Material(Shader.Find("Diffuse")); m_shared.name = "Default-Diffuse"; }
		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_instance = null; } }
		/// <summary>Like Unity: the first read makes this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get { if (m_instance == null && m_shared != null) { m_instance = m_shared.CopyMaterial(); m_shared = m_instance; } return m_instance; }
			set { m_shared = m_instance = value; }
		}
		internal override void OnCloned(Func<Object, Object> remap) { m_instance = null; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen { get; set; }
	}
	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public Mesh() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		/// <summary>Appends the meshes (vertices moved by their matrices; uvs and triangles kept).</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			// mergeSubMeshes is ignored, so the result is always one triangle list. In Unity,
			// false keeps each instance as its own submesh.
			List<Vector3> v = new List<Vector3>(); List<Vector2> u = new List<Vector2>(); List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				int b = v.Count;
				foreach (Vector3 p in c.mesh.vertices) v.Add(useMatrices ? c.transform.MultiplyPoint3x4(p) : p);
				u.AddRange(c.mesh.uv);
				foreach (int i in c.mesh.triangles) t.Add(b + i);
			}
			vertices = v.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
		}
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; m_pixels = new Color[Math.Max(0, width * height)];
		}
		public Color GetPixel(int x, int y) { return m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { if (colors.Length == m_pixels.Length) m_pixels = (Color[])colors.Clone(); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }
		public void Apply() { }
		public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color[w * h]; return true; }
		/// <summary>Packs the textures in a row (wrapping at maxSize) and returns each one's uv rect.</summary>
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048)
		{
			int x = 0, y = 0, rowH = 0, w = 0;
			List<int[]> pos = new List<int[]>();
			foreach (Texture2D t in textures)
			{
				if (x > 0 && x + t.width > maximumAtlasSize) { x = 0; y += rowH + padding; rowH = 0; }
				pos.Add(new[] { x, y }); x += t.width + padding; rowH = Math.Max(rowH, t.height); w = Math.Max(w, x - padding);
			}
			int h = y + rowH;
			Resize(Math.Max(1, w), Math.Max(1, h));
			Rect[] r = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				SetPixels(pos[i][0], pos[i][1], t.width, t.height, t.m_pixels);
				r[i] = new Rect((float)pos[i][0] / width, (float)pos[i][1] / height, (float)t.width / width, (float)t.height / height);
			}
			return r;
		}
	}
	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public void Release() { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public Rect rect { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Camera() { fieldOfView = 60f; nearClipPlane = 0.3f; orthographicSize = 5f; rect = new Rect(0, 0, 1, 1); }
		public float pixelWidth { get { return (targetTexture != null ? targetTexture.width : Screen.width) * rect.width; } }
		public float pixelHeight { get { return (targetTexture != null ? targetTexture.height : Screen.height) * rect.height; } }
		public Rect pixelRect { get { float W = targetTexture != null ? targetTexture.width : Screen.width, H = targetTexture != null ? targetTexture.height : Screen.height; return new Rect(rect.x * W, rect.y * H, rect.width * W, rect.height * H); } }
		public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }
		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.s_objects.ToArray())
					if (go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera>())
						{
							if (!c.enabled) continue;
							if (go.tag == "MainCamera") return c;
							if (first == null) first = c;
						}
				// When no enabled camera is tagged MainCamera, this falls back to the first
				// enabled camera. Unity's Camera.main returns null in that case.
				return first;
			}
		}
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 hs = HalfSize(l.z);
			if (hs.y == 0f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + 0.5f * l.x / hs.x, 0.5f + 0.5f * l.y / hs.y, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 hs = HalfSize(v.z);
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * hs.x, (v.y - 0.5f) * 2f * hs.y, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3(r.width > 0 ? (s.x - r.x) / r.width : 0f, r.height > 0 ? (s.y - r.y) / r.height : 0f, s.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
		}
	}

	public sealed class Light : Behaviour
	{
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		public AudioClip() { length = 1f; }
	}
	/// <summary>Plays silently: isPlaying stays true for the clip's length (forever when looping).</summary>
	public sealed class AudioSource : Behaviour
	{
		bool m_playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return m_playing; } }
		public AudioSource() { volume = 1f; pitch = 1f; }
		public void Play() { m_playing = clip != null; time = 0f; }
		/// <summary>
		/// The delay is ignored and playback starts at once. Unity's overload waits that many
		/// samples at 44.1 kHz before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playing = false; time = 0f; }
		internal override void EngineUpdate(float dt)
		{
			if (!m_playing) return;
			time += dt * pitch;
			if (clip != null && time >= clip.length) { if (loop) time -= clip.length; else Stop(); }
		}
	}

	/// <summary>Emits nothing; plays for its duration (forever when looping).</summary>
	public sealed class ParticleSystem : Component
	{
		bool m_playing;
		public bool playOnAwake { get; set; }
		public bool loop { get; set; }
		public float duration { get; set; }
		public float time { get; set; }
		public float startLifetime { get; set; }
		public float playbackSpeed { get; set; }
		public ParticleSystem() { playOnAwake = true; duration = 1f; startLifetime = 1f; playbackSpeed = 1f; }
		internal override void OnAdded() { m_playing = playOnAwake; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_playing = true; p.time = 0f; } }
		public void Stop() { Stop(true); }
		/// <summary>
		/// Stopping ends the system at once, so IsAlive turns false immediately. In Unity,
		/// particles already emitted live on and IsAlive stays true until they die.
		/// </summary>
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) p.m_playing = false; }
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_playing) return true; return false; }
		IEnumerable<ParticleSystem> Tree(bool withChildren) { return withChildren ? (IEnumerable<ParticleSystem>)gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		internal override void EngineUpdate(float dt)
		{
			if (!m_playing) return;
			time += dt * playbackSpeed;
			if (!loop && time >= duration + startLifetime) m_playing = false;
		}
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
	}
	public sealed class StaticBatchingUtility
	{
		/// <summary>Batching only speeds up drawing; nothing to do here.</summary>
		public static void Combine(GameObject staticBatchRoot) { }
	}
	public sealed class GUI
	{
		/// <summary>Draws nothing (immediate-mode debug text).</summary>
		public static void Label(Rect position, string text) { }
	}
}
