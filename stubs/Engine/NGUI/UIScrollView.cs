// Stand-in for NGUI's UIScrollView: a plain replacement written for this project. It keeps the
// direction the content may move in and the drag scale. There is no dragging in this headless
// host; UICenterOnChild moves the panel.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;
	public float dragScale = 1f;
}
