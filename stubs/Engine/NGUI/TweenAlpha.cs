// Stand-in for NGUI's TweenAlpha: a plain replacement written for this project. It tweens the alpha
// of the widget or panel on its object from "from" to "to"; on an object without either it keeps
// the alpha itself. Nothing is drawn.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private float mAlpha = 1f;

	// The current alpha: the widget's or panel's, when there is one.
	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	// Tweens go's alpha from what it is now to alpha over duration (unscaled seconds), reusing the
	// object's TweenAlpha; 0 or less sets it at once.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.FinishIfInstant();
		return comp;
	}
}
