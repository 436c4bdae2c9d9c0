// Stand-in for UnityEngine's Camera (not Unity's code): an orthographic 2D camera that only holds its view size; nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		// The first live, active and enabled camera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled) return c;
				return null;
			}
		}
	}
}
