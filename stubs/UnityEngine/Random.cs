// Stand-in for Unity's UnityEngine.Random: Unity's xorshift128 generator; a fixed start seed so that runs repeat.
namespace UnityEngine
{
	public sealed class Random
	{
		static uint s0, s1, s2, s3;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1 (両端を含む)
		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		// float 版は max を含む
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// int 版は max を含まない (min > max なら (max, min])
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)(min + Next() % (uint)((long)max - min));
			return (int)(min - Next() % (uint)((long)min - max));
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
