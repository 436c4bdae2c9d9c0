// Stand-in for UnityEngine's RaycastHit2D (not Unity's code): what a Physics2D cast hit; true when it hit something.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Vector2 point;
		public float distance;
		public Collider2D collider;

		// The hit body's transform, else the hit collider's.
		public Transform transform
		{
			get
			{
				if (collider == null) return null;
				Rigidbody2D body = collider.attachedRigidbody;
				return body != null ? body.transform : collider.transform;
			}
		}

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
