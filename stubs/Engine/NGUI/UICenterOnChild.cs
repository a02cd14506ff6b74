// Stand-in for NGUI's UICenterOnChild: a plain replacement written for this project from the game's
// scripts. CenterOn(page) moves the scroll view's panel so that the page sits in the middle of the
// clip window: the panel moves one way along the scroll view's movement and its clip offset the
// other, so the window stays where it is. The move is a spring: each frame (unscaled time) it
// closes the gap by 1 - e^(-springStrength * dt) and snaps once within half a unit; a strength of
// 0 or less moves at once.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 10f;
	// How far a drag must go to turn the page; kept, as there is no dragging here.
	public float nextPageThreshold = 0f;

	private UIPanel mPanel;
	private Vector3 mTargetPos;
	private Vector2 mTargetOffset;
	private bool mMoving = false;

	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null || target == null)
		{
			return;
		}

		UIPanel panel = scrollView.GetComponent<UIPanel>();
		if (panel == null)
		{
			return;
		}

		Transform pt = panel.cachedTransform;
		Vector3 page = pt.InverseTransformPoint(target.position);
		Vector4 clip = panel.baseClipRegion;
		Vector2 offset = panel.clipOffset;

		// How far the content must move, in the panel's own units, to bring the page to the middle
		// of the window.
		float dx = clip.x + offset.x - page.x;
		float dy = clip.y + offset.y - page.y;
		if (scrollView.movement == UIScrollView.Movement.Horizontal) dy = 0f;
		else if (scrollView.movement == UIScrollView.Movement.Vertical) dx = 0f;

		Vector3 scale = pt.localScale;
		Vector3 pos = pt.localPosition;

		mPanel = panel;
		mTargetPos = new Vector3(pos.x + dx * scale.x, pos.y + dy * scale.y, pos.z);
		mTargetOffset = new Vector2(offset.x - dx, offset.y - dy);
		mMoving = true;

		if (springStrength <= 0f)
		{
			MoveTo(mTargetPos);
			mMoving = false;
		}
	}

	protected void Update()
	{
		if (!mMoving)
		{
			return;
		}

		if (mPanel == null)
		{
			mMoving = false;
			return;
		}

		Vector3 pos = mPanel.cachedTransform.localPosition;
		float k = 1f - Mathf.Exp(-springStrength * Time.unscaledDeltaTime);
		Vector3 next = pos + (mTargetPos - pos) * k;

		if ((mTargetPos - next).magnitude < 0.5f)
		{
			next = mTargetPos;
			mMoving = false;
		}

		MoveTo(next);
	}

	// Puts the panel at pos and keeps the clip window in place.
	private void MoveTo(Vector3 pos)
	{
		Transform pt = mPanel.cachedTransform;
		Vector3 scale = pt.localScale;
		float sx = scale.x != 0f ? scale.x : 1f;
		float sy = scale.y != 0f ? scale.y : 1f;

		pt.localPosition = pos;
		mPanel.clipOffset = new Vector2(
			mTargetOffset.x + (mTargetPos.x - pos.x) / sx,
			mTargetOffset.y + (mTargetPos.y - pos.y) / sy);
	}
}
