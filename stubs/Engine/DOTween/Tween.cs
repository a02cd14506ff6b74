// Stand-in for DOTween's tween classes (DG.Tweening.Tween, Tweener, TweenCallback and the
// getter/setter delegates). A plain replacement written for this project from the callers and the
// documented behaviour: no pooling or recycling, and tweens advance only in DOTween.EngineTick.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>
	/// A callback without arguments (OnComplete).
	/// </summary>
	public delegate void TweenCallback();

	/// <summary>
	/// Something that moves over time: a Tweener or a Sequence. The state below is set by the
	/// chained settings (SetEase, SetDelay, ...) and by DOTween's tick.
	/// </summary>
	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal Ease ease = EaseCurves.DefaultEase;
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;

		/// <summary>
		/// False once killed; a tween on its own is also killed when it completes (one in a sequence
		/// lives as long as the sequence).
		/// </summary>
		internal bool active = true;
		internal bool paused;
		internal bool isComplete;
		/// <summary>Set once the tween has read its start values, after its first delay.</summary>
		internal bool started;
		/// <summary>Appended to a sequence, which drives it from then on.</summary>
		internal Sequence parent;

		float delayElapsed;
		float loopElapsed;
		int completedLoops;

		internal Tween()
		{
			DOTween.Register(this);
		}

		/// <summary>
		/// Loops as counted for playing: 0 and 1 both mean one play, -1 endless; inside a sequence an
		/// endless child plays once, or the sequence would never move past it.
		/// </summary>
		internal int EffectiveLoops
		{
			get
			{
				if (loops < 0)
				{
					return parent != null ? 1 : -1;
				}
				return loops < 1 ? 1 : loops;
			}
		}

		/// <summary>Seconds all the loops take, not counting the delay.</summary>
		internal virtual float FullDuration()
		{
			int totalLoops = EffectiveLoops;
			return totalLoops < 0 ? float.PositiveInfinity : duration * totalLoops;
		}

		/// <summary>
		/// Advances the tween by dt seconds. Returns true when it has just reached its end (its last
		/// loop is done); dt is then what is left of the time for whatever comes next. Returns false
		/// while it still runs and when it was killed meanwhile (check active).
		/// </summary>
		internal bool Step(ref float dt)
		{
			if (!active || isComplete)
			{
				return false;
			}
			if (IsTargetDestroyed())
			{
				KillSilently();
				return false;
			}
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
				{
					dt = 0f;
					return false;
				}
				dt = delayElapsed - delay;
				delayElapsed = delay;
			}
			if (!started)
			{
				started = true;
				if (!Startup() || !active)
				{
					return false;
				}
			}
			return StepBody(ref dt);
		}

		/// <summary>
		/// The part after the delay: Tweener interpolates its value, Sequence drives its children.
		/// </summary>
		internal virtual bool StepBody(ref float dt)
		{
			int totalLoops = EffectiveLoops;
			if (duration <= 0f)
			{
				// Nothing to wait for: every loop ends at once (an endless one sits at its end).
				if (!ApplyEnd() || !active)
				{
					return false;
				}
				if (totalLoops < 0)
				{
					dt = 0f;
					return false;
				}
				completedLoops = totalLoops;
				isComplete = true;
				return true;
			}
			loopElapsed += dt;
			while (loopElapsed >= duration)
			{
				loopElapsed -= duration;
				completedLoops++;
				if (totalLoops >= 0 && completedLoops >= totalLoops)
				{
					if (!ApplyEnd() || !active)
					{
						return false;
					}
					dt = loopElapsed;
					loopElapsed = duration;
					isComplete = true;
					return true;
				}
			}
			dt = 0f;
			// Loops restart: each one runs again from the start value to the end value.
			ApplyAt(EaseCurves.Evaluate(ease, loopElapsed / duration));
			return false;
		}

		/// <summary>
		/// Back to the state before the first step, keeping the start values already read (used when
		/// a looping sequence plays its children again).
		/// </summary>
		internal virtual void Rewind()
		{
			isComplete = false;
			delayElapsed = 0f;
			loopElapsed = 0f;
			completedLoops = 0;
		}

		/// <summary>
		/// Jumps straight to the end (reading the start values first if the tween never started),
		/// then fires OnComplete. Returns false if the tween got killed on the way.
		/// </summary>
		internal virtual bool CompleteNow()
		{
			if (IsTargetDestroyed())
			{
				KillSilently();
				return false;
			}
			if (!started)
			{
				started = true;
				if (!Startup() || !active)
				{
					return false;
				}
			}
			if (!ApplyEnd() || !active)
			{
				return false;
			}
			isComplete = true;
			FireComplete();
			return true;
		}

		/// <summary>Reads the start values; false if that failed and the tween was killed.</summary>
		internal virtual bool Startup()
		{
			return true;
		}

		/// <summary>Sets the value at an eased factor (0 = start, 1 = end).</summary>
		internal virtual bool ApplyAt(float easedFactor)
		{
			return true;
		}

		/// <summary>Sets the exact end value; false if that failed and the tween was killed.</summary>
		internal virtual bool ApplyEnd()
		{
			return true;
		}

		internal bool IsTargetDestroyed()
		{
			UnityEngine.Object unityObject = target as UnityEngine.Object;
			if ((object)unityObject == null)
			{
				// No target, or one that is not an engine object.
				return false;
			}
			// The engine's == says that a destroyed object is null.
			return unityObject == null;
		}

		/// <summary>Runs OnComplete; an exception there is logged and goes no further.</summary>
		internal void FireComplete()
		{
			TweenCallback callback = onComplete;
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				DOTween.LogSafeMode("an OnComplete callback threw: " + e);
			}
		}

		/// <summary>
		/// Ends the tween for good. A tween inside a sequence takes the whole sequence with it.
		/// </summary>
		internal void KillSilently()
		{
			Tween root = this;
			while (root.parent != null)
			{
				root.active = false;
				root = root.parent;
			}
			root.KillNow(false);
		}

		/// <summary>Kills the tween, completing it first when complete is true.</summary>
		internal void KillNow(bool complete)
		{
			if (!active)
			{
				return;
			}
			if (complete && !isComplete)
			{
				if (!CompleteNow() || !active)
				{
					return;
				}
			}
			active = false;
			DOTween.Unregister(this);
		}

		/// <summary>
		/// Runs a getter or a setter of the tween; an exception kills the tween and is logged
		/// (DOTween's safe mode).
		/// </summary>
		internal bool Guard(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				DOTween.LogSafeMode("a tween's getter or setter threw, the tween was killed: " + e.Message);
				KillSilently();
				return false;
			}
		}
	}

	/// <summary>
	/// A tween of one value from its start (read when it starts) to an end value.
	/// </summary>
	public abstract class Tweener : Tween
	{
		internal Tweener()
		{
		}
	}

	/// <summary>
	/// The Tweener of a value of type T, through a getter and a setter.
	/// </summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> interpolate;
		readonly T endValue;
		T startValue;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> interpolate)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.interpolate = interpolate;
		}

		internal override bool Startup()
		{
			return Guard(() => startValue = getter());
		}

		internal override bool ApplyAt(float easedFactor)
		{
			T value = interpolate(startValue, endValue, easedFactor);
			return Guard(() => setter(value));
		}

		internal override bool ApplyEnd()
		{
			return Guard(() => setter(endValue));
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>Reads the tweened value.</summary>
	public delegate T DOGetter<out T>();

	/// <summary>Writes the tweened value.</summary>
	public delegate void DOSetter<in T>(T newValue);
}
