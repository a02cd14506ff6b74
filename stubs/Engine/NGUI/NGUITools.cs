// Stand-in for NGUI's NGUITools: a plain replacement written for this project with the helpers the
// game's scripts call: making a UI root with its camera, adding sprites, sizing widget colliders,
// finding components up the hierarchy and finding the camera that sees a layer.
using UnityEngine;

public static class NGUITools
{
	// A root object "UI Root" (UIRoot and UIPanel) with a child "Camera" (an orthographic Camera
	// seeing only that layer, and a UICamera), all on that layer. Returns the root's panel.
	public static UIPanel CreateUI(bool advanced3D, int layer)
	{
		int l = layer >= 0 && layer < 32 ? layer : 0;

		GameObject root = new GameObject("UI Root");
		root.layer = l;
		root.AddComponent<UIRoot>();
		UIPanel panel = root.AddComponent<UIPanel>();

		GameObject camObject = AddChild(root, "Camera");

		Camera cam = camObject.AddComponent<Camera>();
		cam.orthographic = true;
		// The root scales the UI to two world units high, so half of that fills the view.
		cam.orthographicSize = 1f;
		cam.cullingMask = 1 << l;

		UICamera uiCamera = camObject.AddComponent<UICamera>();
		uiCamera.eventType = advanced3D ? UICamera.EventType.UI_3D : UICamera.EventType.UI_2D;
		if (uiCamera.enabled && camObject.activeInHierarchy)
		{
			UICamera.Add(uiCamera);
		}

		return panel;
	}

	// A child of parent with a sprite from atlas, drawn above every widget already under parent.
	public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName)
	{
		int depth = CalculateNextDepth(parent);

		GameObject go = AddChild(parent, "Sprite");

		UISprite sprite = go.AddComponent<UISprite>();
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// Adds a trigger BoxCollider to go, or reuses the one it has, sized to the widget on go, or to
	// the widgets under it when go has none.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null)
		{
			return null;
		}

		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
		}
		box.isTrigger = true;

		UpdateWidgetCollider(go, box);
		return box;
	}

	// Sizes box to the widget on go, or to the widgets under it; to nothing when there are none.
	internal static void UpdateWidgetCollider(GameObject go, BoxCollider box)
	{
		Vector3 min;
		Vector3 max;

		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			Vector2 lo;
			Vector2 hi;
			widget.GetLocalCorners(out lo, out hi);
			min = new Vector3(lo.x, lo.y, 0f);
			max = new Vector3(hi.x, hi.y, 0f);
		}
		else if (!CalculateChildWidgetBounds(go.transform, out min, out max))
		{
			min = Vector3.zero;
			max = Vector3.zero;
		}

		box.center = (min + max) * 0.5f;
		box.size = max - min;
	}

	// The bounds of the enabled widgets under root, in root's local space.
	private static bool CalculateChildWidgetBounds(Transform root, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool found = false;

		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled)
			{
				continue;
			}

			Vector2 lo;
			Vector2 hi;
			w.GetLocalCorners(out lo, out hi);
			Transform wt = w.transform;

			for (int i = 0; i < 4; ++i)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, 0f);
				Vector3 p = root.InverseTransformPoint(wt.TransformPoint(corner));

				if (!found)
				{
					min = p;
					max = p;
					found = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}

		return found;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		return FindInParents<T>(go.transform);
	}

	// The first T on trans or, going up, on one of its parents.
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		while (trans != null)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
			trans = trans.parent;
		}
		return null;
	}

	// A camera whose culling mask includes layer: the UI cameras first, then the main camera, then
	// any other; null when none sees it.
	public static Camera FindCameraForLayer(int layer)
	{
		if (layer < 0 || layer > 31)
		{
			return null;
		}
		int mask = 1 << layer;

		foreach (UICamera uiCamera in UICamera.list)
		{
			if (uiCamera == null)
			{
				continue;
			}
			Camera cam = uiCamera.cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}

		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0)
		{
			return main;
		}

		foreach (Camera cam in Camera.allCameras)
		{
			if (cam != null && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}

		return null;
	}

	// The screen's size in UI units: pixels scaled by the UI root above trans (activeHeight over
	// the screen's height), or plain pixels when there is no root.
	internal static Vector2 GetScreenSizeInUnits(Transform trans)
	{
		float w = Screen.width;
		float h = Screen.height;
		UIRoot root = FindInParents<UIRoot>(trans);
		if (root == null || h <= 0f)
		{
			return new Vector2(w, h);
		}

		float adjustment = root.activeHeight / h;
		return new Vector2(w * adjustment, h * adjustment);
	}

	// One past the highest depth of the widgets under go (0 when there are none).
	private static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			depth = Mathf.Max(depth, w.depth);
		}
		return depth + 1;
	}

	// A new object under parent, on its layer, with an identity local transform.
	private static GameObject AddChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
