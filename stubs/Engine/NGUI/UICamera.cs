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

	// Taps target: the click goes to the object Pressable finds. Nothing happens (false) when there is
	// none. Otherwise its button is shown pressed and released, the handlers get the object, and the
	// answer is true.
	public static bool Tap(GameObject target)
	{
		GameObject go = Pressable(target);
		if (go == null)
		{
			return false;
		}

		UIEventListener listener = go.GetComponent<UIEventListener>();
		UIButtonColor button = go.GetComponent<UIButtonColor>();
		if (button != null)
		{
			button.SetState(UIButtonColor.State.Pressed, false);
			button.SetState(UIButtonColor.State.Normal, false);
		}

		listener.onClick(go);
		return true;
	}

	// The object a tap on target reaches: target or its nearest parent whose UIEventListener has a
	// click handler, as a touch on a button's icon reaches the button. Null when there is none, or
	// that object is not active, its collider is switched off or its button is disabled.
	public static GameObject Pressable(GameObject target)
	{
		if (target == null)
		{
			return null;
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

		if (listener == null || !listener.gameObject.activeInHierarchy)
		{
			return null;
		}

		GameObject go = listener.gameObject;
		Collider col = go.GetComponent<Collider>();
		UIButtonColor button = go.GetComponent<UIButtonColor>();
		if ((col != null && !col.enabled) || (button != null && !button.isEnabled))
		{
			return null;
		}
		return go;
	}
}
