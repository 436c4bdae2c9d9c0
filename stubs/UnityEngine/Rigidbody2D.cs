// Stand-in for UnityEngine's Rigidbody2D (not Unity's code): a body that Physics2D.Simulate moves each fixed step.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public bool simulated = true;

		internal bool hasMoveTarget;
		internal Vector2 moveTarget;

		// The body's place is its object's world position (x, y).
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		// Moves the body to the point during the next fixed step.
		public void MovePosition(Vector2 target)
		{
			moveTarget = target;
			hasMoveTarget = true;
		}
	}
}
