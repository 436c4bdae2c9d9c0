// Stand-in for UnityEngine's Random (not Unity's code): one shared System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 1000001) / 1000000.0); }

		// max exclusive; max <= min gives min.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
