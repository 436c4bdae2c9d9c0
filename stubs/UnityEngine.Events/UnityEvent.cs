// Stand-in for UnityEngine.Events (not Unity's code): UnityAction delegates and UnityEvent with listeners added in code.
// Listeners live in a private list, so a copied object (Instantiate) starts with none, as runtime listeners do in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls;

		public void AddListener(UnityAction call) { (calls ?? (calls = new List<UnityAction>())).Add(call); }
		public void RemoveListener(UnityAction call) { if (calls != null) calls.Remove(call); }
		public void RemoveAllListeners() { if (calls != null) calls.Clear(); }

		// A listener added or removed while invoking takes effect from the next Invoke.
		public void Invoke()
		{
			if (calls == null) return;
			foreach (var call in calls.ToArray()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls;

		public void AddListener(UnityAction<T0> call) { (calls ?? (calls = new List<UnityAction<T0>>())).Add(call); }
		public void RemoveListener(UnityAction<T0> call) { if (calls != null) calls.Remove(call); }
		public void RemoveAllListeners() { if (calls != null) calls.Clear(); }

		public void Invoke(T0 arg0)
		{
			if (calls == null) return;
			foreach (var call in calls.ToArray()) call(arg0);
		}
	}
}
