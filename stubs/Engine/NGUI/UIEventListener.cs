// Stand-in for NGUI's UIEventListener: a plain replacement written for this project. It holds the
// click handlers of its object; UICamera.Tap (or an "OnClick" message) calls them with the object.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	// The object's listener, added when it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}
