/*
 * Shows a reward screen with fixed congratulation texts and a round button that opens an email
 * share with Main's captured image. The first Enter sets Config.ultimateRewardUnlocked and applies
 * the colour and character whose id is "Secret"; later entries only replay the visuals. The round
 * button grows in after a delay only when arriving from another state, and taps are ignored while
 * that tween plays.
 */
using UnityEngine;
using DG.Tweening;

public class GuiStateUltimateReward : GuiStateBase
{
	GameObject btnBack;

	UISprite sprBkg;
	UILabel txt1, txt2, txt3, txt4;

	Transform circleContainer;
	UISprite sprCircle;
	UILabel txtInCircle;

	DG.Tweening.Tween buttonTween;

	public GuiStateUltimateReward(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
	{}

	public override void Init()
	{
		base.Init();

		btnBack = AddCircleButton("ui_buttonSmall", "ui_icon_back", GoBack, false);

		SetBackButtonFunctionality(GoBack);

		ArrangeHorizontal(Config.ui_pos_bottom, new GameObject[] { btnBack.gameObject, null, null, null });
		var screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

		sprBkg = AddSprite("ui_background_fill");
		sprBkg.depth = -2;
		// The background is 32 larger than the screen in each dimension.
		sprBkg.width = (int)screenSize.x + 32;
		sprBkg.height = (int)screenSize.y + 32;

		txt1 = AddText(fontAlphabetical, -1, -1);
		txt1.text = "CRIKEY!";
		txt1.fontSize = 72;
		txt1.transform.localPosition = Vector3.up * 550f;
		txt1.name = "txt1";

		txt2 = AddText(fontAlphabetical, -1, -1);
		txt2.text = "YOU REACHED";
		txt2.fontSize = 42;
		txt2.transform.localPosition = Vector3.up * 450f;
		txt2.name = "txt2";

		txt3 = AddText(fontNumerical, -1, -1);
		txt3.text = "1,000,000";
		txt3.fontSize = 72;
		txt3.transform.localPosition = Vector3.up * 375f;
		txt3.name = "txt3";

		txt4 = AddText(fontAlphabetical, -1, -1);
		txt4.text = "WE'VE UNLOCKED THE\nENTIRE GAME FOR YOU!";
		txt4.fontSize = 42;
		txt4.transform.localPosition = Vector3.up * 250f;
		txt4.name = "txt4";

		// This empty container lets Enter position and scale the circle and its text as one unit.
		circleContainer = new GameObject().GetComponent<Transform>();
		circleContainer.parent = gameObject.transform;

		sprCircle = AddSprite("ui_buttonLarge");
		sprCircle.transform.parent = circleContainer;
		sprCircle.width = 400;
		sprCircle.height = 400;
		sprCircle.depth = -1;
		sprCircle.name = "bkgCircle";
		// NGUI delivers clicks only to objects with a collider, so the circle needs one for
		// OnClickSkip to fire.
		NGUITools.AddWidgetCollider(sprCircle.gameObject);

		txtInCircle = AddText(fontAlphabetical, -1, -1);
		txtInCircle.text = "TAP HERE TO LET\nUS KNOW BY EMAIL\nAND MAYBE GET\nA SPECIAL REWARD! ";
		txtInCircle.fontSize = 36;
		txtInCircle.transform.parent = sprCircle.transform;
		txtInCircle.transform.localPosition = Vector3.zero;
		txtInCircle.name = "txtInCircle";

		UIButtonOtherColor btn = sprCircle.gameObject.AddComponent<UIButtonOtherColor>();
		UIEventListener.Get(btn.gameObject).onClick += OnClickSkip;
		btn.SetOtherSprites(txtInCircle.gameObject);

		SetBackButtonFunctionality(OnClickSkip);
	}

	void GoBack(GameObject go)
	{
		Goto("end", true);
	}

	void OnClickSkip(GameObject go)
	{
		// Taps are ignored while the grow-in tween is still playing.
		if (buttonTween != null && buttonTween.IsPlaying())
			return;

		Sfx.Play(Vector3.zero, "sfxUiBtn");

		CALVAVEX_Sharing.ShareViaEmail("mystery@games-contact.example", "I unlocked the secret in One More Dash! What do I win?", "I [insert name here] would like a prize", Main.instance.capturedImage);
		// After the share opens, the back button is shown and the screen is refreshed.
		btnBack.SetActive(true);
		guiManager.RefreshScreen();
	}

	public override void Enter()
	{
		// Only the first entry applies the secret items. Each loop searches from the end, applies
		// the last entry with id "Secret", and applies nothing if no entry matches.
		if (Config.ultimateRewardUnlocked == false)
		{
			Config.ultimateRewardUnlocked = true;

			for (int i = DB.colors.Length-1; i >= 0; i--)
			{
				if (DB.colors[i].id == "Secret")
				{
					Main.instance.SetupColor(i);
					break;
				}
			}
			for (int i = DB.characters.Length-1; i >= 0; i--)
			{
				if (DB.characters[i].id == "Secret")
				{
					Main.instance.SetupCharacter(i);
					break;
				}
			}
		}

		base.Enter();
		Main.Clear();

		Sfx.Play("sfxUiReward");

		sprBkg.color = Config.color_background;
		sprBkg.alpha = 0f;
		(DOTween.To(() => sprBkg.alpha, x => sprBkg.alpha = x, Config.backgroundAlpha, 1f)).SetUpdate(true);

		// Without ads the circle drops by Config.adHeight; for example, with an adHeight of 100 it
		// sits at y -150 instead of -50.
		circleContainer.localPosition = Vector3.up * (-50f - (Config.showAds ? 0f : Config.adHeight));
		// The circle starts at zero scale. On re-entry from this same state no tween is started,
		// so it stays at zero.
		circleContainer.localScale = Vector3.zero;

		if (guiManager.lastStateId != id)
		{
			// It grows to full size over 0.375 s after a 0.75 s delay, with an overshooting ease.
			buttonTween = circleContainer.DOScale(1f, .25f * 1.5f).SetEase(Ease.OutBack).SetDelay(.25f * 3).SetUpdate(true);
		}

		sprCircle.color = Config.color_buttons;
		txt1.color = Config.color_icons;
		txt2.color = Config.color_icons;
		txt3.color = Config.color_icons;

		CALVAVEX_Ads.HideBanner(false);

		// The flag is always true by this point, so the back button is always shown on entry.
		btnBack.SetActive(Config.ultimateRewardUnlocked);
	}

	public override void Exit()
	{
		base.Exit();
	}
}
