// Stand-in for UnityEngine.Mathf, the engine's float maths helpers.
// A plain replacement written for this project from the callers and the documented behaviour.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float helpers that wrap System.Math and cast the result back to float; the short SmoothDamp
	/// calls the full one with Time.deltaTime and an infinite maxSpeed.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		/// <summary>
		/// Always float.Epsilon here; Unity uses the smallest normal float instead on platforms
		/// that flush denormals to zero.
		/// </summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Max(params float[] values)
		{
			if (values == null || values.Length == 0)
			{
				return 0f;
			}
			float result = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] > result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		// Critically damped spring (the closed-form approximation from "Game Programming Gems 4", 1.10).
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			// A zero or negative step returns current at once and leaves the velocity unchanged;
			// Unity has no such early return and runs the formula.
			if (deltaTime <= 0f)
			{
				return current;
			}
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float goal = target;
			float maxChange = maxSpeed * smoothTime;
			float change = Clamp(current - target, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			if ((goal - current > 0f) == (output > goal))
			{
				output = goal;
				currentVelocity = (output - goal) / deltaTime;
			}
			return output;
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Tan(float f)
		{
			return (float)Math.Tan(f);
		}

		public static float Asin(float f)
		{
			return (float)Math.Asin(f);
		}

		public static float Acos(float f)
		{
			return (float)Math.Acos(f);
		}

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Exp(float power)
		{
			return (float)Math.Exp(power);
		}

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static float Ceil(float f)
		{
			return (float)Math.Ceiling(f);
		}

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(0.000001f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		}
	}
}
