/*
 * Shows a mission-complete screen with the current mission's title and description, and a circle
 * holding a completion message and the reward amount. Enter adds the reward to the pickup totals,
 * calls MissionManager.MissionComplete, fades in the background and pops the circle in with a
 * delayed scale tween. A screen-sized invisible button and the back key both call OnClickSkip. It
 * ignores input while that tween plays, then goes to the ultimate reward screen if this round
 * first took the total past one million, and otherwise to the end screen.
 */
using UnityEngine;
using DG.Tweening;

public class GuiStateMissionOk : GuiStateBase
{

    private UISprite sprBkg;
    private UILabel txtMissionTitle;
    private UILabel txtMissionCopy;
    private UISprite sprCircle;
    private UILabel txtMissionComplete;
    private UILabel txtValueReward;

    /// <summary>
    /// Holds the circle's pop-in tween so that OnClickSkip can block leaving until the tween
    /// finishes.
    /// </summary>
    private Tween buttonTween;

    public GuiStateMissionOk(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
    {

    }


    #region Methods

    public override void Init()
    {
        base.Init();

        SetBackButtonFunctionality(OnClickSkip);

        Vector2 size = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

        // BACKGROUND
        sprBkg = AddSprite("ui_background_fill");
        sprBkg.depth = -2;
        sprBkg.width = (int)size.x + 32;
        sprBkg.height = (int)size.y + 32;

        // CIRCLE
        sprCircle = AddSprite("ui_buttonLarge");
        sprCircle.width = sprCircle.height = 360;
        // Depth -1 keeps the circle above the background, which sits at -2.
        sprCircle.depth = -1;
        sprCircle.name = "bkgCircle";

        // TITLE
        txtMissionTitle = AddText(fontAlphabetical, (int)(size.x * 0.95f), -1);
        txtMissionTitle.text = "任务标题";
        txtMissionTitle.fontSize = 32;
        txtMissionTitle.width = (int)(size.x * 0.9f);
        txtMissionCopy = AddText(fontAlphabetical, (int)(size.x * 0.95f), 250);
        txtMissionCopy.text = string.Empty;
        txtMissionCopy.fontSize = 64;
        txtMissionCopy.pivot = UIWidget.Pivot.Top;

        // COMPLETE
        txtMissionComplete = AddText(fontAlphabetical, -1, -1);
        txtMissionComplete.text = "任务\n 完成! \n\n奖励";
        txtMissionComplete.fontSize = 36;
        // Parenting both labels to the circle makes them scale with its pop-in. Their positions
        // set in Enter are therefore relative to the circle.
        txtMissionComplete.transform.parent = sprCircle.transform;
        txtMissionComplete.name += "_icon";

        // REWARD
        txtValueReward = AddText(fontNumerical, -1, -1);
        txtValueReward.text = string.Empty;
        txtValueReward.fontSize = 64;
        txtValueReward.alignment = NGUIText.Alignment.Left;
        txtValueReward.transform.parent = sprCircle.transform;
        txtValueReward.name += "_icon";
        txtValueReward.gameObject.AddComponent<CmpCoinAnimator>();

        // button
        GameObject go = new GameObject("btnDebug");
        go.transform.parent = gameObject.transform;
        go.layer = gameObject.layer;

        UIButton button = go.AddComponent<UIButton>();
        UIEventListener.Get(button.gameObject).onClick += OnClickSkip;

        NGUITools.AddWidgetCollider(go);
        BoxCollider collider = button.GetComponent<BoxCollider>();
        collider.size = new Vector3(size.x, size.y, 1.0f);
        collider.center = Vector3.zero;
    }

    void OnClickSkip(GameObject go)
    {
        // While the pop-in plays, taps and back presses are ignored. Once it ends, IsPlaying
        // returns false and the skip goes ahead.
        if (buttonTween != null && buttonTween.IsPlaying())
        {
            return;
        }

        Sfx.Play(Vector3.zero, "sfxUiBtn");

        // This is true only for the round that crossed one million. A total of 1,000,300 with a
        // current score of 500 means 999,800 before the round, so the ultimate reward shows; a
        // total of 1,200,000 with 500 does not.
        if (Statistics.scoreTotal >= 1000000 && Statistics.scoreTotal - Statistics.scoreCurrent < 1000000)
        {
            guiManager.Goto("ultimateReward", true);
        }
        else
        {
            Goto("end", true);
        }
    }

    public override void Enter()
    {
        base.Enter();

        Sfx.PlayMusic("musicEnd", false, true);
        Sfx.Play("sfxUiReward");

        // clear & play reward
        txtMissionTitle.text = MissionManager.current.title;
        txtMissionCopy.text = MissionManager.current.copy;
        txtMissionTitle.transform.localPosition = Vector3.up * (395.0f + 80.0f + 9.0f);
        txtMissionCopy.transform.localPosition = Vector3.up * (385.0f + 65.0f);
        txtMissionComplete.transform.localPosition = Vector3.up * 30.0f;
        txtValueReward.transform.localPosition = Vector3.up * -80.0f;
        txtValueReward.text = "*" + MissionManager.current.reward.ToString();
        // The reward is added to both pickup counters on every Enter, before MissionComplete is
        // called.
        Statistics.pickupsTotal += MissionManager.current.reward;
        Statistics.pickupsAllTime += MissionManager.current.reward;

        // background
        sprBkg.color = Config.color_background;
        sprBkg.alpha = 0.0f;
        DOTween.To(() => sprBkg.alpha, x => sprBkg.alpha = x, Config.backgroundAlpha, 1.0f).SetUpdate(true);

        // claim reward
        MissionManager.MissionComplete();
        sprCircle.cachedTransform.localScale = Vector3.zero;
        // The circle scales from zero to full over 0.375 s after a 0.75 s delay and overshoots
        // slightly with OutBack. SetUpdate(true) keeps the tween running even when Time.timeScale
        // is zero.
        buttonTween = sprCircle.cachedTransform.DOScale(1.0f, 0.375f).SetEase(Ease.OutBack).SetDelay(0.75f).SetUpdate(true);

        // color
        sprCircle.color = Config.color_buttons;
        txtMissionComplete.color = Config.color_icons;
        txtValueReward.color = Config.color_icons;

        return;
    }

    public override void Exit()
    {
        base.Exit();
    }

    #endregion

}
