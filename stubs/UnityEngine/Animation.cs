// Stand-in for Unity's legacy animation (UnityEngine.Animation, AnimationState, AnimationClip, AnimationEvent, WrapMode):
// no bones move; each state's time advances every frame, wraps/stops by its wrap mode and fires the clip's events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationCullingType { BasedOnRenderers = 1 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		/// <summary>Clips the missing art would hold are placeholders of this length (seconds).</summary>
		public const float PlaceholderLength = 1f;
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationClip() { length = PlaceholderLength; }
		public void AddEvent(AnimationEvent e) { m_events.Add(e); m_events.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public sealed class AnimationState
	{
		internal Animation m_owner;
		internal bool m_enabled;
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which limits the state's animation to that
		/// transform and its children.
		/// </summary>
		public void AddMixingTransform(Transform mix) { }
		internal AnimationState(Animation owner, AnimationClip clip)
		{
			m_owner = owner; this.clip = clip; speed = 1f; weight = 0f;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}
		internal AnimationState Copy(Animation owner) { AnimationState s = (AnimationState)MemberwiseClone(); s.m_owner = owner; return s; }
		WrapMode EffectiveWrap { get { WrapMode w = wrapMode == WrapMode.Default ? m_owner.wrapMode : wrapMode; return w == WrapMode.Default ? WrapMode.Once : w; } }

		/// <summary>Advances the time by dt, fires the events crossed and applies the wrap mode.</summary>
		internal void Advance(float dt)
		{
			if (!m_enabled) return;
			float len = length, from = time, to = time + dt * speed;
			WrapMode w = EffectiveWrap;
			if (len <= 0f) { time = to; return; }
			if (w == WrapMode.Loop || w == WrapMode.PingPong)
			{
				if (speed >= 0f)
					while (to >= len) { Fire(from, len); from = 0f; to -= len; if (!m_enabled) return; }
				Fire(from, to);
				time = to;
			}
			else if (w == WrapMode.ClampForever)
			{
				Fire(from, Mathf.Min(to, len));
				time = Mathf.Min(to, len);
			}
			else
			{
				Fire(from, Mathf.Min(to, len));
				if (to >= len) { m_enabled = false; time = 0f; weight = 0f; }
				else time = to;
			}
		}
		void Fire(float from, float to)
		{
			if (clip == null || to <= from) return;
			foreach (AnimationEvent e in clip.m_events.ToArray())
				if ((e.time > from || (from == 0f && e.time == 0f)) && e.time <= to)
				{
					m_owner.FireEvent(e);
				}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public bool playAutomatically { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public Animation() { playAutomatically = true; }
		internal override void OnCloned(Func<Object, Object> remap)
		{
			Dictionary<string, AnimationState> old = m_states;
			m_states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in old) m_states[kv.Key] = kv.Value.Copy(this);
		}

		/// <summary>The state of that name; a name with no clip gets a placeholder clip (the art is missing).</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				AnimationState s;
				// A name with no clip gets a new placeholder state here, where Unity returns null.
				if (!m_states.TryGetValue(name, out s)) { AnimationClip c = new AnimationClip(); c.name = name; s = new AnimationState(this, c); m_states[name] = s; }
				return s;
			}
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old;
			AnimationState s = new AnimationState(this, clip);
			if (m_states.TryGetValue(newName, out old)) { s.wrapMode = old.wrapMode; s.layer = old.layer; s.speed = old.speed; }
			m_states[newName] = s;
		}
		public AnimationClip GetClip(string name) { AnimationState s; return m_states.TryGetValue(name, out s) ? s.clip : null; }
		public bool IsPlaying(string name) { AnimationState s; return m_states.TryGetValue(name, out s) && s.m_enabled; }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>Plays the state: stops the others of its layer (or all); an already playing state is not rewound.</summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in m_states.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_enabled = false; o.time = 0f; o.weight = 0f; }
			s.m_enabled = true; s.weight = 1f;
			// Always true here, since the indexer creates any missing state; Unity returns false
			// when there is no clip of that name.
			return true;
		}
		/// <summary>
		/// Switches at once and ignores fadeLength, where Unity blends the weights over that many
		/// seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in m_states.Values) { s.m_enabled = false; s.time = 0f; s.weight = 0f; } }
		public void Stop(string name) { AnimationState s; if (m_states.TryGetValue(name, out s)) { s.m_enabled = false; s.time = 0f; s.weight = 0f; } }
		/// <summary>
		/// Empty in this stub; Unity applies the states' current poses to the object.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states.Values).GetEnumerator(); }

		internal override void EngineUpdate(float dt) { foreach (AnimationState s in new List<AnimationState>(m_states.Values)) s.Advance(dt); }
		/// <summary>Calls the event's function, by name, on every MonoBehaviour of this object.</summary>
		internal void FireEvent(AnimationEvent e)
		{
			if (string.IsNullOrEmpty(e.functionName) || gameObject == null) return;
			foreach (Component c in gameObject.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				System.Reflection.MethodInfo m = Engine.FindMethod(mb.GetType(), e.functionName, -1);
				if (m == null) continue;
				System.Reflection.ParameterInfo[] ps = m.GetParameters();
				if (ps.Length > 1) continue;
				object arg = null;
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					arg = t == typeof(AnimationEvent) ? e : t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter
						: t == typeof(int) ? e.intParameter : t.IsEnum ? Enum.ToObject(t, e.intParameter) : (object)e.objectReferenceParameter;
				}
				Engine.Call(mb, e.functionName, arg);
			}
		}
	}
}
