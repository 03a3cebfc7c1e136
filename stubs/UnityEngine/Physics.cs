// Stand-in for the Unity engine's physics: colliders (box, capsule, character controller) keep their
// settings and give world bounds; a CharacterController moves its transform as asked and stands
// where it is (there is no ground to fall to). There is no physics world: a raycast tests the
// enabled colliders' world bounds (axis-aligned boxes), and each frame (after Update) two enabled
// colliders on different active objects whose bounds overlap are in touch, which sends
// OnTriggerEnter, OnTriggerStay and OnTriggerExit to the scripts of either side that have them
// (nothing blocks a movement, so every collider acts as a trigger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An axis-aligned box.</summary>
	public struct Bounds
	{
		internal Vector3 center;
		public Vector3 extents;
		internal Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		internal Vector3 min { get { return center - extents; } }
		internal Vector3 max { get { return center + extents; } }

		/// <summary>The distance along the ray to where it enters the box, if it does.</summary>
		internal bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-08f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		static Collider() { EngineLoop.EngineUpdate += Physics.SendTriggers; }

		/// <summary>The world box around the collider's local box.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c, half;
				LocalBox(out c, out half);
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = c + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					Vector3 w = transform.TransformPoint(corner);
					lo = Vector3.Min(lo, w);
					hi = Vector3.Max(hi, w);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
		/// <summary>The collider's box in its own space: centre and half size.</summary>
		internal virtual void LocalBox(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = Vector3.zero; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 half) { c = center; half = size * 0.5f; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		internal override void LocalBox(out Vector3 c, out Vector3 half)
		{
			c = center;
			half = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>There is no ground to fall to: a controller always stands.</summary>
		public bool isGrounded { get { return true; } }

		/// <summary>Moves the transform by motion (nothing blocks it); a disabled controller stays.</summary>
		public void Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			transform.position += motion;
		}
		internal override void LocalBox(out Vector3 c, out Vector3 half)
		{
			c = center;
			half = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
		}
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;
		internal Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
		internal Vector3 origin { get { return m_origin; } }
		internal Vector3 direction { get { return m_direction; } }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		public Collider collider { get { return m_collider; } }
	}

	public static class Physics
	{
		/// <summary>The pairs of colliders in touch at the last frame.</summary>
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		static readonly string[] s_messages = { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };

		/// <summary>Finds the pairs in touch where one side has a trigger message, and sends them.</summary>
		internal static void SendTriggers()
		{
			List<Collider> all = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled) { all.Add(c); bounds.Add(c.bounds); }
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				if (!Listens(all[i].gameObject)) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (all[i].gameObject == all[j].gameObject || !Overlap(bounds[i], bounds[j])) continue;
					long key = Key(all[i], all[j]);
					if (!now.ContainsKey(key)) now[key] = new KeyValuePair<Collider, Collider>(all[i], all[j]);
				}
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in s_touching)
			{
				Collider a = p.Value.Key, b = p.Value.Value;
				if (!now.ContainsKey(p.Key) && a != null && b != null && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Send(a, b, 2);
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now)
				Send(p.Value.Key, p.Value.Value, s_touching.ContainsKey(p.Key) ? 1 : 0);
			s_touching.Clear();
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now) s_touching.Add(p.Key, p.Value);
		}

		static bool Listens(GameObject go)
		{
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour)
					foreach (string m in s_messages)
						if (EngineLoop.FindMethod(c.GetType(), m) != null) return true;
			return false;
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}
		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}
		static void Send(Collider a, Collider b, int message)
		{
			if (!a.m_destroyed && !b.m_destroyed) a.gameObject.SendMessage(s_messages[message], b, SendMessageOptions.DontRequireReceiver);
			if (!a.m_destroyed && !b.m_destroyed) b.gameObject.SendMessage(s_messages[message], a, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Every enabled collider, on an active object, whose world bounds the ray enters
		/// within maxDistance.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (c.enabled && c.bounds.IntersectRay(ray, out d) && d <= maxDistance)
					hits.Add(new RaycastHit { m_collider = c });
			}
			return hits.ToArray();
		}
	}
}
