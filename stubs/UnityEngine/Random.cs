// Stand-in for the Unity engine: Random (seedable; int Range excludes max, float Range includes it).
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_seed = System.Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		public static int seed
		{
			get { return s_seed; }
			set { s_seed = value; s_rng = new System.Random(value); }
		}

		// 0..1, both ends included
		public static float value { get { return s_rng.Next(16777217) / 16777216f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + s_rng.Next(max - min);
			return max + 1 + s_rng.Next(min - max);
		}
	}
}
