// Stand-in for NGUI's UIAnchor: a plain replacement written for this project from the game's scripts.
// It places its object on one side or corner of a container, plus a pixel offset: the container's
// widget rectangle, its panel's clip region when that panel clips, or else the screen. It places
// once, on its first Update, and then switches itself off (runOnlyOnce); nothing is drawn.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public GameObject container;
	public Side side = Side.Center;
	public Vector2 pixelOffset = Vector2.zero;
	public bool runOnlyOnce = true;

	protected void Update()
	{
		Place();
		if (runOnlyOnce)
		{
			enabled = false;
		}
	}

	private void Place()
	{
		Transform frame;
		Vector2 min;
		Vector2 max;
		if (!GetContainerRect(out frame, out min, out max))
		{
			return;
		}

		float x = (min.x + max.x) * 0.5f;
		float y = (min.y + max.y) * 0.5f;

		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = min.x;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) x = max.x;

		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = max.y;
		else if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = min.y;

		Vector3 world = frame.TransformPoint(new Vector3(x + pixelOffset.x, y + pixelOffset.y, 0f));

		// Only x and y are placed: the object keeps its own depth.
		Transform t = transform;
		float z = t.localPosition.z;
		t.position = world;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(pos.x, pos.y, z);
	}

	// The rectangle to place against, in the local space of frame.
	private bool GetContainerRect(out Transform frame, out Vector2 min, out Vector2 max)
	{
		frame = null;
		min = Vector2.zero;
		max = Vector2.zero;

		if (container != null)
		{
			UIWidget widget = container.GetComponent<UIWidget>();
			if (widget != null)
			{
				frame = container.transform;
				widget.GetLocalCorners(out min, out max);
				return true;
			}

			UIPanel panel = container.GetComponent<UIPanel>();
			if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
			{
				Vector4 clip = panel.baseClipRegion;
				Vector2 centre = new Vector2(clip.x, clip.y) + panel.clipOffset;
				frame = container.transform;
				min = new Vector2(centre.x - clip.z * 0.5f, centre.y - clip.w * 0.5f);
				max = new Vector2(centre.x + clip.z * 0.5f, centre.y + clip.w * 0.5f);
				return true;
			}
		}

		// The screen: centred on the UI root, where the UI camera looks.
		Transform from = container != null ? container.transform : transform;
		UIRoot root = NGUITools.FindInParents<UIRoot>(from);
		frame = root != null ? root.transform : from;

		Vector2 size = NGUITools.GetScreenSizeInUnits(frame);
		min = new Vector2(-size.x * 0.5f, -size.y * 0.5f);
		max = new Vector2(size.x * 0.5f, size.y * 0.5f);
		return true;
	}
}
