// Stand-in for UnityEngine's GameObject (not Unity's code): a named object with a Transform and components,
// active state and layer. Making a component active runs Awake/OnEnable at once (while a scene is being built: when
// the build ends); an object the host marks as an asset (Engine.NewPrefab) stays inert until Instantiate copies it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, dontDestroy;
		Transform _transform;

		// An inert prefab asset: no messages, no frames, not found by FindObjectsOfType or physics.
		public bool isAsset;
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = (Transform)Create(typeof(Transform));
			_transform.go = this;
			this.components.Add(_transform);
			all.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !isAsset && ActiveChain; } }
		internal bool ActiveChain { get { return active && (_transform.parentT == null || _transform.parentT.go.ActiveChain); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Refresh();
		}

		// Brings every MonoBehaviour of this hierarchy in line with its active state (Awake, OnEnable, OnDisable).
		internal void Refresh()
		{
			foreach (Component c in components.ToArray()) c.Sync();
			foreach (Transform child in _transform.children.ToArray()) child.go.Refresh();
		}

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.requiredType) == null) AddComponent(r.requiredType);
			Component c = Add(type);
			c.Sync();
			return c;
		}

		// Adds without messages; a Transform type replaces the object's Transform (a RectTransform for UI).
		internal Component Add(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(_transform))
				{
					Transform t = (Transform)Create(type);
					t.go = this;
					_transform.MoveTo(t);
					components[components.IndexOf(_transform)] = t;
					_transform = t;
				}
				return _transform;
			}
			Component c = (Component)Create(type);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(includeInactive, list);
			return list.ToArray();
		}

		void Collect<T>(bool includeInactive, List<T> list)
		{
			if (!includeInactive && !ActiveChain) return;
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			foreach (Transform child in _transform.children) child.go.Collect(includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parentT)
			{
				T found = t.go.GetComponent<T>();
				if (found != null && t.go.ActiveChain) return found;
			}
			return default(T);
		}
		#endregion

		// Calls the named method (any access level) on every MonoBehaviour here, with the value if it takes one.
		public void SendMessage(string methodName, object value = null)
		{
			if (isAsset) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.dying) m.Message(methodName, value);
		}
	}
}
