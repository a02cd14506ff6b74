/*
 * Shows a reward screen after an ad has been watched: a full-screen tinted background, a circle
 * sprite holding a title label and a reward amount label, and an invisible full-screen button.
 * Init builds these widgets, and Enter runs each time the screen opens. Enter credits
 * Config.rewardForAd to both pickup counters, resets positions and colors, fades the background in
 * and pops the circle in with a scale tween. A tap anywhere or the back action returns to the
 * previous screen, but only once the circle's tween is no longer playing.
 */
using UnityEngine;
using DG.Tweening;

public class GuiStateAdReward : GuiStateBase 
{
	UISprite sprBkg;
    UISprite sprCircle;

	UILabel txtMissionComplete;	
	UILabel txtValueReward;

	/// <summary>
	/// Holds the circle's pop-in tween; OnClickSkip reads it to refuse dismissal while that tween
	/// is playing.
	/// </summary>
	Tween buttonTween;

    public GuiStateAdReward(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
    {
    }

    public override void Init()
    {
        base.Init();

		Vector2 parentSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());		

		sprBkg = AddSprite("ui_background_fill");
		sprBkg.depth = -2;
		// The background is 32 units larger than the screen in each dimension.
		sprBkg.width = (int)parentSize.x + 32;
		sprBkg.height = (int)parentSize.y + 32;

        sprCircle = AddSprite("ui_buttonLarge");
		sprCircle.width = sprCircle.height = 360;
		sprCircle.depth = -1;
		sprCircle.name = "bkgCircle";

		// TITLE
		
        txtMissionComplete = AddText(fontAlphabetical);
        txtMissionComplete.text = "THANKS FOR\nWATCHING!\n\nREWARD";
		txtMissionComplete.fontSize = 36;
        txtMissionComplete.transform.parent = sprCircle.transform;
        txtMissionComplete.transform.localPosition = Vector3.up * 32f;
		txtMissionComplete.cachedTransform.name += "icon";

        txtValueReward = AddText(fontNumerical);
		txtValueReward.text = "2";
        txtValueReward.fontSize = 64;
		txtValueReward.transform.parent = sprCircle.transform;
		txtValueReward.transform.localPosition = Vector3.up * -62f;
		txtValueReward.cachedTransform.name += "icon";
		txtValueReward.gameObject.AddComponent<CmpCoinAnimator>();

        // This object has no sprite. The collider set below is screen-sized, which turns the whole
        // screen into a tap target for OnClickSkip.
        GameObject backButton = new GameObject("btnDebug");
        backButton.transform.parent = gameObject.transform;
        backButton.layer = gameObject.layer;

		UIButton buttonBackScript = backButton.AddComponent<UIButton>();
		UIEventListener.Get(buttonBackScript.gameObject).onClick += OnClickSkip;

        NGUITools.AddWidgetCollider(backButton);

		BoxCollider collider = buttonBackScript.GetComponent<BoxCollider>();
		collider.size = new Vector3(parentSize.x, parentSize.y, 1f);
		collider.center = Vector3.zero;

		SetBackButtonFunctionality(this.OnClickSkip);
    }

	void OnClickSkip(GameObject go)
	{
		// A null tween means Enter has not run yet, so the click goes through.
		if (buttonTween != null && buttonTween.IsPlaying()) 
			return;

		Sfx.Play(Vector3.zero, new string[]{"sfxUiBtn"});
        guiManager.GoBack();
	}

	public override void Enter()
    {
        base.Enter();

		Main.Clear();

		Sfx.Play(new string[]{"sfxUiReward"});

		// Overwrites the placeholder set in Init with "*" followed by the amount; for example, a
		// rewardForAd of 3 shows "*3".
		txtValueReward.text = "*" + Config.rewardForAd.ToString();

		// The credit is applied on every Enter, so each visit to this screen adds the reward once
		// to both the spendable and the all-time counters.
		Statistics.pickupsTotal += Config.rewardForAd;
		Statistics.pickupsAllTime += Config.rewardForAd;

		// These positions replace the ones set in Init (32 and -62), so Enter's values are what
		// the player sees.
		txtMissionComplete.transform.localPosition = Vector3.up * 30f;
		txtValueReward.transform.localPosition = Vector3.up * -80f;

		sprBkg.color = Config.color_background; 
		// Alpha is reset to 0 and then tweened to Config.backgroundAlpha over 1 second.
		// SetUpdate(true) runs the tween on unscaled time, so it still advances when
		// Time.timeScale is 0.
		sprBkg.alpha = 0;

		DOTween.To(
			()=>{return sprBkg.alpha;},
			x=>{sprBkg.alpha = x;},
			Config.backgroundAlpha,
			1f
		).SetUpdate(true);


		// The scale starts at zero and grows to 1 after a 0.75 s delay over 0.375 s; Ease.OutBack
		// overshoots slightly past 1 before settling.
		sprCircle.cachedTransform.localScale = Vector3.zero;
		buttonTween = sprCircle.cachedTransform.DOScale(1f, 0.375f).SetEase(Ease.OutBack).SetDelay(0.75f).SetUpdate(true);

		sprCircle.color = Config.color_buttons;

		txtMissionComplete.color = Config.color_icons;
		txtValueReward.color = Config.color_icons;

		CALVAVEX_Ads.HideBanner (true);
    }

	public override void Exit()
	{
		base.Exit ();
	}
}
