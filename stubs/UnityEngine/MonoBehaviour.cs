// Stand-in for UnityEngine's MonoBehaviour (not Unity's code): script messages (Awake, OnEnable, Start, Update...)
// found by name at any access level and called by the engine stand-in; an exception in one is logged and the frame
// goes on, as in Unity. Coroutines run on the engine's frames and stop when the object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, on;

		internal override void Sync()
		{
			if (dying || go.isAsset || Engine.building) return;
			if (go.activeInHierarchy && !awoken)
			{
				awoken = true;
				Engine.behaviours.Add(this);
				Call("Awake");
			}
			if (dying) return;
			if (!go.activeInHierarchy) StopAllCoroutines();
			bool now = _enabled && go.activeInHierarchy;
			if (now == on) return;
			on = now;
			Call(now ? "OnEnable" : "OnDisable");
		}

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines)
				if (ReferenceEquals(c.owner, this)) c.done = true;
		}
		#endregion

		#region Messages
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo Method(Type type, string name, int arity)
		{
			if (methods.TryGetValue((type, name, arity), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == arity)
					{
						found = m;
						break;
					}
			return methods[(type, name, arity)] = found;
		}

		internal void Call(string message, params object[] args)
		{
			MethodInfo m = Method(GetType(), message, args.Length);
			if (m == null) return;
			try
			{
				if (m.Invoke(this, args.Length == 0 ? null : args) is IEnumerator routine) StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogError((e as TargetInvocationException)?.InnerException ?? e);
			}
		}

		internal void Message(string message, object value)
		{
			if (Method(GetType(), message, 1) != null) Call(message, new object[] { value });
			else Call(message);
		}
		#endregion
	}
}
