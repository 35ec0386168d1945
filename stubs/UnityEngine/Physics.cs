// Stand-in for Unity's physics and navigation (UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, Bounds,
// Ray, RaycastHit, Physics, Rigidbody, NavMesh, NavMeshAgent, NavMeshPath, NavMeshHit): colliders are axis-aligned boxes
// (triggers are checked by the frame loop), a ray hits the nearest box, an agent walks straight to its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Axis-aligned boxes are the only collision shape. Collider bounds feed Bounds.IntersectRay,
	/// Physics.RaycastAll runs that test over Engine.ActiveColliders and sorts hits by distance,
	/// and Raycast takes the first hit. NavMesh answers every query as if all space were walkable.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
		/// <summary>Slab test; distance along the (normalized) ray, or false.</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			// tmin starts at 0, so a ray whose origin lies inside a box hits it at distance 0;
			// Unity's raycasts do not report a collider the ray starts inside.
			float tmin = 0f, tmax = float.MaxValue; distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
				if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin; return true;
		}
	}

	public struct Ray
	{
		Vector3 m_direction;
		public Vector3 origin;
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + m_direction * d; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		internal override bool IsEnabled { get { return m_enabled; } }
		public bool isTrigger { get; set; }
		/// <summary>World axis-aligned box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, AbsScale()); } }
		internal Vector3 AbsScale() { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
		internal Bounds RotatedBox(Vector3 center, Vector3 size)
		{
			Vector3 s = Vector3.Scale(size, AbsScale()) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
			Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero); b.extents = ext; return b;
		}
		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			float d; hit = new RaycastHit();
			if (!bounds.IntersectRay(ray, out d) || d > distance) return false;
			hit.collider = this; hit.distance = d; hit.point = ray.GetPoint(d);
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public BoxCollider() { size = Vector3.one; }
		public override Bounds bounds { get { return RotatedBox(center, size); } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		/// <summary>
		/// Only velocity moves the body here, with no gravity, drag or collision response, whereas
		/// a non-kinematic Unity Rigidbody falls under gravity by default.
		/// </summary>
		internal override void EngineUpdate(float dt) { if (!isKinematic && velocity != Vector3.zero) transform.position += velocity * dt; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		/// <summary>Nearest enabled collider of an active object, on a layer of the mask, whose box the ray enters within distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1 }

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; }
		public NavMeshPath() { corners = new Vector3[0]; }
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	/// <summary>The whole world is walkable: paths are straight lines.</summary>
	public static class NavMesh
	{
		static readonly List<string> s_layers = new List<string> { "Default", "Not Walkable", "Jump" };
		public static bool CalculatePath(Vector3 source, Vector3 target, int passableMask, NavMeshPath path)
		{
			path.corners = new[] { source, target }; return true;
		}
		public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = source }; return true;
		}
		public static int GetNavMeshLayerFromName(string name)
		{
			int i = s_layers.IndexOf(name);
			if (i < 0) { s_layers.Add(name); i = s_layers.Count - 1; }
			return i;
		}
	}

	/// <summary>Walks straight to its destination at its speed each frame, turning to face where it goes.</summary>
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 m_destination;
		bool m_hasPath, m_stopped;
		public float speed { get; set; }
		public float radius { get; set; }
		public float stoppingDistance { get; set; }
		public bool updatePosition { get; set; }
		public bool updateRotation { get; set; }
		public int walkableMask { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		public Vector3 velocity { get; set; }
		public NavMeshAgent() { speed = 3.5f; radius = 0.5f; updatePosition = true; updateRotation = true; walkableMask = -1; }
		public bool SetDestination(Vector3 target) { m_destination = target; m_hasPath = true; m_stopped = false; return true; } // Unity 4: a new destination resumes a stopped agent
		public void Stop() { m_stopped = true; velocity = Vector3.zero; }
		public void Resume() { m_stopped = false; }
		public void ResetPath() { m_hasPath = false; velocity = Vector3.zero; }
		public void Move(Vector3 offset) { transform.position += offset; }
		internal override void EngineUpdate(float dt)
		{
			// without a path a velocity set from code moves the agent for this frame, then the agent comes to rest
			if (!m_hasPath || m_stopped) { if (!m_stopped && updatePosition) transform.position += velocity * dt; velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, to = m_destination - pos;
			float dist = to.magnitude;
			if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { velocity = Vector3.zero; return; }
			Vector3 step = Vector3.MoveTowards(pos, m_destination, speed * dt) - pos;
			velocity = dt > 0f ? step / dt : Vector3.zero;
			if (updatePosition) transform.position = pos + step;
			Vector3 flat = new Vector3(to.x, 0f, to.z);
			// The agent faces its flat direction at once, where Unity turns it at the agent's
			// angularSpeed.
			if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
