// Stand-in for NGUI's TweenColor: a plain replacement written for this project. It tweens the colour
// of the widget on its object from "from" to "to"; on an object without a widget it keeps the
// colour itself. Nothing is drawn.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private Color mColor = Color.white;

	// The current colour: the widget's, when there is one.
	public Color value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	// Tweens go's colour from what it is now to color over duration (unscaled seconds), reusing
	// the object's TweenColor; 0 or less sets it at once.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.FinishIfInstant();
		return comp;
	}
}
