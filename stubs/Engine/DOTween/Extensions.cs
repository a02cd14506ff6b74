// Stand-in for DOTween's extension methods: the chained settings (TweenSettingsExtensions), the
// controls (TweenExtensions) and the shortcut tweens on engine objects (ShortcutExtensions).
// A plain replacement written for this project from the callers and the documented behaviour.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Settings chained onto a new tween; each returns the same tween.
	/// </summary>
	public static class TweenSettingsExtensions
	{
		/// <summary>The easing curve (Unset gives the default, OutQuad).</summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.ease = ease == Ease.Unset ? EaseCurves.DefaultEase : ease;
			}
			return t;
		}

		/// <summary>True runs the tween on unscaled time, so Time.timeScale does not slow it.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null && t.active)
			{
				t.isIndependentUpdate = isIndependentUpdate;
			}
			return t;
		}

		/// <summary>
		/// How many times the tween plays, each time from the start again; -1 is endless. Only
		/// before the tween has started.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && t.active && !t.started)
			{
				t.loops = loops < 0 ? -1 : loops;
			}
			return t;
		}

		/// <summary>Seconds to wait before the first loop. Only before the tween has started.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.started)
			{
				t.delay = delay < 0f ? 0f : delay;
			}
			return t;
		}

		/// <summary>The object that DOTween.Kill(target) finds this tween by.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null && t.active)
			{
				t.target = target;
			}
			return t;
		}

		/// <summary>Called once, when the last loop ends (or when killed with complete).</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onComplete = action;
			}
			return t;
		}
	}

	/// <summary>
	/// Controls of a live tween. A tween inside a sequence is controlled by the sequence, so these
	/// do nothing to it.
	/// </summary>
	public static class TweenExtensions
	{
		/// <summary>
		/// Stops the tween for good; with complete it first jumps to its end value and fires
		/// OnComplete.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null && t.parent == null)
			{
				t.KillNow(complete);
			}
		}

		/// <summary>True while the tween is alive, not paused and not complete (its delay counts).</summary>
		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && !t.paused && !t.isComplete;
		}

		/// <summary>Holds the tween where it is until Play.</summary>
		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.parent == null)
			{
				t.paused = true;
			}
			return t;
		}

		/// <summary>Goes on with a paused tween.</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.parent == null)
			{
				t.paused = false;
			}
			return t;
		}
	}

	/// <summary>
	/// Tweens of engine objects' properties; the object is the tween's target, so
	/// DOTween.Kill(object) finds them and they stop when the object is destroyed.
	/// </summary>
	public static class ShortcutExtensions
	{
		/// <summary>Scales the transform to endValue on all three axes.</summary>
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>Tweens the transform's localScale.</summary>
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return WithTarget(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
		}

		/// <summary>Tweens the transform's localPosition.</summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return WithTarget(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
		}

		/// <summary>Tweens the material's colour.</summary>
		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return WithTarget(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
		}

		/// <summary>Tweens the alpha of the material's colour; its RGB stays as it is.</summary>
		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			DOGetter<float> getter = () => target.color.a;
			DOSetter<float> setter = x =>
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, x);
			};
			return WithTarget(DOTween.To(getter, setter, endValue, duration), target);
		}

		/// <summary>Tweens the audio source's volume.</summary>
		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			if (endValue < 0f)
			{
				endValue = 0f;
			}
			else if (endValue > 1f)
			{
				endValue = 1f;
			}
			return WithTarget(DOTween.To(() => target.volume, x => target.volume = x, endValue, duration), target);
		}

		static Tweener WithTarget(Tweener t, object target)
		{
			t.target = target;
			return t;
		}
	}
}
