// Stand-in for NGUI's UIDragScrollView: a plain replacement written for this project. It names the
// scroll view that a drag on its object would move; there is no dragging in this headless host.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
