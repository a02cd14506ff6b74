// Stand-in for NGUI's UIRoot: a plain replacement written for this project. The UI is laid out in
// units of one screen pixel (activeHeight = Screen.height), and the root scales its transform to
// 2 / activeHeight, so the whole UI is a box two world units high in front of the UI camera
// (orthographic size 1). As in the real thing the scale is applied from Start on, each frame.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight
	{
		get { return Screen.height; }
	}

	protected void Start()
	{
		UpdateScale();
	}

	protected void Update()
	{
		UpdateScale();
	}

	private void UpdateScale()
	{
		int h = activeHeight;
		if (h <= 0)
		{
			return;
		}

		float s = 2f / h;
		Vector3 ls = transform.localScale;
		if (ls.x != s || ls.y != s || ls.z != s)
		{
			transform.localScale = new Vector3(s, s, s);
		}
	}
}
