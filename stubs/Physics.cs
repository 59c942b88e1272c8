// Stand-in for the game engine's physics: box colliders placed by their transforms, rays against
// them, trigger contacts and rigidbodies that drift after a push.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live() { return enabled && !IsDead() && gameObject.activeInHierarchy; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 p = m.MultiplyPoint3x4(corner);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		/// <summary>The ray's distance to where it enters the box, or -1 when it misses or starts inside.</summary>
		internal float Enter(Ray ray)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - center, d = toLocal.MultiplyVector(ray.direction);
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > half[i]) return -1f;
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > 0f && near <= far ? near : -1f;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// AddForce adds the whole force to velocity here, and no gravity or drag acts; Unity's
		/// default mode scales the push by the physics step divided by mass.
		/// </summary>
		public Vector3 velocity;

		/// <summary>A push of unit mass: the body drifts at the force per second.</summary>
		public void AddForce(Vector3 force) { velocity = velocity + force; }
	}

	public struct Ray
	{
		Vector3 dir;

		public Vector3 origin;

		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static bool queriesHitTriggers = true;

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>The nearest box on the layers of layerMask that the ray enters ahead of its origin, within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			// Only box colliders are tested here, whereas Unity's Raycast tests every collider
			// shape.
			foreach (BoxCollider box in Engine.colliders.OfType<BoxCollider>())
			{
				if (!box.Live() || (box.isTrigger && !queriesHitTriggers) || ((1 << box.gameObject.layer) & layerMask) == 0) continue;
				float t = box.Enter(ray);
				if (t >= 0f && t <= maxDistance && t < best)
				{
					best = t;
					hit.collider = box;
				}
			}
			if (hit.collider == null) return false;
			hit.distance = best;
			hit.point = ray.origin + ray.direction * best;
			return true;
		}

		/// <summary>Sends OnTriggerEnter to both objects once, when two boxes begin to overlap and one is a trigger.</summary>
		internal static void Contacts()
		{
			Engine.colliders.RemoveAll(c => c.IsDead());
			List<BoxCollider> live = Engine.colliders.OfType<BoxCollider>().Where(c => c.Live()).ToList();
			Vector3[] min = new Vector3[live.Count], max = new Vector3[live.Count];
			bool[] listens = new bool[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				live[i].Bounds(out min[i], out max[i]);
				listens[i] = live[i].gameObject.components.OfType<MonoBehaviour>().Any(mb => mb.Has("OnTriggerEnter"));
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					// Unlike Unity, neither object needs a Rigidbody for the message, and only
					// OnTriggerEnter is ever sent, never Stay or Exit.
					if (!(listens[i] || listens[j]) || !(live[i].isTrigger || live[j].isTrigger) || live[i].gameObject == live[j].gameObject) continue;
					if (min[i].x >= max[j].x || min[j].x >= max[i].x || min[i].y >= max[j].y || min[j].y >= max[i].y || min[i].z >= max[j].z || min[j].z >= max[i].z) continue;
					(Collider, Collider) pair = (live[i], live[j]);
					now.Add(pair);
					if (touching.Contains(pair) || !live[i].Live() || !live[j].Live()) continue;
					live[i].gameObject.SendMessage("OnTriggerEnter", live[j]);
					live[j].gameObject.SendMessage("OnTriggerEnter", live[i]);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		internal static void MoveBodies(float deltaTime)
		{
			foreach (GameObject go in Engine.ActiveObjects())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				// Velocity moves localPosition here, so under a rotated or scaled parent the drift
				// differs from Unity's world-space motion.
				if (body != null) go.transform.localPosition += body.velocity * deltaTime;
			}
		}
	}
}
