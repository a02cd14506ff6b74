/*
 * Builds the settings screen: a bottom row of back, sound and restore buttons plus two scrollable
 * credit pages. Init creates every widget once and parents it to pages[0] or pages[1]. It adds
 * UIDragScrollView to each widget so that dragging on it scrolls the panel. Enter repositions and
 * recolours most widgets on every visit, because their places depend on Config.showAds, the screen
 * width and Config.color_fonts. The sound toggle keeps AudioListener.volume and the PlayerPrefs
 * key isMute in step, and Init restores the volume from that key.
 */
using UnityEngine;
using DG.Tweening;

public class GuiStateSettings : GuiStateBase
{
	UIPanel scrollPanel;

	GameObject btnBack;
	GameObject btnSound;
	GameObject btnRestorePurchases;

	UIAtlas creditsAtlas;
	UIButton btnCALVAVEXLogo;
	UIButton btnTwitter;
	UIButton btnFacebook;
	UIButton btnYoutube;
	UIButton btnOML;
	UIButton btnOTTTD;
	UIButton btnScreenAus;
	UIButton btnMisadex;
	UISprite credsCopy1;
	UISprite credsCopy2;
	UILabel txtrelives;
	UISprite sprrelives;
	UILabel txtsafeguard;
	UISprite sprsafeguard;
	UILabel txtheart;
	UISprite sprheart;
	UILabel txtpickup;
	UISprite sprpickup;

	public GuiStateSettings(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base (id, atlas, uiFontAlphabetical, uiFontNumeric)
	{}

	public override void Init()
	{
		base.Init();
		var screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

		SetBackButtonFunctionality(OnClickGoHome);
		btnBack = AddCircleButton("ui_buttonSmall", "fanhui", OnClickGoHome, false);
		btnSound = AddCircleButton("ui_buttonSmall", "ui_icon_soundOn", OnClickSound, true);
		btnRestorePurchases = AddCircleButton("ui_buttonSmall", "shangdian", OnClickRestorePurchases, true);

		creditsAtlas = Main.instance.creditsAtlas;
		// Two pages are created here, and the credit widgets below are parented to them by hand.
		pages = SetupPages(2, 1, 1);

		btnCALVAVEXLogo = AddButton("ui_credits_CALVAVEX", creditsAtlas, OnClickCALVAVEXLogo);
		var sprLogo = btnCALVAVEXLogo.GetComponent<UISprite>();
		// Each sprite is reparented, set to its native sprite size and given its pivot before
		// ResizeCollider, so the collider matches the final size and anchor.
		sprLogo.transform.parent = pages[0].transform;
		sprLogo.MakePixelPerfect();
		sprLogo.pivot = UIWidget.Pivot.Top;
		sprLogo.cachedTransform.localPosition = new Vector3(0f, 641f, -75);
		sprLogo.ResizeCollider();
		sprLogo.gameObject.AddComponent<UIDragScrollView>();

		// The position and tint of the social buttons are set in Enter, not here.
		btnTwitter = AddCircleButton("ui_credits_socialButton", "ui_credits_socialTwitter", creditsAtlas, OnClickCALVAVEXTwitter, true, true).GetComponent<UIButton>();
		btnTwitter.transform.parent = pages[0].transform;
		btnTwitter.gameObject.AddComponent<UIDragScrollView>();

		btnFacebook = AddCircleButton("ui_credits_socialButton", "ui_credits_socialFacebook", creditsAtlas, OnClickCALVAVEXFacebook, true, true).GetComponent<UIButton>();
		btnFacebook.transform.parent = pages[0].transform;
		btnFacebook.gameObject.AddComponent<UIDragScrollView>();

		btnYoutube = AddCircleButton("ui_credits_socialButton", "ui_credits_socialYoutube", creditsAtlas, OnClickCALVAVEXYoutube, true, true).GetComponent<UIButton>();
		btnYoutube.transform.parent = pages[0].transform;
		btnYoutube.gameObject.AddComponent<UIDragScrollView>();

		btnOML = AddButton("ui_credits_game_1", creditsAtlas, OnClickOML);
		var sprOml = btnOML.GetComponent<UISprite>();
		sprOml.transform.parent = pages[0].transform;
		sprOml.MakePixelPerfect();
		// With a bottom pivot, the y that Enter gives (ui_pos_bottom + 200) is where the sprite's
		// lower edge sits.
		sprOml.pivot = UIWidget.Pivot.Bottom;
		sprOml.ResizeCollider();
		sprOml.gameObject.AddComponent<UIDragScrollView>();

		btnOTTTD = AddButton("ui_credits_game_2", creditsAtlas, OnClickOTTTD);
		var sprOttD = btnOTTTD.GetComponent<UISprite>();
		sprOttD.transform.parent = pages[0].transform;
		sprOttD.MakePixelPerfect();
		sprOttD.pivot = UIWidget.Pivot.Bottom;
		sprOttD.ResizeCollider();
		sprOttD.gameObject.AddComponent<UIDragScrollView>();

		sprrelives = AddSprite("daojushuoming");
		sprrelives.transform.parent = pages[0].transform;
		sprrelives.MakePixelPerfect();
		sprrelives.gameObject.AddComponent<UIDragScrollView>();
		sprrelives.pivot = UIWidget.Pivot.Top;
		// This image is stretched to a fixed 750 by 1330 and hangs from its top edge at y 650 on
		// the first page.
		sprrelives.height = 1330;
		sprrelives.width = 750;
		sprrelives.cachedTransform.localPosition = new Vector3(10, 650, 0);

		// The second page holds the support logo, the two alternating credit texts and the music
		// credit.
		btnScreenAus = AddButton("ui_credits_support", creditsAtlas, OnClickScreenAus);
		var sprScreenAus = btnScreenAus.GetComponent<UISprite>();
		sprScreenAus.transform.parent = pages[1].transform;
		sprScreenAus.MakePixelPerfect();
		sprScreenAus.pivot = UIWidget.Pivot.Top;
		sprScreenAus.cachedTransform.localPosition = new Vector3(0f, 600f, -75);
		sprScreenAus.ResizeCollider();
		sprScreenAus.gameObject.AddComponent<UIDragScrollView>();

		// Both credit texts share one click handler and the same position set in Enter, so only
		// their alpha tells which one shows.
		credsCopy1 = AddButton("ui_credits_text_1", creditsAtlas, OnClickCredsCopy).GetComponent<UISprite>();
		credsCopy1.transform.parent = pages[1].transform;
		credsCopy1.MakePixelPerfect();
		credsCopy1.gameObject.AddComponent<UIDragScrollView>();

		credsCopy2 = AddButton("ui_credits_text_2", creditsAtlas, OnClickCredsCopy).GetComponent<UISprite>();
		credsCopy2.transform.parent = pages[1].transform;
		credsCopy2.MakePixelPerfect();
		credsCopy2.gameObject.AddComponent<UIDragScrollView>();

		btnMisadex = AddButton("ui_credits_music", creditsAtlas, OnClickMisadex);
		var sprMisadex = btnMisadex.GetComponent<UISprite>();
		sprMisadex.transform.parent = pages[1].transform;
		sprMisadex.MakePixelPerfect();
		sprMisadex.gameObject.AddComponent<UIDragScrollView>();

		// Only a stored 0 means sound on; any other value, including the 1 that OnClickSound
		// writes, mutes.
		if (PlayerPrefs.GetInt("isMute", 0) == 0)
		{
			AudioListener.volume = 1f;
		}
		else
		{
			AudioListener.volume = 0f;
		}
	}

	void OnClickRestorePurchases(GameObject go)
	{
		// This screen's object is deactivated and the shop image shown in its place, then 5 is
		// stored under the PlayerPrefs key "b".
		guiManager.stateSettings.gameObject.SetActive(false);
		Shopping.instance.shoppingimage.SetActive(true);
		PlayerPrefs.SetInt("b", 5);
	}

	void OnRestorePurchases(bool success)
	{
		// Ads are turned off only when the restore succeeded and the remove-ads product is
		// reported as purchased. The back button is re-enabled in either case.
		if (success && CALVAVEX_IAP.IsProductPurchased("iap_remove_ads"))
		{
			Config.removeAdsPurchased = true;
			CALVAVEX_Ads.HideBanner(true);
			DB.tracking.restore_noAds.Track();
			guiManager.RefreshScreen();
		}
		
		btnBack.GetComponent<UIButton>().enabled = true;
	}

	void OnClickSound(GameObject go)
	{
		// The 0.5 threshold treats the volume as a switch between 0 and 1, the only values this
		// class writes.
		if (AudioListener.volume > 0.5f)
		{
			AudioListener.volume = 0.0f;
			PlayerPrefs.SetInt("isMute", 1);
		}
		else
		{
			AudioListener.volume = 1.0f;
			PlayerPrefs.SetInt("isMute", 0);
		}

		// The report is "On" only when the volume is exactly 1.0.
		DB.tracking.action_togglesound.Track(AudioListener.volume == 1.0f ? "On" : "Off");
		UpdateMuteIcon();
	}

	void UpdateMuteIcon()
	{
		// The icon is the sound button's first child, and it follows the volume using the same 0.5
		// threshold.
		UISprite spr = btnSound.transform.GetChild(0).GetComponent<UISprite>();
		if (AudioListener.volume > 0.5f)
			spr.spriteName = "ui_icon_soundOn";
		else
			spr.spriteName = "ui_icon_soundOff";
	}

	void OnClickCALVAVEXLogo(GameObject go)
	{
	}

	void OnClickCALVAVEXTwitter(GameObject go)
	{
	}

	void OnClickCALVAVEXFacebook(GameObject go)
	{
	}

	void OnClickCALVAVEXYoutube(GameObject go)
	{
	}

	void OnClickOML(GameObject go)
	{
	}

	void OnClickOTTTD(GameObject go)
	{
	}

	void OnClickScreenAus(GameObject go)
	{
	}

	void OnClickMisadex(GameObject go)
	{
	}

	void OnClickCredsCopy(GameObject go)
	{
		// This cross-fades the two credit texts over 0.25 s. For example, while credsCopy1 is
		// fully opaque, it fades to 0 and credsCopy2 fades to 1. The text fading in moves to z -75
		// and the other to z 0. SetUpdate(true) makes the tweens ignore Time.timeScale.
		if (credsCopy1.alpha >= 1.0f)
		{
			credsCopy1.transform.localPosition = new Vector3(credsCopy1.transform.localPosition.x, credsCopy1.transform.localPosition.y, 0f);
			credsCopy2.transform.localPosition = new Vector3(credsCopy2.transform.localPosition.x, credsCopy2.transform.localPosition.y, -75f);
			(DOTween.To(() => credsCopy1.alpha, x => credsCopy1.alpha = x, 0f, .25f)).SetUpdate(true);
			(DOTween.To(() => credsCopy2.alpha, x => credsCopy2.alpha = x, 1f, .25f)).SetUpdate(true);
		}
		else
		{
			credsCopy1.transform.localPosition = new Vector3(credsCopy1.transform.localPosition.x, credsCopy1.transform.localPosition.y, -75f);
			credsCopy2.transform.localPosition = new Vector3(credsCopy2.transform.localPosition.x, credsCopy2.transform.localPosition.y, 0f);
			(DOTween.To(() => credsCopy1.alpha, x => credsCopy1.alpha = x, 1f, .25f)).SetUpdate(true);
			(DOTween.To(() => credsCopy2.alpha, x => credsCopy2.alpha = x, 0f, .25f)).SetUpdate(true);
		}
	}

	public override void Enter()
	{
		base.Enter();
		Sfx.PlayMusic("musicMenu", true);
		DB.tracking.visit_screen_settings.Track();

		// The restore button shows only when ads have not been removed and the platform is not
		// Android. The bottom row is rearranged to two or three buttons to match.
		if (!Config.removeAdsPurchased && Application.platform != RuntimePlatform.Android)
		{
			btnRestorePurchases.gameObject.SetActive(true);
			ArrangeHorizontal(Config.ui_pos_bottom, new GameObject[] { btnBack.gameObject, btnSound.gameObject, btnRestorePurchases.gameObject });
		}
		else
		{
			btnRestorePurchases.gameObject.SetActive(false);
			ArrangeHorizontal(Config.ui_pos_bottom, new GameObject[] { btnBack.gameObject, btnSound.gameObject });
		}

		// Pages move up by the ad-space sprite's height; for example, with a 100-high sprite every
		// page's y becomes -280.
		float pageYPos = -380 + sprAdSpace.height;
		foreach (var sprPage in sprPagesActive)
		{
			sprPage.transform.localPosition = new Vector3(sprPage.transform.localPosition.x, pageYPos);
		}
		foreach (var sprPage in sprPagesInactive)
		{
			sprPage.transform.localPosition = new Vector3(sprPage.transform.localPosition.x, pageYPos);
		}

		var screenSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

		// The social buttons are recoloured on each entry so they follow the current
		// Config.color_fonts.
		btnTwitter.transform.GetChild(0).GetComponent<UISprite>().color = Config.color_fonts;
		btnTwitter.defaultColor = btnTwitter.hover = Config.color_fonts;
		// This row sits at y 315 with ads and 250 without, and the x values -200, 0 and 200 spread
		// the three buttons.
		btnTwitter.transform.localPosition = new Vector3(-200f, Config.showAds ? 315f : 250f, -75f);

		btnFacebook.transform.GetChild(0).GetComponent<UISprite>().color = Config.color_fonts;
		btnFacebook.defaultColor = btnFacebook.hover = Config.color_fonts;
		btnFacebook.transform.localPosition = new Vector3(0f, Config.showAds ? 315f : 250f, -75f);

		btnYoutube.transform.GetChild(0).GetComponent<UISprite>().color = Config.color_fonts;
		btnYoutube.defaultColor = btnYoutube.hover = Config.color_fonts;
		btnYoutube.transform.localPosition = new Vector3(200f, Config.showAds ? 315f : 250f, -75f);

		// The two game buttons sit a quarter of the screen width either side of the centre, 200
		// above the bottom row.
		btnOML.transform.localPosition = new Vector3(screenSize.x * .25f, Config.ui_pos_bottom + 200f, -75f);
		btnOTTTD.transform.localPosition = new Vector3(-screenSize.x * .25f, Config.ui_pos_bottom + 200f, -75f);

		credsCopy1.GetComponent<UIButton>().defaultColor = credsCopy1.GetComponent<UIButton>().hover = Config.color_fonts;
		credsCopy1.transform.localPosition = new Vector3(0f, Config.showAds ? 200f : 130f, -75f);

		credsCopy2.GetComponent<UIButton>().defaultColor = credsCopy2.GetComponent<UIButton>().hover = Config.color_fonts;
		credsCopy2.transform.localPosition = new Vector3(0f, Config.showAds ? 200f : 130f, -75f);

		btnMisadex.transform.localPosition = new Vector3(0f, Config.showAds ? -125f : -250f, -75f);

		// If both texts are fully opaque, the swap hides one of them; otherwise a coin flip
		// decides whether the shown text changes.
		if ((credsCopy1.alpha == 1 && credsCopy2.alpha == 1) || Random.value > 0.5f)
			OnClickCredsCopy(null);

		UpdateMuteIcon();

		// The scroll panel is looked up once from the logo's parent panel, and its drag scale is
		// tripled. Later entries instead reset its position and clip offset to zero, returning the
		// scroll to its start.
		if (scrollPanel == null)
		{
			scrollPanel = btnCALVAVEXLogo.GetComponentInParent<UIPanel>();
			scrollPanel.GetComponent<UIScrollView>().dragScale = 3f;
		}
		else
		{
			scrollPanel.cachedTransform.localPosition = Vector3.zero;
			scrollPanel.clipOffset = Vector2.zero;
		}
	}

	public override void Exit()
	{
		base.Exit();
	}

	public override void Update()
	{
		base.Update();
	}
}
