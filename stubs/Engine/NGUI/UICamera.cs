// Stand-in for NGUI's UICamera: a plain replacement written for this project. Every enabled UI camera
// is in UICamera.list. There is no pointer to raycast with in this headless host: the host taps a
// widget's object through Tap, which delivers the click as a touch on that object would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
		UI_2D,
	}

	// The enabled UI cameras, in the order they were enabled.
	public static List<UICamera> list = new List<UICamera>();

	public EventType eventType = EventType.UI_3D;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	protected void OnEnable()
	{
		Add(this);
	}

	protected void OnDisable()
	{
		list.Remove(this);
	}

	protected void OnDestroy()
	{
		list.Remove(this);
	}

	internal static void Add(UICamera cam)
	{
		list.RemoveAll(c => c == null);
		if (!list.Contains(cam))
		{
			list.Add(cam);
		}
	}

	// Taps target: the click goes to target or its nearest parent whose UIEventListener has a click
	// handler, as a touch on a button's icon reaches the button. Nothing happens (false) when that
	// object is not active, its collider is switched off or its button is disabled. Otherwise its
	// button is shown pressed and released, the handlers get the object, and the answer is true.
	public static bool Tap(GameObject target)
	{
		if (target == null)
		{
			return false;
		}

		UIEventListener listener = null;
		Transform t = target.transform;
		while (t != null)
		{
			UIEventListener l = t.GetComponent<UIEventListener>();
			if (l != null && l.onClick != null)
			{
				listener = l;
				break;
			}
			t = t.parent;
		}

		if (listener == null)
		{
			return false;
		}

		GameObject go = listener.gameObject;
		if (!go.activeInHierarchy)
		{
			return false;
		}

		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled)
		{
			return false;
		}

		UIButtonColor button = go.GetComponent<UIButtonColor>();
		if (button != null && !button.isEnabled)
		{
			return false;
		}

		if (button != null)
		{
			button.SetState(UIButtonColor.State.Pressed, false);
			button.SetState(UIButtonColor.State.Normal, false);
		}

		listener.onClick(go);
		return true;
	}
}
