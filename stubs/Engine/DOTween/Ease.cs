// Stand-in for DOTween's easing (DG.Tweening.Ease and DOVirtual.EasedValue).
// A plain replacement written for this project from the callers and the documented behaviour:
// the usual Penner easing curves over a normalised time of 0..1.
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
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce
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
				case Ease.OutSine:
					return MathF.Sin(t * HalfPi);
				case Ease.InOutSine:
					return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
				case Ease.InQuad:
					return In(t, 2);
				case Ease.OutQuad:
					return Out(t, 2);
				case Ease.InOutQuad:
					return InOut(t, 2);
				case Ease.InCubic:
					return In(t, 3);
				case Ease.OutCubic:
					return Out(t, 3);
				case Ease.InOutCubic:
					return InOut(t, 3);
				case Ease.InQuart:
					return In(t, 4);
				case Ease.OutQuart:
					return Out(t, 4);
				case Ease.InOutQuart:
					return InOut(t, 4);
				case Ease.InQuint:
					return In(t, 5);
				case Ease.OutQuint:
					return Out(t, 5);
				case Ease.InOutQuint:
					return InOut(t, 5);
				case Ease.InExpo:
					return MathF.Pow(2f, 10f * t - 10f);
				case Ease.OutExpo:
					return 1f - MathF.Pow(2f, -10f * t);
				case Ease.InOutExpo:
					return t < 0.5f
						? MathF.Pow(2f, 20f * t - 10f) / 2f
						: (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
				case Ease.InCirc:
					return 1f - MathF.Sqrt(1f - t * t);
				case Ease.OutCirc:
					return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
				case Ease.InOutCirc:
					return t < 0.5f
						? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f
						: (MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
				case Ease.InElastic:
					return InElastic(t, ElasticPeriod);
				case Ease.OutElastic:
					return 1f - InElastic(1f - t, ElasticPeriod);
				case Ease.InOutElastic:
					{
						// The in-out form uses a period half as long again.
						float period = ElasticPeriod * 1.5f;
						return t < 0.5f
							? InElastic(2f * t, period) / 2f
							: 1f - InElastic(2f - 2f * t, period) / 2f;
					}
				case Ease.InBack:
					return InBack(t, BackOvershoot);
				case Ease.OutBack:
					return 1f - InBack(1f - t, BackOvershoot);
				case Ease.InOutBack:
					{
						float s = BackOvershoot * 1.525f;
						return t < 0.5f
							? InBack(2f * t, s) / 2f
							: 1f - InBack(2f - 2f * t, s) / 2f;
					}
				case Ease.InBounce:
					return 1f - OutBounce(1f - t);
				case Ease.OutBounce:
					return OutBounce(t);
				case Ease.InOutBounce:
					return t < 0.5f
						? (1f - OutBounce(1f - 2f * t)) / 2f
						: (1f + OutBounce(2f * t - 1f)) / 2f;
				default:
					return Out(t, 2);
			}
		}

		static float In(float t, int power)
		{
			return MathF.Pow(t, power);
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
