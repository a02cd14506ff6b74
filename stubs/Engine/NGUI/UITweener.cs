// Stand-in for NGUI's UITweener, the base of its tweens: a plain replacement written for this
// project. A tweener runs in its Update from its start value to its end value over duration
// (linearly, in unscaled time unless ignoreTimeScale is off) and switches itself off at the end;
// switching it off earlier stops it where it is.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	protected float mFactor = 0f;

	protected virtual void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + dt / duration) : 1f;
		Sample(mFactor, mFactor >= 1f);

		if (mFactor >= 1f)
		{
			enabled = false;
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// The T on go (added when it has none), set to run from the start for duration. A duration of
	// 0 or less is finished at once by the caller.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}

	// Finishes a tween begun with no duration: it takes its end value and stops.
	protected void FinishIfInstant()
	{
		if (duration <= 0f)
		{
			mFactor = 1f;
			Sample(1f, true);
			enabled = false;
		}
	}
}
