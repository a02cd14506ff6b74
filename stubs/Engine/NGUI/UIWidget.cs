// Stand-in for NGUI's UIWidget: a plain replacement written for this project from the game's scripts.
// A widget keeps its colour, depth, size and pivot and can size a BoxCollider on its object to
// itself; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	// A widget is never smaller than this, so a size of -1 (the scripts' "automatic") stays usable.
	protected const int minSize = 2;

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mDepth = 0;
	protected int mWidth = 100;
	protected int mHeight = 100;

	// When set, every change of size or pivot also resizes the BoxCollider on this object.
	public bool autoResizeBoxCollider = false;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// Drawing order within the panel: higher is drawn on top.
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			int w = Mathf.Max(value, minSize);
			if (w != mWidth)
			{
				mWidth = w;
				OnShapeChanged();
			}
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			int h = Mathf.Max(value, minSize);
			if (h != mHeight)
			{
				mHeight = h;
				OnShapeChanged();
			}
		}
	}

	// Which point of the rectangle sits on the transform's position.
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (value != mPivot)
			{
				mPivot = value;
				OnShapeChanged();
			}
		}
	}

	// The pivot as fractions of the size: x 0 at the left edge to 1 at the right, y 0 at the bottom
	// to 1 at the top.
	public Vector2 pivotOffset
	{
		get
		{
			float x = 0.5f;
			float y = 0.5f;

			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) x = 0f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = 1f;

			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) y = 1f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = 0f;

			return new Vector2(x, y);
		}
	}

	// The rectangle in the widget's own local space: bottom-left and top-right corners.
	public void GetLocalCorners(out Vector2 min, out Vector2 max)
	{
		Vector2 po = pivotOffset;
		min = new Vector2(-po.x * mWidth, -po.y * mHeight);
		max = new Vector2(min.x + mWidth, min.y + mHeight);
	}

	// Puts the widget on whole units. Nothing is rendered, so there are no texels to match.
	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}

	// Sizes the BoxCollider on this object, if there is one, to the widget.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			NGUITools.UpdateWidgetCollider(gameObject, box);
		}
	}

	protected virtual void OnShapeChanged()
	{
		if (autoResizeBoxCollider)
		{
			ResizeCollider();
		}
	}
}
