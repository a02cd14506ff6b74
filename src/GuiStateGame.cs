/*
 * Drives the in-game HUD. Init builds the widgets once: the score and pickup counters, the
 * safeguard and heart buttons, the mission banner, a restart countdown overlay and a hidden stats
 * card. Enter resets the per-session stats, fills the mission banner and starts level 0 with an
 * intro coroutine. Gameplay calls Score, Pickup and WigglePadScore, which update static Statistics
 * and launch DOTween flights and pulses. Update runs each frame: it mirrors the ball and
 * heart-timer counters into labels, places score markers over upcoming pads from
 * LevelGenerator.listPads, and runs the resume countdown. SetAppFocus sets Main.freeze on focus
 * loss, and the countdown in Update clears it again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GuiStateGame : GuiStateBase, IGuiStates
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static GuiStateGame instance;
    UILabel txtCTA;

    UILabel txtScore;
    UILabel txtPickups;

    UiTweenUpScore sprPickupTweenup;

    UILabel txtMissionCopy;
    UILabel txtMissionTitle;
    UISprite sprMissionBkg;
    UISprite sprMissionBkg2;

    /// <summary>
    /// Seconds left on the resume countdown. A value above zero means the countdown is running;
    /// SetAppFocus(true) sets it to 3 and Update drains it.
    /// </summary>
    float restartDelayTimer = 0f;
    UILabel txtRestartDelay;
    UISprite sprRestartDelayBkg;
    /// <summary>
    /// idxStep of the pad for which SetGamePausedHelperTime was last called, so repeated focus
    /// gains on the same pad trigger it only once.
    /// </summary>
    int restartHelperPadID;

    GameObject btnsafeguard;
    UILabel txtsafeguard;

    GameObject btnheart;
    UILabel txtheart;
    UILabel txthearttime;

    UILabel txtrelives;
    UISprite sprrelives;

    /// <summary>
    /// Mirrors Hearttimer.instence.Heart; heartUpdate rewrites it every frame.
    /// </summary>
    public int heart;

    /// <summary>
    /// Last heart count seen; seeded in Start and refreshed in heartUpdate.
    /// </summary>
    private int prevheart;

    /// <summary>
    /// Per-slot scale multiplier for the pad score markers. It rests at 1, WigglePadScore jumps it
    /// to 3, and a tween brings it back. Slot i belongs to LevelGenerator.listPads[i], so only the
    /// first 16 pads can get markers.
    /// </summary>
    float[] scalePadScores = new float[16];
    UISprite[] sprPadScores = new UISprite[16];

    /// <summary>
    /// Three flight sprites, so Score animates at most three tokens however large the amount is.
    /// </summary>
    UiTweenUpScore[] sprPadScoresTweenup = new UiTweenUpScore[3];

    UILabel txtTitleDeaths;
    UILabel txtTitleBest;
    UILabel txtTitleTotal;
    UILabel txtTitleScore;

    UILabel txtValueDeaths;
    UILabel txtValueBest;
    UILabel txtValueTotal;
    UILabel txtValueScore;

    /// <summary>
    /// Picks the vocoder clip played on Enter; it cycles 1 through 5.
    /// </summary>
    int vocoderID = 1;

    public GuiStateGame(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
    {
    }
    void Awake()
    {
        instance = this;

    }
    void Start()
    {
        prevheart = Hearttimer.instence.Heart;
    }
    /// <summary>
    /// With hearts below MAX_HEART, shows the Minutes and Seconds of NextHeartLevel, with seconds
    /// padded to two digits (4 minutes 7 seconds gives "4:07"). At or above the maximum, it either
    /// shows fixed text and blanks the count when the PlayerPrefs flag equals 1, or clears the
    /// timer text.
    /// </summary>
    void heartUpdate()
    {
        heart = Hearttimer.instence.Heart;
        txtheart.text = heart + "";
        if (prevheart != heart)
        {
            prevheart = heart;
        }
        if (heart >= Hearttimer.MAX_HEART)
        {
            // The count label is cleared in this branch so only the timer label's text remains on
            // the button.
            if (PlayerPrefs.GetInt("wuxian") == 1)
            {
                txthearttime.text = "无限";
                txtheart.text = string.Empty;
            }
            else if (txthearttime != null)
                txthearttime.text = string.Empty;
        }
        else
        {
            if (txthearttime != null)
                txthearttime.text = Hearttimer.instence.NextHeartLevel.Minutes + ":" + Hearttimer.instence.NextHeartLevel.Seconds.ToString("d2");
        }
    }
    /// <summary>
    /// Creates every widget that Enter, Update and the gameplay callbacks later touch, so it must
    /// run before them. txtScore must exist before the card block writes its text, and the card
    /// labels must exist before SetupImageCapture at the end.
    /// </summary>
    public override void Init()
    {
        base.Init();

        Vector2 screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

        // Despite the names, vSpacingTop is used as the horizontal anchor margin and
        // vSpacingBottom as the vertical one.
        float vSpacingTop = 40;
        float vSpacingBottom = 20;

        // score
        {
            txtScore = AddText(fontNumerical, -1, -1);
            txtScore.fontSize = 130;
            txtScore.text = "0";
            NGUI_Helper.SetPivot(txtScore, UIWidget.Pivot.TopRight);
            NGUI_Helper.SetAnchor(txtScore, UIAnchor.Side.TopRight, new Vector2(-vSpacingTop, -vSpacingBottom));

            btnsafeguard = AddCircleButton("safeguard", "safeguard", OnClicksafeguard, true);
            NGUI_Helper.SetAnchor(btnsafeguard, UIAnchor.Side.BottomLeft, new Vector2(-vSpacingTop + 140, -vSpacingBottom + 100));
            btnsafeguard.GetComponent<UISprite>().width = 120;
            btnsafeguard.GetComponent<UISprite>().height = 120;
            txtsafeguard = AddText(fontNumerical, -1, -1);
            txtsafeguard.fontSize = 40;
            txtsafeguard.text = "5";
            // The label is parented to the button and takes a local position derived from the
            // button's world position, 2 units left and 8 up.
            txtsafeguard.transform.parent = btnsafeguard.transform;
            txtsafeguard.transform.localPosition = new Vector3(btnsafeguard.transform.position.x - 2, btnsafeguard.transform.position.y + 8);



            btnheart = AddCircleButton("heart", "heart", OnClickhearts, true);
            NGUI_Helper.SetAnchor(btnheart, UIAnchor.Side.BottomRight, new Vector2(-vSpacingTop-65, -vSpacingBottom + 100));
            btnheart.GetComponent<UISprite>().width = 130;
            btnheart.GetComponent<UISprite>().height = 130;
            txtheart = AddText(fontNumerical, -1, -1);
            txtheart.fontSize = 40;
            txtheart.text = string.Empty;
            txtheart.transform.parent = btnheart.transform;
            txtheart.transform.localPosition = new Vector3(btnheart.transform.position.x - 2, btnheart.transform.position.y + 8);

            txthearttime = AddText(fontAlphabetical, -1, -1);
            txthearttime.fontSize = 30;
            txthearttime.text = string.Empty;
            txthearttime.transform.parent = btnheart.transform;
            // The timer label sits 50 units up, above the count label at 8, on the same heart
            // button.
            txthearttime.transform.localPosition = new Vector3(btnheart.transform.position.x - 2, btnheart.transform.position.y + 50);

            txtrelives = AddText(fontNumerical, -1, -1);
            txtrelives.fontSize = 40;
            txtrelives.text = string.Empty; 
            NGUI_Helper.SetPivot(txtrelives, UIWidget.Pivot.Bottom);
            // The relives count and the sprite below share the bottom anchor; the sprite is offset
            // 50 left and 40 lower.
            NGUI_Helper.SetAnchor(txtrelives, UIAnchor.Side.Bottom, new Vector2(vSpacingTop+10, -vSpacingBottom + 80));

                txtPickups = AddText(fontNumerical, -1, -1);
            txtPickups.fontSize = 80;
            txtPickups.text = string.Empty;
            txtPickups.gameObject.AddComponent<CmpCoinAnimator>();
            NGUI_Helper.SetPivot(txtPickups, UIWidget.Pivot.TopLeft);
            // The pickup counter starts empty; Enter fills it and sets its alpha to 0, and Pickup
            // fades it in.
            NGUI_Helper.SetAnchor(txtPickups, UIAnchor.Side.TopLeft, new Vector2(vSpacingTop, -vSpacingBottom));

            sprrelives = AddSprite("fuhuo");
            NGUI_Helper.SetPivot(sprrelives, UIWidget.Pivot.Bottom);
            NGUI_Helper.SetAnchor(sprrelives, UIAnchor.Side.Bottom, new Vector2(vSpacingTop-40, -vSpacingBottom +40));

            // Builds one marker per possible pad slot at depth 0. Enter hides them all, and
            // Update_PadLabels shows the ones that qualify.
            for (int i = 0; i < scalePadScores.Length; i++)
            {
                scalePadScores[i] = 1f;
                sprPadScores[i] = AddSprite("ui_pad_score_1");
                sprPadScores[i].depth = 0;
            }

            for (int i = 0; i < sprPadScoresTweenup.Length; i++)
            {
                sprPadScoresTweenup[i] = new UiTweenUpScore(this, "ui_pad_score_1");
            }
            // Single flight sprite that Pickup sends from the collected item toward the pickup
            // counter.
            sprPickupTweenup = new UiTweenUpScore(this, "ui_pad_pickup");
        }

        // cta
        {
            txtCTA = AddText(fontAlphabetical, -1, -1);
            txtCTA.fontSize = 50;
            txtCTA.text = "开始冲击";
        }

        // start mission
        {
            // Container for the mission background, title and copy, so the whole banner is placed
            // with one offset of 280 up after its children are attached.
            GameObject goMission = new GameObject("goMission");
            goMission.layer = this.gameObject.layer;
            goMission.transform.parent = this.gameObject.transform;

            sprMissionBkg = AddSprite("ui_background_fill");
            sprMissionBkg.depth = 2;
            // 32 units wider than the screen so the fill reaches past both edges.
            sprMissionBkg.width = (int)(screenSize.x + 32);
            sprMissionBkg.height = 234;
            sprMissionBkg.transform.parent = goMission.transform;

            txtMissionTitle = AddText(fontAlphabetical, (int)(screenSize.x * 0.95f), -1);
            txtMissionTitle.depth = 3;
            txtMissionTitle.fontSize = 28;
            txtMissionTitle.alignment = NGUIText.Alignment.Left;
            txtMissionTitle.transform.parent = goMission.transform;
            txtMissionTitle.transform.localPosition = Vector3.up * 90;

            txtMissionCopy = AddText(fontAlphabetical, (int)(screenSize.x * 0.95f), 150);
            txtMissionCopy.depth = 3;
            txtMissionCopy.fontSize = 50;
            txtMissionCopy.transform.parent = goMission.transform;
            txtMissionCopy.transform.localPosition = Vector3.zero;

            goMission.transform.localPosition = Vector3.up * 280;
        }
        // restart delay
        {
            // Large translucent digit for the resume countdown. Enter hides it with its
            // full-screen backing until SetAppFocus(true) shows them.
            txtRestartDelay = AddText(fontNumerical, -1, -1);
            txtRestartDelay.transform.position = Vector3.zero;
            txtRestartDelay.text = string.Empty;
            txtRestartDelay.alpha = 0.5f;
            txtRestartDelay.fontSize = 600;
            txtRestartDelay.transform.localScale = Vector3.one * 2f;

            sprRestartDelayBkg = AddSprite("ui_background_fill");
            sprRestartDelayBkg.depth = 2;
            sprRestartDelayBkg.width = (int)(screenSize.x + 32);
            sprRestartDelayBkg.height = (int)(screenSize.y + 32);
        }
        // Gameplay card
        {
            // Clears the current score at build time as well as in Reset.
            Statistics.scoreCurrent = 0;
            txtScore.text = Statistics.scoreCurrent.ToString();

            Vector2 panelPadding = new Vector2(24f,24f);

            int fontSizeCardTitle = 36;
            int fontSizeCardValue = 70;

            txtTitleDeaths = AddText(fontAlphabetical, -1, -1);
            txtTitleDeaths.fontSize = fontSizeCardTitle;
            txtTitleDeaths.text = "DEATHS";
            txtTitleDeaths.name = "txtTitleDeaths";

            txtTitleBest = AddText(fontAlphabetical, -1, -1);
            txtTitleBest.fontSize = fontSizeCardTitle;
            txtTitleBest.text = "最高分";
            txtTitleBest.name = "txtTitleBest";

            txtTitleTotal = AddText(fontAlphabetical, -1, -1);
            txtTitleTotal.fontSize = fontSizeCardTitle;
            txtTitleTotal.text = "总分";
            txtTitleTotal.name = "txtTitleTotal";

            txtTitleScore = AddText(fontAlphabetical, -1, -1);
            txtTitleScore.fontSize = fontSizeCardTitle;
            txtTitleScore.text = "分数";
            txtTitleScore.name = "txtTitleScore";

            txtValueDeaths = AddText(fontNumerical, -1, -1);
            txtValueDeaths.fontSize = fontSizeCardValue;
            txtValueDeaths.text = string.Empty;
            txtValueDeaths.name = "txtValueDeaths";

            txtValueTotal = AddText(fontNumerical, -1, -1);
            txtValueTotal.fontSize = fontSizeCardValue;
            txtValueTotal.text = string.Empty;
            txtValueTotal.name = "txtValueTotal";

            txtValueBest = AddText(fontNumerical, -1, -1);
            txtValueBest.fontSize = fontSizeCardValue;
            txtValueBest.text = "999";
            txtValueBest.name = "txtValueBest";

            txtValueScore = AddText(fontNumerical, -1, -1);
            txtValueScore.fontSize = 120;
            txtValueScore.text = string.Empty;
            txtValueScore.name = "txtValueScore";

            // apply
            {
                // titles
                {
                    txtTitleDeaths.alignment = NGUIText.Alignment.Left;
                    NGUI_Helper.SetPivot(txtTitleDeaths, UIWidget.Pivot.TopLeft);
                    NGUI_Helper.SetAnchor(txtTitleDeaths, UIAnchor.Side.TopLeft, new Vector2(panelPadding.x, -panelPadding.y));

                    txtTitleTotal.alignment = NGUIText.Alignment.Right;
                    NGUI_Helper.SetPivot(txtTitleTotal, UIWidget.Pivot.TopRight);
                    NGUI_Helper.SetAnchor(txtTitleTotal, UIAnchor.Side.TopRight, new Vector2(-panelPadding.x, -panelPadding.y));

                    txtTitleBest.alignment = NGUIText.Alignment.Center;
                    NGUI_Helper.SetPivot(txtTitleBest, UIWidget.Pivot.Top);
                    NGUI_Helper.SetAnchor(txtTitleBest, UIAnchor.Side.Top, new Vector2(0, -panelPadding.y));

                    txtTitleScore.alignment = NGUIText.Alignment.Center;
                    NGUI_Helper.SetPivot(txtTitleScore, UIWidget.Pivot.Top);
                    // The score title gets a fixed local position instead of an anchor like the
                    // other three titles.
                    txtTitleScore.transform.localPosition = new Vector3(0f, 493.2f, 0f);
                }

                // values
                {
                    txtValueDeaths.alignment = NGUIText.Alignment.Left;
                    NGUI_Helper.SetPivot(txtValueDeaths, UIWidget.Pivot.TopLeft);
                    txtValueDeaths.transform.parent = txtTitleDeaths.transform;
                    // Each value label is a child of its title and sits below it at minus title
                    // font size plus 11: with size 36 that is -25. The Total and Best values also
                    // read txtTitleDeaths.fontSize, which is 36 for all titles.
                    txtValueDeaths.transform.localPosition = new Vector3(0f, -txtTitleDeaths.fontSize + 11);

                    txtValueTotal.alignment = NGUIText.Alignment.Right;
                    NGUI_Helper.SetPivot(txtValueTotal, UIWidget.Pivot.TopRight);
                    txtValueTotal.transform.parent = txtTitleTotal.transform;
                    txtValueTotal.transform.localPosition = new Vector3(0f, -txtTitleDeaths.fontSize + 11);

                    txtValueBest.alignment = NGUIText.Alignment.Center;
                    NGUI_Helper.SetPivot(txtValueBest, UIWidget.Pivot.Top);
                    txtValueBest.transform.parent = txtTitleBest.transform;
                    txtValueBest.transform.localPosition = new Vector3(0f, -txtTitleDeaths.fontSize + 11);

                    txtValueScore.alignment = NGUIText.Alignment.Center;
                    NGUI_Helper.SetPivot(txtValueScore, UIWidget.Pivot.Top);
                    txtValueScore.transform.parent = txtTitleScore.transform;
                    // The larger score value sits at -36 + 24 = -12 under its title.
                    txtValueScore.transform.localPosition = new Vector3(0f, -txtTitleScore.fontSize + 24);
                }

                // Strips the BoxCollider from each of the four title labels.
                GameObject.Destroy(txtTitleDeaths.GetComponent<BoxCollider>());
                GameObject.Destroy(txtTitleBest.GetComponent<BoxCollider>());
                GameObject.Destroy(txtTitleTotal.GetComponent<BoxCollider>());
                GameObject.Destroy(txtTitleScore.GetComponent<BoxCollider>());
            }
        }

        // Leaves the stats card hidden and the live score and pickup counters visible by default.
        SetupImageCapture(false);
    }
    public void Reset()
    {
        Statistics.scoreCurrent = 0;
        txtScore.text = Statistics.scoreCurrent.ToString();
    }

    /// <summary>
    /// Adds amount to the session score. When amount is positive, it kills any running tween on the
    /// score transform, resets its scale, and pulses it to 1.25 over 0.2 s, looping amount times.
    /// Flight slot i flies only if i &lt; amount, starting 0.15 s later per slot: amount 2 sends
    /// slots 0 and 1 at 0 s and 0.15 s and disables slot 2. A zero or negative amount only updates
    /// the text.
    /// </summary>
    public void Score(int amount, CmpPad cmpPad)
    {
        Statistics.scoreCurrent += amount;
        txtScore.text = Statistics.scoreCurrent.ToString();

        if (amount > 0)
        {

            DOTween.Kill(txtScore.transform, false);
            txtScore.transform.localScale = Vector3.one;
            txtScore.transform.DOScale(Vector3.one * 1.25f, 0.2f).SetLoops(amount);

            for (int i = 0; i < sprPadScoresTweenup.Length; i++)
            {
                if (i < amount)
                {
                    float flightTime = 0.35f;
                    float flightDelay = (i) * 0.15f;

                    var uiTweenUpScore = sprPadScoresTweenup[i];
                    uiTweenUpScore.enabled = true;
                    uiTweenUpScore.posWorld = cmpPad.transform.position;
                    // The flight ends 72 below and 48 left of the score label, which is pivoted
                    // top-right.
                    uiTweenUpScore.posLocalTarget = txtScore.transform.localPosition - (Vector3.up * 72) - (Vector3.right * 48);
                    uiTweenUpScore.tween = 0f;

                    // The flight uses scaled time, while the sound timer below uses
                    // SetUpdate(true) and so ignores Time.timeScale.
                    DOTween.To(() => uiTweenUpScore.tween, x => uiTweenUpScore.tween = x, 1f, flightTime)
                    .SetDelay(flightDelay);

                    // Throwaway tween whose only job is a delay of flightDelay seconds; its
                    // completion plays the score sound as each flight begins.
                    float tweenFloat = 0f;
                    DOTween.To(() => tweenFloat, x => tweenFloat = x, 1f, flightDelay)
                    .SetUpdate(true)
                    .OnComplete(OnScoreUpSfx);
                }
                else
                {
                    sprPadScoresTweenup[i].enabled = false;
                }
            }
        }
    }
    void OnScoreUpSfx()
    {
        Sfx.Play("sfxGameScoreUp");
    }

    /// <summary>
    /// Counts one pickup and shows the lifetime total plus this session's count with a "*" prefix:
    /// a total of 40 with 3 this session shows "*43". The label then fades in over 0.4 s, holds 2 s
    /// (fadeOutTime is used as the delay) and fades out over 0.25 s (fadeOutDelay is the duration).
    /// </summary>
    public void Pickup(CmpPickup cmpPickup)
    {
        Sfx.Play("sfxGamePickup");
        Main.instance.FlashBackground(Config.color_points, 1.5f);

        Statistics.pickupsCurrent += 1;
        txtPickups.text = "*" + (Statistics.pickupsTotal + Statistics.pickupsCurrent).ToString();

        float fadeInTime = 0.4f;
        float fadeOutTime = 2f;
        float fadeOutDelay = 0.25f;

        var sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => txtPickups.alpha, x => txtPickups.alpha = x, 1f, fadeInTime));
        sequence.Append(DOTween.To(() => txtPickups.alpha, x => txtPickups.alpha = x, 0f, fadeOutDelay).SetDelay(fadeOutTime));
        WiggleScale(txtPickups, 2f);

        float tweenupTime = 0.35f;
        sprPickupTweenup.enabled = true;
        sprPickupTweenup.posWorld = cmpPickup.transform.position;
        // The pickup flight ends 72 below and 48 right of the counter, mirroring the score flight.
        sprPickupTweenup.posLocalTarget = txtPickups.transform.localPosition - (Vector3.up * 72) + (Vector3.right * 48);
        sprPickupTweenup.tween = 0f;
        DOTween.To(() => sprPickupTweenup.tween, x => sprPickupTweenup.tween = x, 1f, tweenupTime);
    }
    /// <summary>
    /// Pads not in listPads, or at index 16 or beyond, are ignored. Otherwise the marker scale
    /// jumps to 3 and bounces back to 1 over 0.3 s, and Update_PadLabels multiplies it into the
    /// marker size. The tween closures capture idx.
    /// </summary>
    public void WigglePadScore(CmpPad cmpPad)
    {
        int idx = LevelGenerator.listPads.IndexOf(cmpPad);
        if (idx != -1)
        {
            if (idx < sprPadScores.Length)
            {
                scalePadScores[idx] = 3f;

                DOTween.To(() => scalePadScores[idx], x => scalePadScores[idx] = x, 1f, 0.3f)
                    .SetEase(Ease.OutBounce);
            }
        }
    }
    /// <summary>
    /// Snaps the camera offset to 0, yields once, and tweens the offset to 1 over 1 s. After
    /// waiting that second in real time, it fades the score in over 0.3 s. Enter starts it on
    /// cmpEmpty.
    /// </summary>
    public IEnumerator IIntro()
    {
        Main.camera.cameraOffset = 0;

        yield return cmpEmpty.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0f));

        float t = 1;
        DOTween.To(() => Main.camera.cameraOffset, x => Main.camera.cameraOffset = x, 1, t);

        yield return cmpEmpty.StartCoroutine(CoroutineUtil.WaitForRealSeconds(t));
        TweenAlpha.Begin(txtScore.gameObject, 0.3f, 1f);
    }
    /// <summary>
    /// Enter also unfreezes the game and sets Time.timeScale back to 1.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        Main.freeze = false;

        Time.timeScale = 1f;

        txtScore.depth = 10;

        Sfx.PlayMusic("musicGame");
        // vocoderID plays 1, 2, 3, 4, 5 and then wraps back to 1 on later entries.
        Sfx.Play("sfxGameVocoder" + (vocoderID));
        vocoderID++;
        if (vocoderID > 5) vocoderID = 1;

        // stat tracking (for current play session)
        {
            // These counters describe only the run that is starting; gamesPlayed accumulates.
            Statistics.gamesPlayed++;
            Statistics.bounces = 0;
            Statistics.pickupsCurrent = 0;
            Statistics.countCleanSequence = 0;
        }
        // mission
        {
            // Without a current mission, only the banner background is made transparent; the title
            // and copy labels keep whatever text they already had.
            MissionManager.ConfirmCurrent();

            if (MissionManager.current != null)
            {
                txtMissionTitle.text = MissionManager.current.title;
                txtMissionCopy.text = MissionManager.current.copy;
                // Uses the background colour with the alpha set in Config.backgroundAlpha.
                sprMissionBkg.color = new Color(Config.color_background.r, Config.color_background.g, Config.color_background.b, Config.backgroundAlpha);
            }
            else
            {
                sprMissionBkg.alpha = 0f;
            }
        }

        Statistics.TrackPlay();
        txtCTA.transform.localPosition = Vector3.up * (Config.ui_pos_bottom + 48);

        // Hides every pad marker until Update_PadLabels decides which ones to show for the new
        // level.
        for (int i = 0; i < sprPadScores.Length; i++)
        {
            sprPadScores[i].enabled = false;
        }

        for (int i = 0; i < sprPadScoresTweenup.Length; i++)
        {
            sprPadScoresTweenup[i].enabled = false;
            // Enter recolours the flight sprites on each entry, so a change to Config.color_points
            // applies to the next run.
            sprPadScoresTweenup[i].sprite.color = Config.color_points;
        }
        sprPickupTweenup.enabled = false;

        // The counter starts at the lifetime total, since pickupsCurrent was just reset to 0.
        txtPickups.text = "*" + Statistics.pickupsTotal.ToString();
        txtPickups.alpha = 0f;

        Main.StartLevel(0);
        Main.freeze = false;

        txtScore.alpha = 0f;
        txtCTA.alpha = 1f;
        cmpEmpty.StartCoroutine(IIntro());

        string character = DB.characters[Statistics.characterSelected].id;
        string vehicle = DB.colors[Statistics.colorSelected].id;
        // Reads the last entry of previousStateId, so the list must not be empty. autoStarted is
        // true when the previous state was "end".
        bool autoStarted = guiManager.previousStateId[guiManager.previousStateId.Count - 1] == "end";

        DB.tracking.visit_screen_game.Track(autoStarted.ToString(), character, vehicle);

        {
            // Hides the resume overlay and puts it at very high depths so it draws above the other
            // HUD widgets when shown.
            txtRestartDelay.color = Config.color_fonts;
            txtRestartDelay.alpha = 0.75f;
            txtRestartDelay.depth = 10000;
            txtRestartDelay.enabled = false;

            sprRestartDelayBkg.color = Config.color_background;
            sprRestartDelayBkg.alpha = 0.5f;
            sprRestartDelayBkg.depth = 99995;
            sprRestartDelayBkg.enabled = false;
        }
    }

    /// <summary>
    /// Fades the CTA only when it is fully opaque, so repeated calls do not restart a fade in
    /// progress. The three mission banner parts are faded on every call. All four tweens run on
    /// unscaled time.
    /// </summary>
    public void OnShootToHideCTA()
    {
        float tweenTime = 0.5f;
        float tweenDelay = 0f;

        if (txtCTA.alpha >= 1f)
        {
            DOTween.To(() => txtCTA.alpha, x => txtCTA.alpha = x, 0f, tweenTime)
            .SetDelay(tweenDelay)
            .SetUpdate(true);
        }

        DOTween.To(() => sprMissionBkg.alpha, x => sprMissionBkg.alpha = x, 0f, tweenTime)
        .SetDelay(tweenDelay)
        .SetUpdate(true);

        DOTween.To(() => txtMissionTitle.alpha, x => txtMissionTitle.alpha = x, 0f, tweenTime)
            .SetDelay(tweenDelay)
            .SetUpdate(true);

        DOTween.To(() => txtMissionCopy.alpha, x => txtMissionCopy.alpha = x, 0f, tweenTime)
            .SetDelay(tweenDelay)
            .SetUpdate(true);
    }

    /// <summary>
    /// Hides the CTA and sends the end-of-screen tracking event, using the same autoStarted rule as
    /// Enter.
    /// </summary>
    public override void Exit()
    {
        base.Exit();

        txtCTA.alpha = 0f;

        string character = DB.characters[Statistics.characterSelected].id;
        string vehicle = DB.colors[Statistics.colorSelected].id;
        bool autoStarted = guiManager.previousStateId[guiManager.previousStateId.Count - 1] == "end";

        DB.tracking.visit_screen_game.TrackEnd(autoStarted.ToString(), character, vehicle);
    }

    public override void Update()
    {
        // Negative safeguard and relives counts are shown as "0".
        if (CmpBall.instence.safeguard >= 0)
        {
            txtsafeguard.text = CmpBall.instence.safeguard + "";
        }
        else
        {
            txtsafeguard.text = "0";
        }
        if (CmpBall.instence.relivesnumber >= 0)
        {
            txtrelives.text = CmpBall.instence.relivesnumber + "";
        }
        else
        {
            txtrelives.text = "0";
        }
        base.Update();

        Update_PadLabels();

        heartUpdate();

        // The digit shows the truncated time plus one: 3.0 shows "3" until it drops below 2, then
        // "2", then "1" below 1. Time.deltaTime is scaled, so the countdown moves only while
        // Time.timeScale is above zero. At zero or below it hides the overlay and clears
        // Main.freeze.
        if (restartDelayTimer > 0f)
        {
            restartDelayTimer -= Time.deltaTime;
            txtRestartDelay.text = ((int)restartDelayTimer + 1).ToString();

            if (restartDelayTimer <= 0f)
            {
                txtRestartDelay.enabled = false;
                sprRestartDelayBkg.enabled = false;

                Main.freeze = false;
            }
        }
    }
    /// <summary>
    /// Slot i follows listPads[i]. A marker is hidden if its pad was touched, or if its idxStep is
    /// at or below that of CmpBall.padLastTouched, which must therefore be set. It is also hidden
    /// when the pad's score is 0. Slots beyond listPads.Count keep their previous state.
    /// </summary>
    void Update_PadLabels()
    {
        UIRoot uiRoot = guiManager.panelRoot.GetComponent<UIRoot>();
        for (int i = 0; i < sprPadScores.Length; i++)
        {
            if (i < LevelGenerator.listPads.Count)
            {
                if (LevelGenerator.listPads[i].isTouchedByBall || LevelGenerator.listPads[i].idxStep <= CmpBall.padLastTouched.idxStep)
                {
                    sprPadScores[i].enabled = false;
                }
                else if (LevelGenerator.listPads[i].score == 0)
                {
                    sprPadScores[i].enabled = false;
                }
                else
                {
                    sprPadScores[i].enabled = true;
                    Set_ScoreSprite(sprPadScores[i], LevelGenerator.listPads[i].score);
                    sprPadScores[i].color = Config.color_points;

                    Vector3 posOffset = Vector3.up * 0.5f;
                    // posA is the pad centre raised 0.5 and projected into GUI space. posB is the
                    // same point moved one radius forward, so their distance is one radius as seen
                    // on screen.
                    Vector3 posA = NGUI_Helper.GetWorldPosViaWorldCamToGuiCam(uiRoot, Camera.main, LevelGenerator.listPads[i].transform.position + posOffset);
                    Vector3 posB = NGUI_Helper.GetWorldPosViaWorldCamToGuiCam(uiRoot, Camera.main, LevelGenerator.listPads[i].transform.position + Vector3.forward * (LevelGenerator.listPads[i].radius) + posOffset);
                    // Gives GUI units per world unit, divided by 100: a radius of 2 spanning 300
                    // GUI units yields 300 / 2 / 100 = 1.5. That value is then scaled by 1.75 and
                    // the wiggle factor.
                    float scaleWorld = Vector3.Distance(posA, posB) / (LevelGenerator.listPads[i].radius) / 100f;

                    sprPadScores[i].transform.localPosition = posA;
                    sprPadScores[i].transform.localScale = Vector3.one * (scaleWorld * 1.75f) * scalePadScores[i];
                }
            }
        }
    }
    /// <summary>
    /// Maps scores 1 to 3 to their sprites; any other score leaves the sprite name unchanged.
    /// </summary>
    void Set_ScoreSprite(UISprite uiSprite, int score)
    {
        if (score == 3)
        {
            uiSprite.spriteName = "ui_pad_score_3";
        }
        else if (score == 2)
        {
            uiSprite.spriteName = "ui_pad_score_2";
        }
        else if (score == 1)
        {
            uiSprite.spriteName = "ui_pad_score_1";
        }
    }
    /// <summary>
    /// Passing true hides the score and pickup counters and shows the stats card, filled with
    /// integer-formatted values from Statistics. Passing false hides the card but keeps its last
    /// values.
    /// </summary>
    public void SetupImageCapture(bool on)
    {
        // Hide important interface
        {
            txtScore.gameObject.SetActive(!on);
            txtPickups.gameObject.SetActive(!on);
        }

        txtTitleDeaths.enabled = on;
        txtTitleBest.enabled = on;
        txtTitleTotal.enabled = on;
        txtTitleScore.enabled = on;

        txtValueDeaths.enabled = on;
        txtValueBest.enabled = on;
        txtValueTotal.enabled = on;
        txtValueScore.enabled = on;

        if(on)
        {
            txtValueDeaths.text = Statistics.deaths.ToString("0");
            txtValueBest.text = Statistics.scoreBest.ToString("0");
            txtValueTotal.text = Statistics.scoreTotal.ToString("0");
            txtValueScore.text = Statistics.scoreCurrent.ToString("0");
        }
    }
    /// <summary>
    /// Ignored once the ball is killed. Losing focus freezes the game. Gaining focus starts the
    /// 3-second countdown, and Update lifts the freeze when it ends. SetGamePausedHelperTime is
    /// called on the last touched pad once per distinct idxStep.
    /// </summary>
    public void SetAppFocus(bool focussed)
    {
        if (Main.ball.isKilled) return;

        if (focussed)
        {
            restartDelayTimer = 3f;
            txtRestartDelay.enabled = true;
            sprRestartDelayBkg.enabled = true;
            txtRestartDelay.text = "3";

            if (restartHelperPadID != CmpBall.padLastTouched.idxStep)
            {
                restartHelperPadID = CmpBall.padLastTouched.idxStep;
                CmpBall.padLastTouched.SetGamePausedHelperTime();
            }
        }
        else
        {
            Main.freeze = true;
        }
    }

    public enum eTriggerType
    {
        pad,
    }
}
