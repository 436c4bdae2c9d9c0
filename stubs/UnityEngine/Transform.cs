// Stand-in for UnityEngine's Transform and RectTransform (not Unity's code): the hierarchy (parent, children) and
// placement. World position = parent position + parent world scale * local position; rotation is kept as Euler
// angles and does not turn children (a 2D game). A RectTransform's anchoredPosition is its local x, y.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 local, scale = Vector3.one, euler;

		internal Transform() { }

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			Vector3 worldPosition = position, worldScale = lossyScale, worldEuler = eulerAngles;
			bool wasKept = root.go.dontDestroy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			else go.dontDestroy = wasKept;
			if (worldPositionStays)
			{
				position = worldPosition;
				scale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
				eulerAngles = worldEuler;
			}
			go.Refresh();
		}

		// Hands parent, children and placement to the Transform that replaces this one.
		internal void MoveTo(Transform t)
		{
			t.parentT = parentT;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			t.children = children;
			foreach (Transform child in children) child.parentT = t;
			t.local = local;
			t.scale = scale;
			t.euler = euler;
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); } }

		public Vector3 position
		{
			get { return parentT == null ? local : parentT.position + Vector3.Scale(parentT.lossyScale, local); }
			set { local = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale); }
		}

		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = Wrap(value); }
		}

		public Vector3 eulerAngles
		{
			get { return parentT == null ? euler : Wrap(parentT.eulerAngles + euler); }
			set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
		}

		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

		public void Rotate(Vector3 eulers) { localEulerAngles = euler + eulers; }

		// Moves along the object's own axes (its rotation, not its scale).
		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		// Angles read back in [0, 360), as Unity gives them.
		static Vector3 Wrap(Vector3 v) { return new Vector3(Angle(v.x), Angle(v.y), Angle(v.z)); }
		static float Angle(float a) { a %= 360f; return a < 0f ? a + 360f : a; }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
