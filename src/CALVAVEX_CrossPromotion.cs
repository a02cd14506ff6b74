using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Shows a cross-promotion banner and coordinates with other banner scripts through the static
/// hooks below.
/// </summary>
public class CALVAVEX_CrossPromotion : MonoBehaviour {

    #region Variables

    public static CALVAVEX_CrossPromotion Instance;

    [HideInInspector]
    public static bool IsBannerOpen;

    Texture2D bannerTexture;
    float bannerWidth, bannerHeight;
    string bannerURL = string.Empty, linkURL = string.Empty;
    /// <summary>
    /// A banner is shown at most once per this many hours; 24 means once a day.
    /// </summary>
    public static float hoursBetweenCrossPromoBanners = 24f;
    DateTime appLostFocusTime;

    Color fadeColor = new Color(1, 1, 1, 0);

    /// <summary>
    /// Static, so the remaining cooldown is shared by every instance in the session.
    /// </summary>
    static float tempCooldownRemaining = 0f;
    #endregion

    #region CrossPromoPanelCoordination
    /// <summary>
    /// Always called when TheDisplay object in front of camera is set to active/inactive.
    /// </summary>
    public static Action<bool> CrossPromotionPanelActive;
    /// <summary>
    /// Fetches from other banner scripts to confirm panel is allowed to be open at any given time. Banners return false if the cool down has not yet expired.
    /// </summary>
    public static Func<bool> CrossPromotionPanelAllowedToOpen;

    #endregion

    Camera cam;
    GameObject Container;
    Transform displayQuad, tickButton, crossButton, overlayBox;


    Material displayMaterial;

    Material[] materials;

    bool fading, fadeIn;

}
