/*
 * Runs the main menu. Init builds a large play button plus three smaller ones, and Enter resets
 * the scene, tracks the visit, lays out the buttons and starts menu music on each visit. Start
 * reads the heart count from Hearttimer: with hearts it goes to the game state, and without them
 * it shows a shop popup and enables the fade plane's collider. The device back key calls the
 * Android bridge's exit. The root UI panel is switched on in Init and Enter and off in Exit. A
 * top-left debug hotspot and an ad-removal purchase callback are also defined.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GuiStateHome : GuiStateBase
{

    #region Fields

    private GameObject btnStart;
    private GameObject btnSettings;
    private GameObject btnGameCenter;
    private GameObject btnTrophies;
    private GameObject btnMore;
    private GameObject btnCustomise;
    private UISprite sprCustomiseAlertBkg;
    private UISprite sprCustomiseAlertFill;

    private UISprite sprCustomiseAlertBkg1;
    private UISprite sprCustomiseAlertFill1;

    public UILabel txtDebug;
    private UIButton btnDebug;

    /// <summary>
    /// Counts taps on the debug hotspot. Enter resets it to zero, so the first tap after each visit
    /// is the one that turns on debug mode.
    /// </summary>
    private int CHEAT_clickDebugCount;


    #endregion

    #region Methods

    public GuiStateHome(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric)
        : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
    {

    }


    public override void Init()
    {
        base.Init();

        Debug.Log("homehomehomehomehomehome");

        GameObject.Find("UI").GetComponent<UIPanel>().enabled = true;
        SetBackButtonFunctionality(QuitApp);


        //BUTTONS
        btnStart = AddCircleButton("ui_buttonLarge", "ui_icon_play", OnClickStart, true);

        btnSettings = AddCircleButton("ui_buttonSmall", "shezhi", OnClickSettings, true);
        btnGameCenter = AddCircleButton("ui_buttonSmall", "shangdian", OnClickGameCenter, true);
        // The out parameters receive the alert badge sprites, which Enter later passes to
        // EnterCustomiseButton.
        btnCustomise = AddCustomiseButton(out sprCustomiseAlertBkg, out sprCustomiseAlertFill);

    }

    void QuitApp(GameObject go){
        Debug.Log ("Quitting app");

			GametoAndroid.instence.gameExit ();


        Debug.Log("GametoAndroid/gameExit");
		
	}

    void InitDebug()
    {
        Vector2 size = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

        GameObject go = new GameObject("btnDebug");
        go.transform.parent = gameObject.transform;
        // Offsetting by minus half the width and plus half the height places the hotspot at the
        // top-left corner of the screen.
        go.transform.localPosition = new Vector3(-size.x * 0.5f, size.y * 0.5f, 0.0f);
        go.layer = gameObject.layer;

        UIButton button = go.AddComponent<UIButton>();
        UIEventListener.Get(button.gameObject).onClick += OnClickDebug;

        NGUITools.AddWidgetCollider(go);
        BoxCollider collider = button.GetComponent<BoxCollider>();
        collider.size = new Vector3(64.0f, 64.0f, 1.0f);
        // Moving the centre by half the size right and down makes the 64 by 64 box reach inward
        // from the corner. For example, centre (32, -32) covers x 0 to 64 and y 0 to -64.
        collider.center = new Vector3(collider.size.x * 0.5f, collider.size.y * -0.5f, 0.0f);

        txtDebug = AddText(fontAlphabetical, -1, -1);
        txtDebug.alignment = NGUIText.Alignment.Left;
        string localTemplate = "Version: {0}\r\n\r\nDate: {1}\r\nAge: {2}\r\n\r\nBuilder: {3}\r\n";
        // Uses whole days when the age is at least one day, otherwise hours. An age of 2 days 5
        // hours gives "2 days ago", and 0 days 5 hours gives "5 hours ago".
        string localAge = Version.age.Days > 0 ? Version.age.Days + " days ago" : Version.age.Hours + " hours ago";



        txtDebug.text = Format(localTemplate,
            Version.version,
            Version.date.ToString("dddd d MMM yyyy"),
            localAge,
            "DALBETRA-3"
        );
        NGUI_Helper.SetPivot(txtDebug, UIWidget.Pivot.TopLeft);
        NGUI_Helper.SetAnchor(txtDebug, UIAnchor.Side.TopLeft, new Vector2(8.0f, -8.0f));
        txtDebug.GetComponent<Collider>().enabled = false;
        // The label is built but left hidden and not clickable.
        txtDebug.enabled = false;
    }

    void OnClickDebug(GameObject go)
    {
        ++CHEAT_clickDebugCount;
        // Only the first tap records the version and sets Config.isDebug; later taps only log.
        if (CHEAT_clickDebugCount == 1)
        {
            DB.tracking.action_debug.Track(Version.version);
            Config.isDebug = true;
            Debug.Log("Version");
          
        }
        
            Debug.Log("Reset");

    }



    public void OnClickStart(GameObject go)
    {
        Umeng.GA.StartLevel("StartLevel");
        // A positive heart count is needed to start; the count is only read here and not spent.
        if(Hearttimer.instence.Heart > 0)
        {
            Goto ("game", true);
        }else{
			Debug.Log ("Labelnoheart");
				Shopping.instance.imagetilitanchuang.SetActive (true);
				GameObject.Find("UI/Planefade").GetComponent<MeshCollider>().enabled = true;
        }

        // This runs regardless of the heart check. Any stored value other than 2, including the
        // default 0 for an unset key, shows the new-player panel and disables the Main component.
        if (PlayerPrefs.GetInt("first") == 2)
        {
            Debug.Log("not first");
        }else{

            Shopping.instance.imagenew.SetActive(true);
            GameObject.Find("Main").GetComponent<Main>().enabled = false;
            Debug.Log("first");

        }

    }

    public void getheart1(GameObject go)
    {

        // Stores endads as 1 before asking the Android bridge to show an ad.
        PlayerPrefs.SetInt("endads", 1);
        GametoAndroid.instence.showheartads();
        Debug.Log("showheartads");
    }

    private void OnNoAdsPurchaseComplete(bool success)
    {
        if (success)
        {
            // The flag check stops a repeated success from hiding the banner, refreshing and
            // tracking a second time.
            if (!Config.removeAdsPurchased)
            {
                Config.removeAdsPurchased = true;
                CALVAVEX_Ads.HideBanner(true);
                Main.guiManager.RefreshScreen();
                DB.tracking.restore_noAds.Track();
            }
        }
        else
        {
            CALVAVEX_Messages.ShowMessage(
                "Purchase Failed",
                "Purchase could not be completed at this time",
                "Close"
            );
        }
    }



    public void Updatenoheart(){
        // With zero or negative hearts the label is shown with a fixed message; otherwise it is
        // hidden.
        if (Hearttimer.instence.Heart <= 0)
        {
				GameObject.Find ("UI/Labelnoheart").GetComponent<UILabel> ().enabled = true;
                GameObject.Find("UI/Labelnoheart").GetComponent<UILabel>().text = "体力不足!";
        }else{
				GameObject.Find ("UI/Labelnoheart").GetComponent<UILabel> ().enabled = false;
        }

    }

    public override void Enter()
    {
        base.Enter();

        //overlapping reset
        Main.Clear();

        // reset camera
        Main.ball.ResetCamera();

        GameObject.Find("UI").GetComponent<UIPanel>().enabled = true;
        // tracking
        DB.tracking.visit_screen_home.Track();

        //Buttons
        List<GameObject> btns = new List<GameObject>();
        // Only buttons that exist are passed to the layout, so a missing one leaves no gap in the
        // row.
        if (btnSettings != null) btns.Add(btnSettings);

        if (btnGameCenter != null) btns.Add(btnGameCenter);
        if (btnCustomise != null) btns.Add(btnCustomise);

        ArrangeHorizontal(Config.ui_pos_bottom, btns.ToArray());

        // Places the play button midway between y = 100 and ui_pos_bottom + 48. For example, with
        // ui_pos_bottom = -500 it sits at 100 + (-500 + 48 - 100) / 2 = -176.
        btnStart.transform.localPosition = Vector3.up * (100 + ((Config.ui_pos_bottom + 48.0f - 100.0f) / 2.0f));
        UISprite buttonSprite = btnStart.GetComponent<UISprite>();
        // The play button is drawn at 340 instead of 400 when ads are shown.
        int buttonSize = Config.showAds ? 340 : 400;
        buttonSprite.height = buttonSize;
        buttonSprite.width = buttonSize;


        EnterCustomiseButton(sprCustomiseAlertBkg, sprCustomiseAlertFill);

        CHEAT_clickDebugCount = 0;

        Sfx.PlayMusic("musicMenu");
    }

    public override void Exit()
    {
        base.Exit();
        GameObject.Find("UI").GetComponent<UIPanel>().enabled = false;
    }

    private string Format(string template, params object[] args)
    {
        string ret = template;
        for (int i = 0; i < args.Length; ++i)
        {
            // Each "{i}" token is replaced with plain string Replace. A placeholder with no
            // matching argument stays in the text, and a null argument throws on ToString.
            ret = ret.Replace("{" + i + "}", args[i].ToString());
        }

        return ret;
    }

    #endregion

}
