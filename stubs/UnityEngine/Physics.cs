// Stand-in for Unity's engine (UnityEngine, 4.x API), not the engine itself: plain 2D physics with
// boxes aligned to the axes and no rotation. Bodies fall and land on top of solid colliders; triggers
// raise OnTriggerEnter2D and OnTriggerExit2D; line casts and point queries test layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public bool fixedAngle;
		internal Vector2 force;

		/// <summary>The velocity grows by force / mass over the frame.</summary>
		public void AddForce(Vector2 force) { this.force += force; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector2 box { get { return Vector2.zero; } }
		public Bounds bounds { get { return new Bounds(transform.position, box); } }

		/// <summary>The body the collider moves with: its own object's, or the nearest parent's.</summary>
		internal Rigidbody2D body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.rigidbody2D) return t.rigidbody2D;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		internal override Vector2 box { get { return size; } }
	}

	public static class LayerMask
	{
		static string[] names = { "Default", "", "", "", "", "", "", "", "Ground", "Saws", "Pieces" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<int> ignored = new HashSet<int>();
		static List<Tuple<Collider2D, Collider2D>> touching = new List<Tuple<Collider2D, Collider2D>>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignored.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		static bool Meet(Collider2D a, Collider2D b)
		{
			int l1 = a.gameObject.layer, l2 = b.gameObject.layer;
			return !ignored.Contains(Math.Min(l1, l2) * 32 + Math.Max(l1, l2));
		}

		static IEnumerable<Collider2D> Colliders(int layerMask = ~0)
		{
			return Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			return new RaycastHit2D { collider = Colliders(layerMask).FirstOrDefault(c => Crosses(c.bounds, start, end)) };
		}

		static bool Crosses(Bounds b, Vector2 start, Vector2 end)
		{
			float enter = 0, leave = 1;
			return Slab(start.x, end.x - start.x, b.min.x, b.max.x, ref enter, ref leave)
				&& Slab(start.y, end.y - start.y, b.min.y, b.max.y, ref enter, ref leave);
		}

		static bool Slab(float from, float delta, float min, float max, ref float enter, ref float leave)
		{
			if (Math.Abs(delta) < 1e-6f) return from >= min && from <= max;
			float t1 = (min - from) / delta, t2 = (max - from) / delta;
			enter = Math.Max(enter, Math.Min(t1, t2));
			leave = Math.Min(leave, Math.Max(t1, t2));
			return enter <= leave;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			return Colliders(layerMask).FirstOrDefault(c => c.bounds.Overlaps(new Bounds(point, new Vector3(1e-4f, 1e-4f, 0))));
		}

		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Colliders().ToList();
			List<Collider2D> solids = colliders.Where(c => !c.isTrigger).ToList();
			foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
			{
				body.velocity += (body.force / body.mass + gravity) * dt;
				body.force = Vector2.zero;
				float fall = body.velocity.y * dt;
				body.transform.position += new Vector3(body.velocity.x * dt, fall, 0);
				if (fall > 0) continue;
				// A collider that was above another's top before the move and is below it now lands on it.
				float lift = 0;
				foreach (Collider2D own in solids.Where(c => c.body == body))
				{
					foreach (Collider2D other in solids.Where(c => c.body != body && Meet(own, c)))
					{
						Bounds a = own.bounds, b = other.bounds;
						if (a.Overlaps(b) && a.min.y - fall >= b.max.y - 0.01f) lift = Math.Max(lift, b.max.y - a.min.y);
					}
				}
				if (lift > 0)
				{
					body.transform.position += new Vector3(0, lift, 0);
					body.velocity.y = 0;
				}
			}

			// A collider disabled while it touches a trigger leaves without an exit message.
			var now = new List<Tuple<Collider2D, Collider2D>>();
			foreach (Collider2D a in colliders.Where(c => c.body != null))
			{
				foreach (Collider2D b in colliders.Where(c => c.isTrigger && a.bounds.Overlaps(c.bounds) && Meet(a, c) && c.body != a.body))
				{
					now.Add(Tuple.Create(a, b));
				}
			}
			foreach (var pair in now.Except(touching).ToList())
			{
				Engine.SendToObject(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
				Engine.SendToObject(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
			}
			foreach (var pair in touching.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
			{
				Engine.SendToObject(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
				Engine.SendToObject(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
			}
			touching = now;
		}
	}
}
