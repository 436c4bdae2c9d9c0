// Stand-in for UnityEngine's Renderer, SpriteRenderer, LineRenderer, TrailRenderer, Material and Sprite
// (not Unity's code): data holders only, nothing is drawn.
namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public int sortingLayerID;
		[SerializeField] Material shared;

		// The material asset shared with every renderer that uses it; a plain one until the host sets another.
		public Material sharedMaterial
		{
			get { if (shared == null) shared = new Material(); return shared; }
			set { shared = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;
	}

	public class LineRenderer : Renderer
	{
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float widthMultiplier = 1f;
		[SerializeField] Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TrailRenderer : Renderer { }
}
