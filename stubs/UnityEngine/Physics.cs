// Stand-in for the Unity engine (not Unity's code): axis-aligned box colliders, ray and line
// queries, and the contact pairs that the host turns into trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Any Collider that is not a BoxCollider reports no box, so Raycast always skips it, while
		/// Unity's raycasts hit every collider shape.
		/// </summary>
		internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
		internal bool Live { get { return !destroyed && enabled && go.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box always stays axis-aligned and scaled by lossyScale, ignoring rotation, while
		/// Unity's BoxCollider turns with its transform.
		/// </summary>
		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
			Vector3 h = Vector3.Scale(size, s) * 0.5f;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			min = c - h; max = c + h;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static List<Collider> Live() { return Host.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList(); }

		/// <summary>
		/// Passes -1, so every layer is searched, while Unity's default mask leaves out the Ignore
		/// Raycast layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, -1); }
		// Nearest box first; a box that holds the origin is skipped, a touched face counts.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Box(out Vector3 min, out Vector3 max)) continue;
				if (Inside(origin, min, max)) continue;
				float t0 = 0, t1 = float.PositiveInfinity;
				if (!Slab(origin.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, d.y, min.y, max.y, ref t0, ref t1) || !Slab(origin.z, d.z, min.z, max.z, ref t0, ref t1)) continue;
				if (t0 <= maxDistance + 1E-5f && t0 < best)
				{
					best = t0;
					hit = new RaycastHit { collider = c, distance = t0, point = origin + d * t0 };
				}
			}
			return hit.collider != null;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			return Raycast(start, end - start, out hit, Vector3.Distance(start, end), layerMask);
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1E-7f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1 + 1E-6f;
		}
		static bool Inside(Vector3 p, Vector3 min, Vector3 max)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}

		internal static bool HasBody(Transform t) { return t != null && (t.GetComponent<Rigidbody>() != null || HasBody(t.parent)); }

		// Pairs of live colliders whose boxes overlap (touching faces do not), one side with a body.
		internal static Dictionary<Tuple<Collider, Collider>, bool> Contacts()
		{
			var pairs = new Dictionary<Tuple<Collider, Collider>, bool>();
			List<Collider> all = Live();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !(HasBody(a.transform) || HasBody(b.transform))) continue;
					a.Box(out Vector3 amin, out Vector3 amax);
					b.Box(out Vector3 bmin, out Vector3 bmax);
					const float e = 1E-4f;
					if (amin.x < bmax.x - e && bmin.x < amax.x - e && amin.y < bmax.y - e && bmin.y < amax.y - e && amin.z < bmax.z - e && bmin.z < amax.z - e)
						pairs[Tuple.Create(a, b)] = a.isTrigger || b.isTrigger;
				}
			return pairs;
		}
	}
}
