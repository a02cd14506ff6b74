using UnityEngine;
using System;

// Helpers for creating NGUI objects at run-time.
public class NGUI_Helper
{
    // version
    public static string VERSION = "0.2.0";

    // --- CREATE PANEL ---

    // Create 3D UI panel and the camera, and handles the input.
    // layerId: the new game objects will belong to this layer.
    public static UIPanel CreateUI(bool isAdvanced3D, string layerId)
    {
        // create 3D panel and camera
        var atlasPanel = NGUITools.CreateUI(isAdvanced3D, LayerMask.NameToLayer(layerId));
        // enable 3D touch
        atlasPanel.GetComponentInChildren<UICamera>().eventType = UICamera.EventType.World_3D;

        return atlasPanel;
    }

    // Returns true if touch or click coordinates collides with a GUI widgets.
    public static bool IsTouchingUi(string layerId, Vector3 posScreen)
    {
        int layer = LayerMask.NameToLayer(layerId);

        // Throws if no camera renders this layer, for example when the layer name is unknown and
        // NameToLayer returns -1.
        Camera camNGUI = NGUITools.FindCameraForLayer(layer);
        Ray ray = camNGUI.ScreenPointToRay(posScreen);
        RaycastHit hit;
        // The mask limits hits to colliders on this layer, so widgets without a collider are never
        // reported as touched.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << layer))
            return true;

        return false;
    }

    // Returns NGUI screen size based on UIRoot.
    public static Vector2 GetScreenSize(UIRoot uiRoot)
    {
        // Scale from device pixels to NGUI units, e.g. activeHeight 720 on a 1080 pixel screen
        // gives 0.667, so 1920 pixels wide becomes 1280 units.
        float pixelSizeAdjustment = uiRoot.activeHeight / (float)Screen.height;

        int width = (int)Mathf.Ceil(Screen.width * pixelSizeAdjustment);
        int height = (int)Mathf.Ceil(Screen.height * pixelSizeAdjustment);

        return new Vector2(width, height);
    }

    // Convert screen coordinates into UI coordinates.
    public static Vector3 GetScreenToGuiSpace(Vector3 pos, Transform localSpace, Camera cameraNGUI)
    {
        // clamp to screen space
        pos.x = Mathf.Clamp01(pos.x / Screen.width);
        pos.y = Mathf.Clamp01(pos.y / Screen.height);
        // convert to NGUI one
        Vector3 posNatural = cameraNGUI.ViewportToWorldPoint(pos);
        // calculate pos in local space
        return localSpace.InverseTransformPoint(posNatural);
    }

    // Returns position translated via UIRoot, NGUI camera and 3D camera.
    public static Vector3 GetWorldPosViaWorldCamToGuiCam(UIRoot uiRoot, Camera camScene, Vector3 posWorld)
    {
        // Viewport x and y run 0..1 across the scene camera; z holds depth and is dropped below.
        Vector3 posViewport = camScene.WorldToViewportPoint(posWorld);
        Vector3 posNGUI = new Vector3(posViewport.x, posViewport.y, 0);

        // use root bounds
        Vector2 screenSize = NGUI_Helper.GetScreenSize(uiRoot);

        posNGUI.x *= screenSize.x;
        posNGUI.y *= screenSize.y;

        // convert center file into center panel pos
        posNGUI.x -= screenSize.x * 0.5f;
        posNGUI.y -= screenSize.y * 0.5f;
        
        // zero screen pos for gui icons
        posNGUI.z = 0;

        return posNGUI;
    }

    // Use this function to convert WorldPos to Dragable plane.
    // dir - normalized axis
    public static Vector3 GetScreenToWorld2D(Camera cam, Vector3 touchPos, Vector3 dir, float offset)
    {
        Ray wantedPos = cam.ScreenPointToRay(touchPos);

        // We make an imaginary Plane where to drag our cube, you can use any normal you want.
        Plane surface = new Plane(dir, Vector3.zero + dir * offset);

        // This is going to be the point in 3D space.
        float h = 0;

        // Fails when the ray is parallel to the plane or the plane is behind the camera.
        if (surface.Raycast(wantedPos, out h) == true)
        {
            return wantedPos.GetPoint(h);
        }

        // Callers cannot tell a miss from a real hit at the origin.
        return Vector3.zero;
    }

    // --- SPRITE ---

    // Add sprite with sprite name and position.
    public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteId, Vector2 pos)
    {
        var iconGo = AddSprite(parent, atlas, spriteId);
        iconGo.transform.localPosition = new Vector3(pos.x, pos.y, 0);

        return iconGo;
    }

    public static UISprite AddSprite(UIPanel parent, UIAtlas atlas, string spriteId)
    {
        return NGUI_Helper.AddSprite(parent.gameObject, atlas, spriteId);
    }

    public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteId)
    {
        // attach sprite to panel
        UISprite newSprite = NGUITools.AddSprite(parent, atlas, spriteId);
        // Resets the sprite size to the atlas pixel size before it is positioned.
        newSprite.MakePixelPerfect();
        // one-click to edit
        newSprite.name = "spr_" + spriteId;

        return newSprite;
    }

    public static void AddEventOnClick(GameObject go, UIEventListener.VoidDelegate OnClick)
    {
        // NGUI only sends clicks to objects with a collider; the collider is sized to the widget's
        // current bounds.
        NGUITools.AddWidgetCollider(go);
        // Uses += so repeated calls stack handlers and each click fires all of them.
        UIEventListener.Get(go).onClick += OnClick;
    }

    // --- TEXT ---

    // Add text sprite with with size equals parent size.
    public static UILabel AddText(UIPanel parent, UIFont font)
    {
        return AddText(parent.gameObject, font);
    }

    public static UILabel AddText(GameObject parent, UIFont font)
    {
        // Fallback size when the parent has no UIPanel above it.
        int width = 100;
        int height = 100;
        
        var panel = NGUITools.FindInParents<UIPanel>(parent.transform);
        if (panel != null)
        {
            width = (int)panel.width;
            height = (int)panel.height;
        }

        return AddText(parent, font, width, height);
    }

    // Create text label.
    public static UILabel AddText(GameObject parent, UIFont font, int width, int height)
    {
        // create child text for a button
        GameObject goText = new GameObject("txt");
        goText.transform.parent = parent.transform;
        UILabel lblButton = goText.AddComponent<UILabel>();
        lblButton.bitmapFont = font;
        lblButton.width = width;
        lblButton.height = height;
        lblButton.MakePixelPerfect();
        lblButton.transform.localPosition = Vector3.zero;
        // Without the parent's layer the label would not be drawn by the UI camera that renders
        // the parent.
        lblButton.gameObject.layer = parent.layer;

        return lblButton;
    }

    // --- ANCHOR ---

    // Set the pivot of a control.
    public static void SetPivot(UIButton item, UIWidget.Pivot side)
    {
        SetPivot(item.gameObject.GetComponent<UISprite>(), side);
        NGUITools.AddWidgetCollider(item.gameObject);    // IMPORTANT !!! if this is not here, button will NOT respond
    }

    public static void SetPivot(UIWidget item, UIWidget.Pivot side)
    {
        item.pivot = side;
    }

    // Anchor a control to a side of the game window.
    public static void SetAnchor(UIButton item, UIAnchor.Side side, Vector2 pixelOffset)
    {
        SetAnchor(item.gameObject, side, pixelOffset);
        NGUITools.AddWidgetCollider(item.gameObject);    // IMPORTANT !!! if this is not here, button will NOT respond
    }

    public static void SetAnchor(UIPanel item, UIAnchor.Side side, Vector2 pixelOffset)
    {
        SetAnchor(item.gameObject, side, pixelOffset);
        NGUITools.AddWidgetCollider(item.gameObject);    // IMPORTANT !!! if this is not here, button will NOT respond
    }
    
    public static void SetAnchor(UIWidget item, UIAnchor.Side side, Vector2 pixelOffset)
    {
        SetAnchor(item.gameObject, side, pixelOffset);
        NGUITools.AddWidgetCollider(item.gameObject);    // IMPORTANT !!! if this is not here, button will NOT respond
    }

    public static void SetAnchor(GameObject go, UIAnchor.Side side, Vector2 pixelOffset)
    {
        UIAnchor widAnchor = go.AddComponent<UIAnchor>();
        // Requires a parent transform; a root object throws here.
        widAnchor.container = go.transform.parent.gameObject;    // doesn't work if left blank for some reason
        widAnchor.side = side;
        widAnchor.pixelOffset = pixelOffset;
    }

    // --- MASK ---

    // Create GUI panel that will clip its contents that will fit into its UIRect area.
    public static void CreateMaskPanel(GameObject parent, int width, int height, 
        UIScrollView.Movement scrollDirection, out UIPanel uiPanel, out UIDragScrollView uiDragView)
    {
        uiPanel = new GameObject("Panel").AddComponent<UIPanel>();
        uiPanel.transform.parent = parent.transform;
        uiPanel.gameObject.layer = parent.layer;
        UIScrollView uiScrollView = uiPanel.gameObject.AddComponent<UIScrollView>();
        uiScrollView.movement = scrollDirection;
        uiPanel.clipping = UIDrawCall.Clipping.SoftClip;
        // Clip region is centre x, centre y, width, height; centring at (width/2, -height/2) puts
        // the panel origin at its top-left corner. Odd sizes lose a unit to integer division, e.g.
        // width 101 gives centre 50.
        uiPanel.baseClipRegion = new Vector4(width/2, -height/2, width, height);
        // enable dragging at panel's gameObject
        uiDragView = new GameObject("Drag").AddComponent<UIDragScrollView>();
        uiDragView.gameObject.layer = parent.layer;
        uiDragView.transform.parent = uiPanel.transform;
        uiDragView.scrollView = uiScrollView;
    }

    public static void FixMaskPanel(UIDragScrollView uiDragView)
    {
        // Call after the drag object has a size; the collider lets the scroll view receive drag
        // events.
        NGUITools.AddWidgetCollider(uiDragView.gameObject); // IMPORTANT !!! if this is not here, scroll panel won't respond
    }
}
