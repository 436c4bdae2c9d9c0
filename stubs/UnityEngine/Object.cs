// Stand-in for UnityEngine's Object (not Unity's code): Unity's null rules (a destroyed object == null), Instantiate
// (copies a hierarchy like Unity: every component, its public and [SerializeField] fields, nested [Serializable]
// objects, arrays and lists deep-copied, references inside the copy re-pointed at the copies), Destroy at the end
// of the frame, DestroyImmediate, DontDestroyOnLoad and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool dying, destroyed;

		/// <summary>
		/// Reading or writing the name of a destroyed object still works in this stub, while Unity
		/// throws a MissingReferenceException.
		/// </summary>
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		#region Instantiate
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, true, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			return (T)Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Clone(original, parent, false, true, position, rotation);
		}

		static Object Clone(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object asset = (Object)Create(original.GetType());
				map[original] = asset;
				CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject root = CopyTree(source, map, null);
			foreach (object o in new List<object>(map.Keys))
				if (o is Component) CopyFields(o, map[o], map);
			root.name = source.name + "(Clone)";
			Transform t = root.transform, from = source.transform;
			if (placed)
			{
				t.SetParent(parent, false);
				t.position = position;
				t.rotation = rotation;
			}
			else
			{
				if (parent == null || worldSpace)
				{
					t.localPosition = from.position;
					t.localEulerAngles = from.eulerAngles;
				}
				t.SetParent(parent, worldSpace);
			}
			foreach (object o in map.Values)
				if (o is GameObject g) g.isAsset = false;
			root.Refresh();
			return (Object)map[original];
		}

		// The copy is built inert (isAsset) so that nothing runs before its fields are filled.
		static GameObject CopyTree(GameObject g, Dictionary<object, object> map, Transform parent)
		{
			GameObject c = new GameObject(g.name);
			c.isAsset = true;
			c.active = g.active;
			c.layer = g.layer;
			map[g] = c;
			foreach (Component k in g.components)
			{
				Component n = c.Add(k.GetType());
				map[k] = n;
				if (k is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
			}
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localEulerAngles = g.transform.localEulerAngles;
			c.transform.localScale = g.transform.localScale;
			if (parent != null) c.transform.SetParent(parent, false);
			foreach (Transform child in g.transform.children) CopyTree(child.gameObject, map, c.transform);
			return c;
		}

		internal static object Create(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SavedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null array, list or serializable object field stays null in the copy, whereas
			// Unity's serializer fills such a field with an empty or new one.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object) return map.TryGetValue(v, out object copy) ? copy : v;
			// A plain object reached twice is copied once and shared in the clone, while Unity's
			// serializer gives each field its own separate copy.
			if (map.TryGetValue(v, out object done)) return done;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList list)
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in list) l.Add(CopyValue(e, map));
				return l;
			}
			object c = t.IsValueType ? v : Create(t);
			if (!t.IsValueType) map[v] = c;
			CopyFields(v, c, map);
			return c;
		}

		// Fields that Unity saves (and so Instantiate copies and JsonUtility reads): public or [SerializeField],
		// not readonly or [NonSerialized], of a type Unity can save. The engine's own base classes hold none.
		static readonly Dictionary<Type, List<FieldInfo>> savedFields = new Dictionary<Type, List<FieldInfo>>();
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(object), typeof(ValueType), typeof(Object), typeof(Component),
			typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

		internal static List<FieldInfo> SavedFields(Type type)
		{
			if (savedFields.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Saved(f.FieldType)) list.Add(f);
			return savedFields[type] = list;
		}

		static bool Saved(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Jagged arrays and lists of lists pass this check, though Unity's serializer skips
			// such fields.
			if (t.IsArray) return t.GetArrayRank() == 1 && Saved(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Saved(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly;
		}
		#endregion

		#region Destroy
		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.toDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyNow(obj);
		}

		// OnDisable for the whole hierarchy, then OnDestroy; only then is each part == null.
		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.dying) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			var dead = new List<Object>();
			if (obj is GameObject g) Collect(g, dead);
			else dead.Add(obj);
			foreach (Object o in dead) o.dying = true;
			foreach (Object o in dead)
				if (o is MonoBehaviour m && m.on)
				{
					m.on = false;
					m.Call("OnDisable");
				}
			foreach (Object o in dead)
				if (o is MonoBehaviour m)
				{
					m.StopAllCoroutines();
					if (m.awoken) m.Call("OnDestroy");
					Engine.behaviours.Remove(m);
				}
			foreach (Object o in dead)
			{
				o.destroyed = true;
				if (o is GameObject x) GameObject.all.Remove(x);
			}
			if (obj is Component c) c.go.components.Remove(c);
			else if (obj is GameObject r && r.transform.parentT != null) r.transform.parentT.children.Remove(r.transform);
		}

		static void Collect(GameObject g, List<Object> dead)
		{
			dead.Add(g);
			dead.AddRange(g.components);
			foreach (Transform child in g.transform.children) Collect(child.gameObject, dead);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g == null) return;
			if (g.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else g.dontDestroy = true;
		}
		#endregion

		// Live objects of an active hierarchy (no prefab assets), as an array of the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in GameObject.all)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
