// Stand-in for UnityEngine's Quaternion (not Unity's code): a rotation kept as Euler angles in degrees.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion q = new Quaternion();
			q.eulerAngles = euler;
			return q;
		}

		// Turns a point about z only (2D game).
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float a = q.eulerAngles.z * Mathf.Deg2Rad;
			float c = Mathf.Cos(a), s = Mathf.Sin(a);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}
}
