/*
 * Runs the game-over screen. Init builds the background, labels and buttons once, and Enter must
 * run after it on each visit: it lays out the buttons, fades in the background, fills the deaths,
 * best and ranking texts, and starts DOTween tweens whose property setters count the score, total
 * and mystery labels up or down. Exit kills every DOTween tween and sets Time.timeScale back to 1.
 * Replay starts a game only while hearts remain and otherwise opens a shop popup. The one-point
 * streak counter keeps its value from one Enter to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GuiStateEnd : GuiStateBase
{
	CmpEmpty cmpEmpty;
	GameObject btnReplay;
	GameObject btnGameCenter;
	GameObject btnHome;
    GameObject btnCustomise;
    UISprite sprCustomiseAlertBkg;
    UISprite sprCustomiseAlertFill;
	UISprite sprBkg;
    UILabel txtTitleDeaths;
    UILabel txtTitleBest;
    UILabel txtTitleTotal;
    UILabel txtTitleheart;
    UILabel txtTitleScore;
    UILabel txtTitleScoreBoard;
    UILabel txtValueDeaths;
    UILabel txtValueBest;
    UILabel txtValueTotal;
    UILabel txtValueScore;
    UILabel txtValueScoreBoard;
    UILabel txtTitleMystery;
    UILabel txtValueMystery;

	/// <summary>
	/// Counts consecutive game-overs that ended on exactly 1 point; Enter resets it on any other
	/// score.
	/// </summary>
	private int achievementScore1PointInARowCount;
	
	public GuiStateEnd(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric)
        : base(id, atlas, uiFontAlphabetical, uiFontNumeric) { }

    /// <summary>
    /// Builds the ranking line from the current score. Up to 100 the "beaten" figure is fixed at
    /// 1%; up to 9998 it is score/49+3 at most 99%, e.g. 490 gives 13.00%; from 9999 only the 99%
    /// text is shown.
    /// </summary>
    public void scoreboard()
    {
        // score is a float, so score / 33 / 100 keeps its fraction: 50 gives 10000 * (1 - 0.01515)
        // = 9848.5, written as 9848.
        float score = Statistics.scoreCurrent;
        if (score <= 100 )

        {
            this.txtTitleScoreBoard.text = "全国排名" + (10000 * (1 - score / 33 / 100)).ToString("f0") + " 名"+"  " + "击败了 1% 玩家";

        }
        // For example, 490 gives a rank of 10000 * (1 - 0.1485), written as 8515.
        if (score > 100 && score < 9999)

        {
            // The rank stops at 1 from a score of 3300 on, and the share beaten at 99%.
            this.txtTitleScoreBoard.text = "全国排名" + Mathf.Max(1f, 10000 * (1 - score / 33 / 100)).ToString("f0") + " 名" +"  "+ "击败了" + Mathf.Min(99f, score / 49 + 3).ToString("f2") + "% 玩家";

        }
        // From 9999 on, no rank number is written, only the share of players beaten.
        if (score >= 9999)
        {
                this.txtTitleScoreBoard.text = " " + "击败了 99% 玩家";

        }
       
    }
    // PUBLIC

    public override void Init() 
	{
		base.Init();

		// Create background
		sprBkg = AddSprite("ui_background_fill");
		// Lowering the depth draws the fill behind the widgets added after it.
		sprBkg.depth -= 2;

		Vector2 offset = new Vector2(24,24);

		int fsTitle = 36;
		int fsValue = 70;

		//Create titles

		// 失败次数
		txtTitleDeaths = AddText(fontAlphabetical);
		txtTitleDeaths.fontSize = fsTitle;
		txtTitleDeaths.text = "失败次数";
		txtTitleDeaths.name = "txtTitleDeaths";

		txtTitleBest = AddText(fontAlphabetical);
		txtTitleBest.fontSize = fsTitle;
		txtTitleBest.text = "最高分";
		txtTitleBest.name = "txtTitleBest";

		txtTitleTotal = AddText(fontAlphabetical);
		txtTitleTotal.fontSize = fsTitle;
		txtTitleTotal.text = "总分";
		txtTitleTotal.name = "txtTitleTotal";

		txtTitleScore = AddText(fontAlphabetical);
		txtTitleScore.fontSize = fsTitle;
		txtTitleScore.text = "分数";
		txtTitleScore.name = "txtTitleScore";

        txtTitleheart = AddText(fontAlphabetical);
        txtTitleheart.fontSize = fsTitle + 10;
        txtTitleheart.text = "体力不足";
        txtTitleheart.name = "txtTitleheart";

        txtTitleScoreBoard = AddText(fontAlphabetical);
        txtTitleScoreBoard.fontSize = fsTitle + 9;
        // Placeholder only; scoreboard() overwrites this text on every Enter.
        txtTitleScoreBoard.text = "全国排名       名  击败了    玩家";
        txtTitleScoreBoard.name = "txtTitleScoreBoard";


        // Create values

        // 失败次数

        txtValueDeaths = AddText(fontNumerical);
		txtValueDeaths.fontSize = fsValue;
		txtValueDeaths.text = "总分";
		txtValueDeaths.name = "txtValueDeaths";

		txtValueTotal = AddText(fontNumerical);
		txtValueTotal.fontSize = fsValue;
		txtValueTotal.text = string.Empty;
		txtValueTotal.name = "txtValueTotal";

		txtValueBest = AddText(fontNumerical);
		txtValueBest.fontSize = fsValue;
		txtValueBest.text = "999";
		txtValueBest.name = "txtValueBest";

		txtValueScore = AddText(fontNumerical);
		txtValueScore.fontSize = 120;
		txtValueScore.text = string.Empty;
		txtValueScore.name = "txtValueScore";
        txtValueScoreBoard = AddText(fontNumerical);
        txtValueScoreBoard.fontSize = 35;
        txtValueScoreBoard.text = string.Empty;
        txtValueScoreBoard.name = "txtValueScoreBoard";
        // Set up title pos

        txtTitleDeaths.alignment = NGUIText.Alignment.Left;
		NGUI_Helper.SetPivot(txtTitleDeaths, UIWidget.Pivot.TopLeft);
		// The deaths title sits 5 units further left than the total title sits from the right
		// edge.
		NGUI_Helper.SetAnchor(txtTitleDeaths, UIAnchor.Side.TopLeft, new Vector2(offset.x - 5, -offset.y));
		
		txtTitleTotal.alignment = NGUIText.Alignment.Right;
		NGUI_Helper.SetPivot(txtTitleTotal, UIWidget.Pivot.TopRight);
		NGUI_Helper.SetAnchor(txtTitleTotal, UIAnchor.Side.TopRight, new Vector2(-offset.x, -offset.y));
		
		txtTitleBest.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtTitleBest, UIWidget.Pivot.Top);
		NGUI_Helper.SetAnchor(txtTitleBest, UIAnchor.Side.Top, new Vector2(0, -offset.y));

		txtTitleScore.alignment = NGUIText.Alignment.Center;
		// The score title gets a pivot but no anchor, because Enter sets its height from the ad
		// space.
		NGUI_Helper.SetPivot(txtTitleScore, UIWidget.Pivot.Top);

        txtTitleheart.alignment = NGUIText.Alignment.Center;
        NGUI_Helper.SetPivot(txtTitleheart, UIWidget.Pivot.Top);
        NGUI_Helper.SetAnchor(txtTitleheart, UIAnchor.Side.Center, new Vector2(0, -offset.y));

        txtTitleScoreBoard.alignment = NGUIText.Alignment.Center;
        NGUI_Helper.SetPivot(txtTitleScoreBoard, UIWidget.Pivot.Center);
        NGUI_Helper.SetAnchor(txtTitleScoreBoard, UIAnchor.Side.Center, new Vector2(0, -offset.y+40));
        // Set up value pos

        // 失败次数 value 
        txtValueDeaths.width = 200;
		txtValueDeaths.overflowMethod = UILabel.Overflow.ShrinkContent;
		txtValueDeaths.alignment = NGUIText.Alignment.Left;
		NGUI_Helper.SetPivot(txtValueDeaths, UIWidget.Pivot.Left);
		// Each value label is parented to its title and placed in the title's local space, so it
		// moves with the title's anchor.
		txtValueDeaths.transform.parent = txtTitleDeaths.transform;
		txtValueDeaths.transform.localPosition = new Vector3(10, -60);
		
		txtValueTotal.width = 200;
		txtValueTotal.overflowMethod = UILabel.Overflow.ShrinkContent;
		txtValueTotal.alignment = NGUIText.Alignment.Right;
		NGUI_Helper.SetPivot(txtValueTotal, UIWidget.Pivot.Right);
		txtValueTotal.transform.parent = txtTitleTotal.transform;
		txtValueTotal.transform.localPosition = new Vector3(0, -60);

		txtValueBest.width = 200;
		txtValueBest.overflowMethod = UILabel.Overflow.ShrinkContent;
		txtValueBest.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtValueBest, UIWidget.Pivot.Center);
		txtValueBest.transform.parent = txtTitleBest.transform;
		txtValueBest.transform.localPosition = new Vector3(0, -60);

		txtValueScore.width = 500;
		txtValueScore.overflowMethod = UILabel.Overflow.ShrinkContent;
		txtValueScore.alignment = NGUIText.Alignment.Center;
		NGUI_Helper.SetPivot(txtValueScore, UIWidget.Pivot.Center);
		txtValueScore.transform.parent = txtTitleScore.transform;
		txtValueScore.transform.localPosition = new Vector3(0, -80);
        txtValueScoreBoard.width = 200;
        txtValueScoreBoard.overflowMethod = UILabel.Overflow.ShrinkContent;
        txtValueScoreBoard.alignment = NGUIText.Alignment.Center;
        NGUI_Helper.SetPivot(txtValueScoreBoard, UIWidget.Pivot.Center);
        txtValueScoreBoard.transform.parent = txtTitleScoreBoard.transform;
        txtValueScoreBoard.transform.localPosition = new Vector3(200, 10);

        //Destroy those box collider

        Object.Destroy(txtTitleDeaths.GetComponent<BoxCollider>());
		Object.Destroy(txtTitleBest.GetComponent<BoxCollider>());
		Object.Destroy(txtTitleTotal.GetComponent<BoxCollider>());
		Object.Destroy(txtTitleScore.GetComponent<BoxCollider>());
        Object.Destroy(txtTitleScoreBoard.GetComponent<BoxCollider>());
        txtTitleMystery = AddText(fontAlphabetical);
		txtTitleMystery.fontSize = 30;
		txtTitleMystery.name = "txtTitleMystery";
		// The collider is resized to the text, so the clickable area follows the label's content.
		txtTitleMystery.autoResizeBoxCollider = true;
		txtTitleMystery.alignment = NGUIText.Alignment.Right;
		NGUI_Helper.SetPivot(txtTitleMystery, UIWidget.Pivot.TopRight);
		NGUI_Helper.SetAnchor(txtTitleMystery, UIAnchor.Side.TopRight, new Vector2(-offset.x,-120));
		txtTitleMystery.gameObject.AddComponent<UIButton>();
		UIEventListener.Get(txtTitleMystery.gameObject).onClick += OnClickMystery;

		txtValueMystery = AddText(fontNumerical);
		txtValueMystery.fontSize = 40;
		txtValueMystery.text = "1,000,000";
		txtValueMystery.name = "txtValueSMystery";
		txtValueMystery.alignment = NGUIText.Alignment.Right;
		NGUI_Helper.SetPivot(txtValueMystery, UIWidget.Pivot.TopRight);
		txtValueMystery.transform.parent = txtTitleMystery.transform;
		txtValueMystery.transform.localPosition = new Vector3(0, -30);

		// Back button functionality
		SetBackButtonFunctionality(OnClickGoHome);

		// Create Replay button
		btnReplay = AddCircleButton("ui_buttonLarge", "ui_icon_play", OnClickSkip);
		btnReplay.transform.localScale = Vector3.one * 0.7f;

		// Setup Earn More button
		CreateEarnMoreButton();
		// This height is only a start value; Enter sets it again from Config.showAds.
		btnEarnMore.transform.localPosition = Vector3.up * -28;

		// Create button Game Center

		btnGameCenter = AddCircleButton("ui_buttonSmall", "shangdian", endtoshop);

		// Create 'Home' button
		btnHome = AddCircleButton("ui_buttonSmall", "fanhui", OnClickGoHome);

		// Create customise button
		btnCustomise = AddCustomiseButton(out sprCustomiseAlertBkg, out sprCustomiseAlertFill);
	}

	/// <summary>
	/// Puts the header at (offset.x, -offset.y) and the value one header font size plus
	/// additionalGap below it: a 36-point header with offset (24, 24) and no gap puts the value at
	/// y = -60.
	/// </summary>
	void PlaceFontSet(UILabel txtHeader, UILabel txtValue, Vector2 offset, float additionalGap = 0)
	{
		float fs = txtHeader.fontSize;
		txtHeader.transform.localPosition = Vector3.up * -offset.y + Vector3.right * offset.x;
		txtValue.transform.localPosition = Vector3.up * (-offset.y - fs - additionalGap) + Vector3.right * offset.x;
	}
	void OnClickMystery(GameObject go)
	{
		Sfx.Play(Vector3.zero, "sfxUiBtn");
	}
	void OnClickSkip(GameObject go)
	{
        
		// With no hearts left the game is not started; the shop popup opens, and the MeshCollider
		// on UI/Planefade is enabled.
		if (Hearttimer.instence.Heart>0) {
            Goto("game", true);
        }
		else
        {
            Shopping.instance.imagetilitanchuang.SetActive(true);
            GameObject.Find("UI/Planefade").GetComponent<MeshCollider>().enabled = true;

        }
	}
    /// <summary>
    /// Shows the out-of-hearts warning while Heart is 0 or below and clears it otherwise.
    /// </summary>
    public void Updatenoheart()
    {
        if (Hearttimer.instence.Heart <= 0)
        {
            this.txtTitleheart.text = "体力不足!";

        }
        else
        {
            this.txtTitleheart.text = string.Empty;

        }
    }

    public IEnumerator IExit() 
	{
		// Waits half a second through CoroutineUtil.WaitForRealSeconds before switching to the
		// game state.
		yield return cmpEmpty.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
		Main.guiManager.Goto("game", true);
	}

	public override void Enter() 
	{
		base.Enter();
        Debug.Log("22222ENDENDENDENDENDENDENDENDEND");

        Sfx.PlayMusic("musicEnd", false, true);
        
		// Toggle buttons
		List<GameObject> buttons = new List<GameObject>();
		// Null checks keep any button that was not created out of the horizontal row.
		if(btnHome != null) buttons.Add(btnHome);
		if(btnGameCenter != null) buttons.Add(btnGameCenter);
		if(btnCustomise != null) buttons.Add(btnCustomise);
		
		ArrangeHorizontal(Config.ui_pos_bottom, buttons.ToArray());

		// With ui_pos_bottom at -400, the replay button lands at 50 + (-402) / 2 = -151.
		btnReplay.transform.localPosition = Vector3.up * (50 + (Config.ui_pos_bottom + 48 - 50) / 2);
		btnEarnMore.transform.localPosition = Vector3.up * (Config.showAds ? 175 : 115);
		// The two minus signs cancel, so the score title sits 390 plus 40% of the ad space height
		// above the centre.
		txtTitleScore.transform.localPosition = Vector3.up * -(-390 - sprAdSpace.height * 0.4f);

		if(Statistics.scoreCurrent == 1)
		{
			// Three 1-point games in a row unlock the achievement; the counter is not reset after
			// the unlock, so a fourth game makes it 4 and does not unlock it again.
			achievementScore1PointInARowCount++;
			if(achievementScore1PointInARowCount == 3)
				DB.achievements.score1threeTimes.Unlock();
		}
		else
		{
			achievementScore1PointInARowCount = 0;
		}

		CheckEarnVisible();

		// Setup background color and alpha
		Vector2 screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

		// The fill is 32 units larger than the screen in each direction, so no edge shows around
		// it.
		sprBkg.width = (int)screenSize.x + 32;
		sprBkg.height = (int)screenSize.y + 32;
		sprBkg.color = Config.color_background;
		
		sprBkg.alpha = 0;
        
        // SetUpdate(true) runs the fade on DOTween's independent update, so it plays even while
        // Time.timeScale is 0.
        DOTween.To(() => sprBkg.alpha, x => sprBkg.alpha = x, Config.backgroundAlpha, 1).SetUpdate(true);

		// Funtion to set the texts to 0 and the run the tweening
		txtValueDeaths.text = Statistics.deaths.ToString("#,##0");
		txtValueBest.text = Statistics.scoreBest.ToString("#,##0");
        
        // Must follow the score reset for this round, since scoreboard() reads
        // Statistics.scoreCurrent.
        scoreboard();

		// Customisation bar
		EnterCustomiseButton(sprCustomiseAlertBkg, sprCustomiseAlertFill);

		// Hide mystery
		txtValueMystery.enabled = false;
		txtTitleMystery.enabled = false;

		// Each counter tween lasts 0.25 s when the round scored 10 or less and 1 s otherwise.
		this.tweenScoreText = 0;
		DOTween.To(() => tweenScoreText, x => tweenScoreText = x, (float)Statistics.scoreCurrent, Statistics.scoreCurrent <= 10 ? 0.25f : 1f).SetUpdate(true);
		
		// The total counts up from the total before this round: a total of 5,000 after scoring 200
		// runs from 4,800 to 5,000.
		tweenScoreTotalText = Statistics.scoreTotal - Statistics.scoreCurrent;
		DOTween.To(() => tweenScoreTotalText, x => tweenScoreTotalText = x, (float)Statistics.scoreTotal, Statistics.scoreCurrent <= 10 ? 0.25f : 1f).SetUpdate(true);

		// The mystery counter counts down what is left to one million: with the numbers above it
		// runs from 995,200 to 995,000, though its labels stay hidden.
		tweenScoreMysteryText = 1000000 - (Statistics.scoreTotal - Statistics.scoreCurrent);
		DOTween.To(() => tweenScoreMysteryText, x => tweenScoreMysteryText = x, (float)(1000000 - Statistics.scoreTotal), Statistics.scoreCurrent <= 10 ? 0.25f : 1f).SetUpdate(true);
       
        // Tracking
        DB.tracking.visit_screen_gameover.Track(Statistics.scoreCurrent.ToString(), Statistics.pickupsCurrent.ToString());

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        // Passing true sets the replay button to Normal at once, without a colour tween.
        btnReplay.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
    }
	public override void Exit()
	{
		base.Exit();
		
		// Clear(false) kills every DOTween tween, not only the ones this screen started.
		DOTween.Clear(false);

		Time.timeScale = 1;
	}

	// TWEEN PROPERTIES

	float _tweenScoreText;
	/// <summary>
	/// DOTween writes through this setter on every step, so the label shows the rounded value with
	/// thousands separators: 1234.6 becomes "1,235".
	/// </summary>
	public float tweenScoreText
	{
		get { return _tweenScoreText; }
		set
		{
			_tweenScoreText = value;
			txtValueScore.text = Mathf.RoundToInt(value).ToString("#,##0");
		}
	}
	float _tweenScoreTotalText;
	public float tweenScoreTotalText
	{
		get { return _tweenScoreTotalText; }
		set
		{
			_tweenScoreTotalText = value;
			txtValueTotal.text = Mathf.RoundToInt(value).ToString("#,##0");
		}
	}
	float _tweenScoreMysteryText;
	public float tweenScoreMysteryText
	{
		get { return _tweenScoreMysteryText; }
		set
		{
			_tweenScoreMysteryText = value;
			txtValueMystery.text = Mathf.RoundToInt(value).ToString("#,##0");
		}
	}
    void score()
    {
    }
}
