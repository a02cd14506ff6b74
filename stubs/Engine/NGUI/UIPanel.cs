// Stand-in for NGUI's UIPanel: a plain replacement written for this project from the game's scripts.
// A panel keeps its alpha and clipping (region and offset) and reports its size: the clip
// region's size when it clips, else the screen's size in UI units. Nothing is drawn, so there is
// nothing to rebuild when it is marked dirty or refreshed.
using UnityEngine;

public class UIPanel : UIRect
{
	private float mAlpha = 1f;
	private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	// Centre x, centre y, width, height, in the panel's local space.
	private Vector4 mClipRange = Vector4.zero;
	private Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	// Moves the clip region within the panel; a scroll view moves the panel one way and this the
	// other, so the visible window stays put while the content slides.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public float width
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None) return mClipRange.z;
			return NGUITools.GetScreenSizeInUnits(transform).x;
		}
	}

	public float height
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None) return mClipRange.w;
			return NGUITools.GetScreenSizeInUnits(transform).y;
		}
	}

	public void SetDirty()
	{
	}

	public void Refresh()
	{
	}
}
