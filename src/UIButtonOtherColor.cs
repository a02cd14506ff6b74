/*
 * Extends an NGUI button so that every colour-state change also tweens a set of extra game
 * objects. With invertColors on, the extra parts take the pressed colour in every state except
 * Pressed, where they take the button's default colour, so they contrast with the main sprite.
 * With it off, they follow the usual per-state colours.
 */
using UnityEngine;

public class UIButtonOtherColor: UIButton
{
	public bool              invertColors = true;
	private GameObject[] otherSprites;

	public UIButtonOtherColor() : base()
	{
		
	}
	/// <summary>
	/// The params array replaces any earlier set, so callers can pass the parts one by one or as an
	/// array.
	/// </summary>
	public void SetOtherSprites(params GameObject[] otherSprites)
	{
		this.otherSprites = otherSprites;
	}
	
	public override void UpdateColor (bool instant)
	{
		base.UpdateColor (instant);
		
	    // Nothing extra is tinted until SetOtherSprites has run, or while the button has no tween
	    // target.
	    if(otherSprites != null && tweenTarget != null)
		{
			TweenColor tc;

			for (int i = 0;i<otherSprites.Length;i++) 
			{
				if(invertColors)
				{
					switch (mState)
					{ 
						case UIButtonColor.State.Normal:
							tc = TweenColor.Begin(otherSprites[i], duration, pressed);
							break;

						case UIButtonColor.State.Hover:
							tc = TweenColor.Begin(otherSprites[i], duration, pressed);
							break;

						case UIButtonColor.State.Pressed:
							tc = TweenColor.Begin(otherSprites[i], duration, mDefaultColor);
							break;

						case UIButtonColor.State.Disabled:
							tc = TweenColor.Begin(otherSprites[i], duration, pressed);
							break;

						default:
							tc = TweenColor.Begin(otherSprites[i], duration, pressed);
							break;
					}
				}
				else
				{
					switch (mState)
					{ 
						case UIButtonColor.State.Normal:
							tc = TweenColor.Begin(otherSprites[i], duration, mDefaultColor);
							break;

						case UIButtonColor.State.Hover:
							tc = TweenColor.Begin(otherSprites[i], duration, hover);
							break;

						case UIButtonColor.State.Pressed:
							tc = TweenColor.Begin(otherSprites[i], duration, pressed);
							break;

						case UIButtonColor.State.Disabled:
							tc = TweenColor.Begin(otherSprites[i], duration, disabledColor);
							break;

						default:
							tc = TweenColor.Begin(otherSprites[i], duration, mDefaultColor);
							break;
					}
				}


				// For an instant update the tween jumps to its end colour and is disabled, so the
				// parts change in the same frame.
				if (instant && tc != null)
				{
					tc.value = tc.to;
					tc.enabled = false;
				}
			}
		}
	}
}
