// Stand-in for the Unity engine: Random (one shared generator).
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random rng = new System.Random();

		// 0..1, both ends included.
		public static float value
		{
			get { return rng.Next(0, 16777217) / 16777216f; }
		}

		// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min..max-1: the max is excluded. With min > max, as in Unity, the result is in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
			return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
		}
	}
}
