// Stand-in for UnityEngine.Random, the engine's shared random number source.
// A plain replacement written for this project: one System.Random that starts from a fixed seed (1),
// so that runs repeat; InitState gives it a new seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random(1);
		static int currentSeed = 1;

		public static void InitState(int seed)
		{
			currentSeed = seed;
			generator = new System.Random(seed);
		}

		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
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

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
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

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		// A uniformly distributed rotation (three uniform numbers mapped onto the unit quaternions).
		public static Quaternion rotation
		{
			get
			{
				float u1 = value;
				float u2 = value * 2f * Mathf.PI;
				float u3 = value * 2f * Mathf.PI;
				float a = Mathf.Sqrt(1f - u1);
				float b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}

		public static Quaternion rotationUniform
		{
			get { return rotation; }
		}

		public static Color ColorHSV()
		{
			return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
		{
			float h = Range(hueMin, hueMax);
			float s = Range(saturationMin, saturationMax);
			float v = Range(valueMin, valueMax);
			float sector = Mathf.Repeat(h, 1f) * 6f;
			int i = Mathf.FloorToInt(sector) % 6;
			float f = sector - Mathf.Floor(sector);
			float p = v * (1f - s);
			float q = v * (1f - s * f);
			float t = v * (1f - s * (1f - f));
			switch (i)
			{
				case 0: return new Color(v, t, p);
				case 1: return new Color(q, v, p);
				case 2: return new Color(p, v, t);
				case 3: return new Color(p, q, v);
				case 4: return new Color(t, p, v);
				default: return new Color(v, p, q);
			}
		}
	}
}
