/*
 * Builds a screen with a full-screen background and four round buttons: back, leaderboards,
 * achievements and sign-out. Init creates the widgets once and sends both the back button and the
 * device back key to the same handler. Enter places the buttons again on each visit and decides
 * whether sign-out is visible. The leaderboard and achievements handlers only record a tracking
 * event, while sign-out calls the scores service's Logout and returns to the previous screen. The
 * static fromHomeScreen flag decides whether the background fades in.
 */
using UnityEngine;
using DG.Tweening;

public class GuiStateGameCenter : GuiStateBase
{

    private UISprite sprBkg;
    private GameObject btnBack;
    private GameObject btnHighscores;
    private GameObject btnAchievements;
    private GameObject btnLogout;

    public GuiStateGameCenter(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
    {

    }

    #region Fields

    /// <summary>
    /// This is static and shared by every instance, and Enter reads it, so it must be set before
    /// this screen is entered.
    /// </summary>
    public static bool fromHomeScreen = true;

    #endregion

    #region Methods

    public override void Init()
    {
        base.Init();
        SetBackButtonFunctionality(OnClickGoBack);

        // BACKGROUND
        Vector2 size = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());
        sprBkg = AddSprite("ui_background_fill");
        sprBkg.depth = -2;
        // The (int) cast truncates the screen size, and the extra 32 units make the fill larger
        // than the screen on both axes.
        sprBkg.width = (int)size.x + 32;
        sprBkg.height = (int)size.y + 32;

        // BUTTONS
        btnBack = AddCircleButton("ui_buttonSmall", "ui_icon_back", OnClickGoBack);

        btnHighscores = AddCircleButton("ui_buttonLarge", "ui_icon_leaderboards_android", OnClickLeaderBoards, true);
        btnAchievements = AddCircleButton("ui_buttonLarge", "ui_icon_achievements_android", OnClickAchievements, true);
        btnLogout = AddCircleButton("ui_buttonSmall", "ui_icon_signOut", OnClickLogOut, true);

        UISprite sprHighscores = btnHighscores.GetComponent<UISprite>();
        int value = 200;
        sprHighscores.height = value;
        sprHighscores.width = value;

        UISprite sprAchievements = btnAchievements.GetComponent<UISprite>();
        value = 200;
        sprAchievements.height = value;
        sprAchievements.width = value;
    }

    void OnClickLeaderBoards(GameObject go)
    {
        DB.tracking.visit_highscores.Track();
    }
    void OnClickAchievements(GameObject go)
    {
        DB.tracking.visit_achievements.Track();
    }

    void OnClickLogOut(GameObject go)
    {
        CALVAVEX_ScoresAndAchievements.Logout(null);

        guiManager.GoBack();
    }

    public override void Enter()
    {
        base.Enter();

        btnHighscores.transform.localPosition = new Vector3(-148.0f, 30.0f, 0.0f);
        btnAchievements.transform.localPosition = new Vector3(148.0f, 30.0f, 0.0f);
        btnLogout.gameObject.SetActive(true);
        // This second call decides visibility: sign-out shows only while connected and running on
        // Android.
        btnLogout.gameObject.SetActive(CALVAVEX_ScoresAndAchievements.IsConnected() && Application.platform == RuntimePlatform.Android);
        ArrangeHorizontal(Config.ui_pos_bottom, btnBack.gameObject, null, null, btnLogout);

        sprBkg.color = Config.color_background;
        sprBkg.alpha = 0.0f;

        // Arriving from the home screen leaves the background at alpha 0. Otherwise it fades to
        // Config.backgroundAlpha over one second, and SetUpdate(true) makes the tween ignore
        // Time.timeScale.
        if (!fromHomeScreen)
        {
            DOTween.To(() => sprBkg.alpha, x => sprBkg.alpha = x, Config.backgroundAlpha, 1.0f).SetUpdate(true);
        }
    }

    public override void Exit()
    {
        base.Exit();
    }

    #endregion

}
