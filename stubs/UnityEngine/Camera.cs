// Stand-in for UnityEngine's Camera (not Unity's code): an orthographic 2D camera that only holds its view size; nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		static Camera found;

		// The first live, active and enabled camera (kept while it stays so).
		public static Camera main
		{
			get
			{
				if (found != null && found.enabled && found.gameObject.activeInHierarchy) return found;
				found = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled) return found = c;
				return null;
			}
		}
	}
}
