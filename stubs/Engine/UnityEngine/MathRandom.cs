// Stand-in for UnityEngine.Random, the engine's shared random number source.
// A plain replacement written for this project: one System.Random that starts from a fixed seed (1),
// so that runs repeat; InitState gives it a new seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random(1);

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return generator.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
		}

		// min and max both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return generator.Next(min, max);
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sqr = v.sqrMagnitude;
					if (sqr <= 1f && sqr > 0.0001f)
					{
						return v / Mathf.Sqrt(sqr);
					}
				}
			}
		}
	}
}
