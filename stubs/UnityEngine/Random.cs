// Stand-in for the Unity engine (UnityEngine): Random, Unity's random numbers backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		// A float between min and max, both included.
		public static float Range(float min, float max)
		{
			float t = NextFloat();
			return min * t + (1f - t) * max;
		}

		// An int from min included to max excluded; min when they are equal; from min down to max excluded when max < min.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return (int)(min + generator.NextInt64((long)max - min));
			}
			if (min > max)
			{
				return (int)(min - generator.NextInt64((long)min - max));
			}
			return min;
		}

		// Like Unity: 23 random bits over 2^23 - 1, so 0 and 1 can both come out.
		static float NextFloat()
		{
			return generator.Next(0x800000) * (1f / 8388607f);
		}
	}
}
