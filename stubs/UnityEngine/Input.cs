// Stand-in for UnityEngine's Input (not Unity's code): the keys and the tap that the host gives (Engine.PressKey,
// Engine.Tap) are down during the next frame only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, S = 115 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Unlike Unity's Touch, which also gives position, deltas and tap count, this stub's Touch
	/// holds only a finger id and a phase.
	/// </summary>
	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool tapPending, tapping;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && tapping; }
		public static int touchCount { get { return tapping ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch { fingerId = 0, phase = TouchPhase.Began };
		}

		internal static void Press(KeyCode key) { pending.Add(key); }
		internal static void Tap() { tapPending = true; }

		internal static void NextFrame()
		{
			down = pending;
			pending = new HashSet<KeyCode>();
			tapping = tapPending;
			tapPending = false;
		}

		internal static void Reset()
		{
			pending.Clear();
			down.Clear();
			tapPending = tapping = false;
		}
	}
}
