// Stand-in for UnityEngine's Physics2D (not Unity's code): plain axis-aligned boxes and circles.
// Simulate (called by the engine stand-in once per fixed step) moves the bodies, lands falling bodies on
// solid colliders that have no Rigidbody2D, and sends the trigger messages. Queries hit triggers too and
// ignore the angle argument.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		static readonly bool[,] ignored = new bool[32, 32];

		// The layer collision matrix (project settings): ignored layer pairs get no trigger messages.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		struct Shape
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public Vector2 center;
			public Vector2 half;
			public float radius;
			public bool circle;
		}

		struct Pair
		{
			public Collider2D a, b;
			public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
		}

		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y)
			{
				return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
			}
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
		}

		static HashSet<Pair> touching = new HashSet<Pair>(new PairComparer());

		static Physics2D()
		{
			Engine.onReset += () => touching.Clear();
		}

		static Shape ShapeOf(Collider2D c)
		{
			Shape s = new Shape();
			s.collider = c;
			s.body = c.attachedRigidbody;
			s.center = c.WorldCenter();
			s.half = c.HalfExtents();
			s.circle = c.IsCircle;
			s.radius = s.half.x;
			return s;
		}

		static Shape Box(Vector2 center, Vector2 size)
		{
			Shape s = new Shape();
			s.center = center;
			s.half = new Vector2(Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f);
			return s;
		}

		static Shape Circle(Vector2 center, float radius)
		{
			Shape s = new Shape();
			s.center = center;
			s.half = new Vector2(radius, radius);
			s.radius = radius;
			s.circle = true;
			return s;
		}

		// Enabled colliders on live active objects whose layer is in the mask; a collider on a body with
		// simulated off takes no part.
		static List<Shape> Colliders(int layerMask)
		{
			List<Shape> list = new List<Shape>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Shape s = ShapeOf(c);
				if (s.body != null && !s.body.simulated) continue;
				list.Add(s);
			}
			return list;
		}

		static Vector2 ClosestPointOnBox(Vector2 p, Shape box)
		{
			return new Vector2(Mathf.Clamp(p.x, box.center.x - box.half.x, box.center.x + box.half.x),
				Mathf.Clamp(p.y, box.center.y - box.half.y, box.center.y + box.half.y));
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.circle && b.circle) return Vector2.Distance(a.center, b.center) < a.radius + b.radius;
			if (a.circle) return Vector2.Distance(a.center, ClosestPointOnBox(a.center, b)) < a.radius;
			if (b.circle) return Vector2.Distance(b.center, ClosestPointOnBox(b.center, a)) < b.radius;
			return Mathf.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Mathf.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
		}

		// Distance along a unit direction at which the ray enters the box (0 if it starts inside), or -1.
		static float RayBox(Vector2 origin, Vector2 dir, Vector2 center, Vector2 half)
		{
			float tMin = 0f, tMax = float.PositiveInfinity;
			float[] o = { origin.x, origin.y }, d = { dir.x, dir.y }, lo = { center.x - half.x, center.y - half.y }, hi = { center.x + half.x, center.y + half.y };
			for (int i = 0; i < 2; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return -1f;
			}
			return tMin;
		}

		static float RayCircle(Vector2 origin, Vector2 dir, Vector2 center, float radius)
		{
			Vector2 m = origin - center;
			float c = Vector2.Dot(m, m) - radius * radius;
			if (c <= 0f) return 0f;
			float b = Vector2.Dot(m, dir);
			float disc = b * b - c;
			if (b > 0f || disc < 0f) return -1f;
			return -b - Mathf.Sqrt(disc);
		}

		// A box of halfSize (zero for a ray) swept from origin along direction; the nearest collider it meets.
		static RaycastHit2D Cast(Vector2 origin, Vector2 halfSize, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			Vector2 dir = direction.normalized;
			bool ray = halfSize.x == 0f && halfSize.y == 0f;
			float bestT = float.PositiveInfinity;
			foreach (Shape s in Colliders(layerMask))
			{
				// A box cast treats a circle collider as its bounding square, so near the circle's
				// rim it can report a hit that the round shape would miss. Unity sweeps the box
				// against the true circle.
				float t = s.circle && ray
					? RayCircle(origin, dir, s.center, s.radius)
					: RayBox(origin, dir, s.center, s.half + halfSize);
				if (t < 0f || t > distance || t >= bestT) continue;
				bestT = t;
				best.collider = s.collider;
				best.distance = t;
				Vector2 at = origin + dir * t;
				best.point = s.circle ? s.center + (at - s.center).normalized * s.radius : ClosestPointOnBox(at, s);
				if (ray) best.point = at;
			}
			return best;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, Vector2.zero, direction, distance, layerMask);
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, new Vector2(Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f), direction, distance, layerMask);
		}

		static int Overlaps(Shape area, Collider2D[] results, int layerMask)
		{
			int count = 0;
			foreach (Shape s in Colliders(layerMask))
			{
				if (count >= results.Length) break;
				if (Overlap(area, s)) results[count++] = s.collider;
			}
			return count;
		}

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Collider2D[] one = new Collider2D[1];
			return Overlaps(Box(point, size), one, layerMask) > 0 ? one[0] : null;
		}

		public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask)
		{
			return Overlaps(Box(point, size), results, layerMask);
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
		{
			return Overlaps(Circle(point, radius), results, layerMask);
		}

		// One fixed step: move bodies, land the falling ones, then trigger messages.
		internal static void Simulate(float dt)
		{
			List<Shape> ground = new List<Shape>();
			foreach (Shape s in Colliders(~0))
				if (!s.collider.isTrigger && s.body == null) ground.Add(s);

			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (!body.simulated) continue;
				List<Shape> before = new List<Shape>();
				foreach (Collider2D c in body.GetComponentsInChildren<Collider2D>())
					if (c.enabled && !c.isTrigger && c.attachedRigidbody == body) before.Add(ShapeOf(c));

				Vector2 from = body.position;
				if (body.hasMoveTarget)
				{
					body.position = body.moveTarget;
					body.hasMoveTarget = false;
				}
				else
				{
					// Only the y part of gravity reaches the body, so a non-zero gravity.x does
					// nothing here. Unity applies the whole gravity vector, scaled by
					// gravityScale.
					body.velocity.y += body.gravityScale * gravity.y * dt;
					body.position = from + body.velocity * dt;
				}
				if (body.angularVelocity != 0f) body.transform.Rotate(new Vector3(0f, 0f, body.angularVelocity * dt));

				float drop = from.y - body.position.y;
				// Only a downward move is resolved: rising or sideways moves pass through solid
				// colliders, and no OnCollisionEnter2D, Stay2D or Exit2D messages are sent. Unity
				// resolves contacts in every direction and sends those messages.
				if (drop <= 0f) continue;
				// Rise onto the highest top that a solid collider of the body passed through on the way down.
				float lift = 0f;
				foreach (Shape b in before)
				{
					float oldBottom = b.center.y - b.half.y, newBottom = oldBottom - drop;
					float x = b.center.x + body.position.x - from.x;
					foreach (Shape g in ground)
					{
						float top = g.center.y + g.half.y;
						// Landing uses each collider's box extents and skips the layer collision
						// matrix, so circles land as squares and ignored layer pairs still stand
						// on each other. In Unity, contacts follow the true shapes and obey the
						// matrix.
						if (Mathf.Abs(x - g.center.x) < b.half.x + g.half.x && top <= oldBottom + 0.01f && top > newBottom)
							lift = Mathf.Max(lift, top - newBottom);
					}
				}
				if (lift > 0f)
				{
					body.position = body.position + new Vector2(0f, lift);
					if (body.velocity.y < 0f) body.velocity.y = 0f;
				}
			}

			List<Shape> all = Colliders(~0);
			HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Shape a = all[i], b = all[j];
					if (!a.collider.isTrigger && !b.collider.isTrigger) continue;
					if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body)) continue;
					if (ignored[a.collider.gameObject.layer, b.collider.gameObject.layer]) continue;
					if (Overlap(a, b)) now.Add(new Pair(a.collider, b.collider));
				}

			HashSet<Pair> was = touching;
			touching = now;
			foreach (Pair p in now)
				Send(p, was.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (Pair p in was)
				if (!now.Contains(p)) Send(p, "OnTriggerExit2D");
		}

		static void Send(Pair p, string message)
		{
			if (p.a == null || p.b == null) return;
			SendTo(p.a, p.b, message);
			SendTo(p.b, p.a, message);
		}

		// To the collider's object and, if the collider sits on a child of its body, to the body's object too.
		static void SendTo(Collider2D self, Collider2D other, string message)
		{
			if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
			GameObject go = self.gameObject;
			go.SendMessage(message, other);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy) body.gameObject.SendMessage(message, other);
		}
	}
}
