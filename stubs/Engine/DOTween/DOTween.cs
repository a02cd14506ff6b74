// Stand-in for the DOTween tweening library's entry point (DG.Tweening.DOTween, LogBehaviour).
// A plain replacement written for this project from the callers and the documented behaviour:
// the tweens that are alive are kept in a list and advanced once a frame by EngineTick, which the
// engine stand-in's frame loop calls.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>How much DOTween writes to the log.</summary>
	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	/// <summary>
	/// Creates tweens and drives them.
	/// </summary>
	public static class DOTween
	{
		/// <summary>Root tweens that are alive (a sequence's children are not listed).</summary>
		static readonly List<Tween> tweens = new List<Tween>();

		static LogBehaviour logBehaviour = LogBehaviour.Default;

		/// <summary>
		/// Sets DOTween up. Recycling is never done here, whatever recycleAllByDefault says, and
		/// safe mode is always on.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
			DOTween.logBehaviour = logBehaviour;
			if (logBehaviour == LogBehaviour.Verbose)
			{
				UnityEngine.Debug.Log("DOTween initialized (plain stand-in)");
			}
		}

		/// <summary>Tweens a float from what getter gives when it starts to endValue.</summary>
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, LerpFloat);
		}

		/// <summary>Tweens a colour, each channel on its own.</summary>
		public static Tweener To(DOGetter<UnityEngine.Color> getter, DOSetter<UnityEngine.Color> setter, UnityEngine.Color endValue, float duration)
		{
			return new TweenerCore<UnityEngine.Color>(getter, setter, endValue, duration, LerpColor);
		}

		/// <summary>Tweens a vector, each axis on its own.</summary>
		public static Tweener To(DOGetter<UnityEngine.Vector3> getter, DOSetter<UnityEngine.Vector3> setter, UnityEngine.Vector3 endValue, float duration)
		{
			return new TweenerCore<UnityEngine.Vector3>(getter, setter, endValue, duration, LerpVector3);
		}

		/// <summary>A new empty sequence; Append adds tweens to it.</summary>
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>
		/// Kills every tween whose target is targetOrId (the object an extension method such as
		/// DOScale was called on); with complete they first jump to their end. Returns how many.
		/// </summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null)
			{
				return 0;
			}
			int count = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && ReferenceEquals(t.target, targetOrId))
				{
					t.KillNow(complete);
					count++;
				}
			}
			return count;
		}

		/// <summary>Kills every tween, without completing them.</summary>
		public static void Clear(bool destroy = false)
		{
			Tween[] all = tweens.ToArray();
			tweens.Clear();
			foreach (Tween t in all)
			{
				t.KillNow(false);
			}
		}

		/// <summary>
		/// Advances every live tween by one frame: by deltaTime (scaled time), or by
		/// unscaledDeltaTime for those with SetUpdate(true). Called once a frame by the engine.
		/// </summary>
		public static void EngineTick(float deltaTime, float unscaledDeltaTime)
		{
			if (tweens.Count == 0)
			{
				return;
			}
			// A copy, so that callbacks and setters may create, kill or clear tweens.
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.paused || t.parent != null)
				{
					continue;
				}
				float dt = t.isIndependentUpdate ? unscaledDeltaTime : deltaTime;
				if (t.Step(ref dt))
				{
					t.active = false;
					Unregister(t);
					t.FireComplete();
				}
			}
		}

		internal static void Register(Tween t)
		{
			tweens.Add(t);
		}

		internal static void Unregister(Tween t)
		{
			tweens.Remove(t);
		}

		internal static void LogSafeMode(string message)
		{
			if (logBehaviour != LogBehaviour.ErrorsOnly)
			{
				UnityEngine.Debug.LogWarning("DOTween safe mode: " + message);
			}
		}

		static float LerpFloat(float a, float b, float f)
		{
			return a + (b - a) * f;
		}

		static UnityEngine.Color LerpColor(UnityEngine.Color a, UnityEngine.Color b, float f)
		{
			return new UnityEngine.Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
		}

		static UnityEngine.Vector3 LerpVector3(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float f)
		{
			return new UnityEngine.Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
		}
	}
}
