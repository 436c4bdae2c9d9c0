// Stand-in for UnityEngine's Collider2D, BoxCollider2D and CircleCollider2D (not Unity's code):
// axis-aligned shapes that Physics2D tests; rotation is ignored.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		// Rigidbody2D on this object or the nearest parent that has one.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal Vector2 WorldScale() { return transform.lossyScale; }

		// World centre: position + offset, scaled (a negative scale mirrors the offset).
		internal Vector2 WorldCenter()
		{
			Vector2 s = WorldScale();
			Vector3 p = transform.position;
			return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
		}

		// Half size of the axis-aligned box around the shape.
		internal abstract Vector2 HalfExtents();

		internal bool IsCircle { get { return this is CircleCollider2D; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 HalfExtents()
		{
			Vector2 s = WorldScale();
			return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius()
		{
			Vector2 s = WorldScale();
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
		}

		internal override Vector2 HalfExtents()
		{
			float r = WorldRadius();
			return new Vector2(r, r);
		}
	}
}
