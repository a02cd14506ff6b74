// Stand-in for DOTween's easing (DG.Tweening.Ease and DOVirtual.EasedValue).
// A plain replacement written for this project from the callers and the documented behaviour:
// the Penner easing curves that the game's tweens name, over a normalised time of 0..1.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// The easing curves a tween can follow. Unset means the default ease (OutQuad).
	/// </summary>
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutQuad,
		OutCubic,
		InOutCubic,
		OutElastic,
		OutBack,
		OutBounce
	}

	/// <summary>
	/// Tweens that are not attached to any object.
	/// </summary>
	public static class DOVirtual
	{
		/// <summary>
		/// The value between from and to at lifetimePercentage (0..1) of the way, along the given
		/// ease.
		/// </summary>
		public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
		{
			return from + (to - from) * EaseCurves.Evaluate(easeType, lifetimePercentage);
		}
	}

	/// <summary>
	/// The curves themselves: each maps a time of 0..1 to an eased factor that is 0 at the start
	/// and exactly 1 at the end (it may leave 0..1 in between, as Back and Elastic do).
	/// </summary>
	internal static class EaseCurves
	{
		public const Ease DefaultEase = Ease.OutQuad;

		const float BackOvershoot = 1.70158f;
		const float ElasticPeriod = 0.3f;
		const float HalfPi = (float)(Math.PI / 2);
		const float TwoPi = (float)(Math.PI * 2);

		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f)
			{
				return 0f;
			}
			if (t >= 1f)
			{
				return 1f;
			}
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - MathF.Cos(t * HalfPi);
				case Ease.OutQuad:
					return Out(t, 2);
				case Ease.OutCubic:
					return Out(t, 3);
				case Ease.InOutCubic:
					return InOut(t, 3);
				case Ease.OutElastic:
					return 1f - InElastic(1f - t, ElasticPeriod);
				case Ease.OutBack:
					return 1f - InBack(1f - t, BackOvershoot);
				case Ease.OutBounce:
					return OutBounce(t);
				default:
					return Out(t, 2);
			}
		}

		static float Out(float t, int power)
		{
			return 1f - MathF.Pow(1f - t, power);
		}

		static float InOut(float t, int power)
		{
			return t < 0.5f
				? MathF.Pow(2f, power - 1) * MathF.Pow(t, power)
				: 1f - MathF.Pow(2f - 2f * t, power) / 2f;
		}

		/// <summary>
		/// A sine wave of the given period whose amplitude grows as 2^(10(t-1)), so it is 0 at t = 0
		/// and reaches -1..1 at t = 1.
		/// </summary>
		static float InElastic(float t, float period)
		{
			if (t <= 0f)
			{
				return 0f;
			}
			if (t >= 1f)
			{
				return 1f;
			}
			float shift = period / 4f;
			return -MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin((t - 1f - shift) * TwoPi / period);
		}

		static float InBack(float t, float s)
		{
			return t * t * ((s + 1f) * t - s);
		}

		static float OutBounce(float t)
		{
			const float n = 7.5625f;
			const float d = 2.75f;
			if (t < 1f / d)
			{
				return n * t * t;
			}
			if (t < 2f / d)
			{
				t -= 1.5f / d;
				return n * t * t + 0.75f;
			}
			if (t < 2.5f / d)
			{
				t -= 2.25f / d;
				return n * t * t + 0.9375f;
			}
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}
}
