/*
 * Provides the shared base for NGUI menu screens: it builds widgets under one state GameObject,
 * recolours them from Config, and runs paging, an ad-reward button and the back key. Calls must
 * come in order: constructor, then SetupManager (sets gameObject and guiManager and adds a
 * transparent UIPanel), then Init, then Enter, Update and Exit. The colour setters find widgets by
 * name, so the "_bkg" and "_icon" suffixes added by the button builders decide what gets
 * recoloured. Looping tweens made on entry are kept in listTweens and killed by Exit. Coroutines
 * run on the CmpEmpty component that Init finds or adds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GuiStateBase : IGuiStates
{
	public string id            = string.Empty;
	public UIAtlas atlas;
	public UIFont fontAlphabetical;
	public UIFont fontNumerical;

	/// <summary>
	/// Set by Enter from Time.time (scaled time), so timeSinceEnabled stops growing while timeScale
	/// is 0.
	/// </summary>
	private float timeStampEnabled = 0f;
	/// <summary>
	/// Holds the tweens that Exit kills; EnterCustomiseButton adds its endless badge pulse here.
	/// </summary>
	private List<Tween> listTweens = new List<Tween>();
	
	public float timeSinceEnabled { get { return Time.time - timeStampEnabled; } }
	
	protected GameObject btnEarnMore;
	private UILabel txtEarnMore;
	private UILabel getMore;
	private UISprite sprEarnBack;
	private UISprite sprMovieIcon;
	
	public GameObject gameObject;
	public GuiManager guiManager;
	public UIPanel panel;
	
	public CmpEmpty cmpEmpty;

	/// <summary>
	/// Update calls this with a null argument when Escape is pressed. It is assigned through
	/// SetBackButtonFunctionality.
	/// </summary>
	private UIEventListener.VoidDelegate backButtonFunction;
	/// <summary>
	/// Starts empty so Update skips the page indicator until SetupPages has run.
	/// </summary>
	public GameObject[] pages = new GameObject[0];
	private UICenterOnChild uiCenterOnChild;
	public UIPanel uiPanel;
	public UISprite[] sprPagesActive;
	public UISprite[] sprPagesInactive;

	protected UISprite sprAdSpace;

	public GuiStateBase( string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric)
	{
		this.id                = id;
		this.atlas             = atlas;
		this.fontAlphabetical  = uiFontAlphabetical;
		this.fontNumerical     = uiFontNumeric;
	}

	/// <summary>
	/// Must run before Init and any Add* helper, since they parent widgets to gameObject and read
	/// guiManager.panelRoot. The added panel starts fully transparent.
	/// </summary>
	public void SetupManager( GuiManager guiManager, GameObject gameObject )
	{
		this.guiManager = guiManager;
		this.gameObject = gameObject;

		this.gameObject.layer = guiManager.panelRoot.gameObject.layer;

		panel = this.gameObject.AddComponent<UIPanel>();
		panel.alpha = 0f;
	}

	
	/// <summary>
	/// The alert badge is parented to the button at (52, 52), and its fill sits inside the badge at
	/// zero, so scaling the badge also scales the fill. The "_icon" suffix makes colorIcons
	/// recolour the fill.
	/// </summary>
	public GameObject AddCustomiseButton( out UISprite sprAlertBkg, out UISprite sprAlertFill )
	{
		GameObject goCustomise = AddCircleButton( "ui_buttonSmall", "pifu", OnClickCustomise, true );
		sprAlertBkg = AddSprite( "ui_alert_bottom" );
		sprAlertBkg.name += "_bkg";
		sprAlertBkg.transform.parent = goCustomise.transform;
		sprAlertBkg.transform.localPosition = new Vector3( 52f, 52f );
		
		sprAlertFill = AddSprite( "ui_alert_top" );
		sprAlertFill.name += "_icon";
		sprAlertFill.transform.parent = sprAlertBkg.transform;
		sprAlertFill.transform.localPosition = Vector3.zero;
		
		return goCustomise;
	}

	public void EnterCustomiseButton( UISprite sprAlertBkg, UISprite sprAlertFill )
	{
		// The badge shows when pickups cover the current price and not every colour and character
		// is owned. Example: pickupsTotal 120 with cost 100 shows it, unless both sets are
		// complete.
		if( Statistics.pickupsTotal >= DB.prices[ Statistics.priceIdx ].cost && !(Statistics.IsAllColorsAquired() && Statistics.IsAllCharactersAquired()))
		{
			sprAlertBkg.enabled = true;
			sprAlertFill.enabled = true;

			sprAlertBkg.color = Config.color_buttons;
			sprAlertFill.color = Config.color_icons;

			// Snaps the scale back to 1 at once, so the endless elastic pulse starts from rest.
			// SetUpdate(true) keeps it running while the game is paused.
			sprAlertBkg.transform.DOScale(1f, 0f);
			listTweens.Add( sprAlertBkg.transform.DOScale( 1.25f, 1f ).SetEase(Ease.OutElastic).SetUpdate( true ).SetLoops( -1 ) );
		}
		else
		{
			sprAlertBkg.enabled = false;
			sprAlertFill.enabled = false;
		}
	}
	
	/// <summary>
	/// Rebuilds the page indicators and page objects for a grid. Page count is ceil(items /
	/// (columns*rows)); for example, 10 items in a 3x2 grid gives 6 per page and ceil(1.67) = 2
	/// pages. Old dots and pages are destroyed first. The mask panel is created only on the first
	/// call.
	/// </summary>
	public GameObject[] SetupPages( int countItems, int countColumns, int countRows )
	{
		int idx;
		float x;

		int item_max_per_page = countColumns * countRows;
		int page_max = Mathf.CeilToInt( ( ( float )countItems / item_max_per_page ) );
		Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );
		UIDragScrollView uiScrollView;
		
		if( sprPagesActive != null )
		{
			for( int i = 0; i < sprPagesActive.Length; ++i )
			{
				GameObject.Destroy( sprPagesActive[i].gameObject );
			}
		}
		
		if( sprPagesInactive != null )
		{
			for( int i = 0; i < sprPagesInactive.Length; ++i )
			{
				GameObject.Destroy( sprPagesInactive[i].gameObject );
			}
		}

		sprPagesActive = new UISprite[page_max];
		sprPagesInactive = new UISprite[page_max];
		
		idx = 0;
		
		while(idx < page_max)
		{
			sprPagesActive[idx] = AddSprite( "ui_icon_pages_active" );
			// Both dots use the same sprite; the inactive one differs only by alpha, which Update
			// later sets to 0.35.
			sprPagesInactive[idx] = AddSprite( "ui_icon_pages_active" );
			sprPagesInactive[idx].alpha = 0.5f;
			
			float pageWidth = 64f;
			// Centres the row of dots on x = 0, 64 units apart. Example with 3 pages: -96+32 =
			// -64, then 0, then 64.
			x = pageWidth * ( -page_max / 2f ) + idx * pageWidth + pageWidth * 0.5f;
			
			sprPagesActive[idx].transform.localPosition = sprPagesInactive[idx].transform.localPosition = new Vector3( x, -350, 0.0f );
			++idx;
			
		}
		
		if( uiPanel == null )
		{
			// The first call creates uiPanel and its scroll view. Later calls take the
			// UIDragScrollView from uiPanel's first child and destroy the old pages.
			NGUI_Helper.CreateMaskPanel( this.gameObject, (int)screenSize.x, (int)screenSize.y, UIScrollView.Movement.Horizontal, out uiPanel, out uiScrollView );
		}
		else
		{
			uiScrollView = uiPanel.transform.GetChild( 0 ).GetComponent<UIDragScrollView>();
			// reset pages
			if( pages != null )
			{
				for( int i = 0; i < pages.Length; ++i )
				{
					GameObject.Destroy( pages[i] );
				}
			}
		}
		
		// Snaps the scroll view to the nearest page. A drag beyond nextPageThreshold (64 units)
		// moves on to the neighbouring page.
		uiCenterOnChild = uiScrollView.gameObject.AddComponent<UICenterOnChild>();
		uiCenterOnChild.springStrength = 18f;
		uiCenterOnChild.nextPageThreshold = 64f;
		
		pages = new GameObject[page_max];
		
		idx = 0;
		while( idx < pages.Length )
		{
			pages[idx] = new GameObject( "Page " + idx );
			pages[idx].transform.parent = uiScrollView.transform;
			// Each page sits one screen width further right (page i at i*screenSize.x). Update
			// inverts this to find the current page.
			pages[idx].transform.localPosition = Vector3.right * idx * screenSize.x;
			pages[idx].layer = uiScrollView.gameObject.layer;
			
			// A screen-sized collider is added only when there is more than one page, giving a
			// surface for drags. It is shifted 64 units along z.
			if( page_max > 1 )
			{
				BoxCollider collider = pages[idx].AddComponent< BoxCollider >();
				collider.size = new Vector3( screenSize.x, screenSize.y, 64f);
				collider.center += Vector3.forward * 64f;
			}
			
			UIDragScrollView uiDrag = pages[idx].AddComponent<UIDragScrollView>();
			// Every page forwards its drags to uiPanel's UIScrollView.
			uiDrag.scrollView = uiPanel.GetComponent< UIScrollView >();
			
			++idx;
		}
		
		// crop scrollview mask
		uiPanel.baseClipRegion = new Vector4( 0, 0f, screenSize.x, screenSize.y );
		
		return pages;
	}
	
	
	/// <summary>
	/// Centres the scroll view on page idx, then briefly turns off the page colliders.
	/// </summary>
	public virtual void GotoPage( int idx )
	{
		uiCenterOnChild.CenterOn( pages[idx].transform );
		
		cmpEmpty.StartCoroutine( IDisableEnablePageColliders() );
	}
	
	/// <summary>
	/// Disables every page BoxCollider, waits 0.25 s of real time (unaffected by timeScale), then
	/// re-enables them.
	/// </summary>
	public IEnumerator IDisableEnablePageColliders()
	{
		foreach( GameObject goPage in pages )
		{
			if( goPage.GetComponent<BoxCollider>() != null )
			{
				goPage.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		yield return cmpEmpty.StartCoroutine( CoroutineUtil.WaitForRealSeconds( 0.25f ) );
		
		foreach( GameObject goPage in pages )
		{
			if( goPage.GetComponent<BoxCollider>() != null )
			{
				goPage.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}


	/// <summary>
	/// Write-only. It sets every UILabel under gameObject. GetComponentsInChildren skips inactive
	/// objects, so labels on hidden children keep their old colour.
	/// </summary>
	public Color colorFonts
	{
		set
		{
			// set fonts
			UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
			foreach( UILabel label in labels )
			{
				label.color = value;
			}
		}
	}

	/// <summary>
	/// Affects only sprites and labels whose name contains "icon". Enter sets this after
	/// colorFonts, so icon-named labels end with the icon colour.
	/// </summary>
	public Color colorIcons
	{
		set
		{
			// set icons
			UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>();
			foreach( UISprite spr in sprites )
			{
				if( spr.name.Contains( "icon" ) )
				{
					spr.color = value;
				}
			}
			UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
			foreach( UILabel label in labels )
			{
				if( label.name.Contains( "icon" ) )
				{
					label.color = value;
				}
			}
		}
	}

	/// <summary>
	/// Buttons whose name contains "bkg" (every AddCircleButton result) get all state colours, with
	/// pressed set to the icon colour. UpdateColor(true) runs on every button so the change shows
	/// at once.
	/// </summary>
	public Color colorButtons
	{
		set
		{
			// set buttons bkg
			UIButton[] buttons = this.gameObject.GetComponentsInChildren<UIButton>();
			foreach( UIButton button in buttons )
			{
				if( button.name.Contains( "bkg" ) )
				{
					button.defaultColor = value;
					button.hover = value;
					button.pressed = Config.color_icons;
					button.disabledColor = value;
				}
				button.UpdateColor( true );
			}
		}
	}

	/// <summary>
	/// The btnEarnMore null check means the widgets are built only once, however often
	/// CheckEarnVisible runs.
	/// </summary>
	protected void CreateEarnMoreButton()
	{
		if( btnEarnMore == null )
		{
			// Earn more...
			btnEarnMore = new GameObject( "Earn More" );
			btnEarnMore.transform.parent = panel.transform;
			
			txtEarnMore = AddText( fontNumerical, 150, 75 );
			txtEarnMore.text = string.Empty;
			txtEarnMore.fontSize = 150;
			txtEarnMore.name = "txtEarnMore";
			txtEarnMore.cachedTransform.parent = btnEarnMore.transform;
			txtEarnMore.gameObject.AddComponent<CmpCoinAnimator>();
			
			// An empty icon id gives a background only. It is enlarged to 220 and put at depth -1,
			// behind the balance text.
			var btn = AddCircleButton( "ui_buttonLarge", string.Empty, OnClickEarn, true );
			sprEarnBack = btn.GetComponent<UISprite>();
			sprEarnBack.width = sprEarnBack.height = 220;
			sprEarnBack.depth = -1;
			sprEarnBack.cachedTransform.parent = btnEarnMore.transform;
			
			
			getMore = AddText( fontAlphabetical );
			getMore.fontSize = 24;
			getMore.text = "GET MORE";
			getMore.name = "txtGetMore";
			getMore.cachedTransform.parent = sprEarnBack.cachedTransform;
			getMore.transform.localPosition = Vector3.zero;
			
			
			sprMovieIcon = AddSprite( "ui_icon_video" );
			sprMovieIcon.width = sprMovieIcon.height = 96;
			sprMovieIcon.depth = 1;
			sprMovieIcon.cachedTransform.parent = sprEarnBack.cachedTransform;
			sprMovieIcon.transform.localPosition = Vector3.down * 55;

			// AddCircleButton added UIButtonOtherColor. Registering these three objects makes them
			// follow the button's colour states.
			var otherColor = sprEarnBack.GetComponent<UIButtonOtherColor>();
			otherColor.SetOtherSprites(
				new GameObject[]
				{
					txtEarnMore.gameObject,
					getMore.gameObject,
					sprMovieIcon.gameObject
				});
		}
	}
	
	/// <summary>
	/// Always refreshes the balance text. The button shows only when CALVAVEX_Ads is connected, the
	/// cooldown has passed and a video is cached. If no video is cached, caching is requested and
	/// the button stays hidden until a later call finds the video ready.
	/// </summary>
	protected void CheckEarnVisible()
	{
		CreateEarnMoreButton();
	
		txtEarnMore.text = "*" + Statistics.pickupsTotal;
		if(	CALVAVEX_Ads.IsConnected && CALVAVEX_Ads.IsPastRewardVideoCooldown() )
		{
			if( CALVAVEX_Ads.IsRewardVideoCached() )
			{
				Debug.Log( "Reward video ready" );
				SetEarnMoreVisible( true );
				
				sprMovieIcon.color = Config.color_icons;
				// Tweening from 1 down to -1 through Mathf.Abs makes the alpha fade out and back
				// in each 2 s loop. SetUpdate(true) keeps the pulse running while time is paused.
				// These tweens are not added to listTweens, so Exit does not kill them; the pulses
				// of an earlier call are killed first, so only one of each runs.
				DOTween.Kill(getMore);
				DOTween.Kill(sprMovieIcon);
				DOTween.To(()=>getMore.alpha, x => getMore.alpha = Mathf.Abs( x ), -1f, 2f).SetEase(Ease.OutCubic).SetLoops(-1).SetUpdate( true ).SetTarget( getMore );
				DOTween.To(()=>sprMovieIcon.alpha, x => sprMovieIcon.alpha = Mathf.Abs( x ), -1f, 2f).SetEase(Ease.OutCubic).SetLoops(-1).SetUpdate( true ).SetTarget( sprMovieIcon );
			}
			else
			{
				Debug.Log( "Caching reward video" );
				// No callback is passed, so nothing here reacts when caching finishes; only a
				// later CheckEarnVisible call can show the button.
				CALVAVEX_Ads.CacheRewardVideo( null );
				
				SetEarnMoreVisible( false );
				DOTween.Kill(getMore);
				DOTween.Kill(sprMovieIcon);
			}
		}
		else
		{
			SetEarnMoreVisible( false );
		}
	}
	
	/// <summary>
	/// txtEarnMore is not a child of the button, so it stays as a plain centred counter when
	/// hidden. When shown, it moves 25 up with a bottom pivot to sit above "GET MORE".
	/// </summary>
	private void SetEarnMoreVisible( bool visible )
	{
		if( visible )
		{
			txtEarnMore.color = Config.color_icons;
			getMore.color = Config.color_icons;
			sprEarnBack.color = Config.color_buttons;
			sprEarnBack.gameObject.SetActive( true );
			txtEarnMore.pivot = UIWidget.Pivot.Bottom;
			txtEarnMore.transform.localPosition = Vector3.up * 25;
		}
		else
		{
			txtEarnMore.color = Config.color_fonts;
			getMore.color = Config.color_fonts;
			sprEarnBack.gameObject.SetActive( false );
			txtEarnMore.pivot = UIWidget.Pivot.Center;
			txtEarnMore.transform.localPosition = Vector3.zero;
		}
	}
	
	
	/// <summary>
	/// Stops the music, shows the reward video with completion and close callbacks, then records
	/// the tracking action.
	/// </summary>
	private void OnClickEarn( GameObject go )
	{
		Sfx.StopMusic( 0.125f );
		CALVAVEX_Ads.ShowRewardVideo( true, OnRewardVideoCompleted, OnRewardVideoClosed );
		DB.tracking.action_earn.Track();
	}
	
	
	private void OnRewardVideoCompleted()
	{	
		// Switches guiManager to the "adReward" state.
		Goto("adReward");
	}
	
	private void OnRewardVideoClosed(bool ignoreThis)
	{
		Sfx.PlayMusic("musicMenu", true, false);
		SetEarnMoreVisible( false ); // till our video refreshes
	}
	
	
	/// <summary>
	/// Needs SetupManager first. It reuses an existing CmpEmpty rather than adding a second one.
	/// The clear ad-space sprite is one screen wide plus 20, pivoted and anchored to the bottom.
	/// Its height is Config.adHeight when ads are shown, else 0. Its BoxCollider is disabled so it
	/// does not catch touches.
	/// </summary>
	public virtual void Init()
	{
		this.cmpEmpty = gameObject.GetComponent<CmpEmpty>();
		if( this.cmpEmpty == null ) this.cmpEmpty = gameObject.AddComponent<CmpEmpty>();
		
		var screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );


		sprAdSpace = AddSprite("ui_background_fill");
		sprAdSpace.width = (int)(screenSize.x)+20;
		sprAdSpace.height = Config.showAds ? Config.adHeight : 0;
		sprAdSpace.color = Color.clear;
		NGUI_Helper.SetPivot(sprAdSpace, UIWidget.Pivot.Bottom);
		NGUI_Helper.SetAnchor(sprAdSpace, UIAnchor.Side.Bottom, Vector2.zero);
		sprAdSpace.GetComponent<BoxCollider>().enabled = false;
	}
	
	/// <summary>
	/// Resets the entry timestamp, frees the sound pool and resizes the ad space. It then recolours
	/// fonts, buttons and icons in that order, because the icon pass must overwrite the font pass.
	/// </summary>
	public virtual void Enter()
	{
		timeStampEnabled = Time.time;
		
		Sfx.pool.FreeAll();
		
		sprAdSpace.height = Config.showAds ? Config.adHeight : 0;
		
		// set fonts
		colorFonts = Config.color_fonts;

		// set buttons bkg
		colorButtons = Config.color_buttons;
		
		// set icons
		colorIcons = Config.color_icons;

		// mark all tween buttons with fade
		foreach (UIButton btn in fadeButtons)
		{
			// Fades each fade button's first child, expected to be the overlay placed by
			// AddButtonFade, back to alpha 0 over 0.1 s, undoing a fade left from an earlier
			// click.
			TweenAlpha.Begin( btn.transform.GetChild( 0 ).gameObject, 0.1f, 0f );
		}

		// finally, display advertising
		sprAdSpace.enabled = Config.showAds;
	}

	/// <summary>
	/// Filled by AddButtonFade and read by Enter.
	/// </summary>
	private List<UIButton> fadeButtons = new List<UIButton>();
	
		
	/// <summary>
	/// Kills every tracked tween and starts a fresh list. Tweens not added to listTweens keep
	/// running.
	/// </summary>
	public virtual void Exit()
	{
		foreach(Tween t in listTweens)
		{
			t.Kill();
		}
		listTweens = new List<Tween>();
	}
	
	/// <summary>
	/// Besides the back key, it clamps a negative pickup total to 0 every frame.
	/// </summary>
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && backButtonFunction != null)
		{
			backButtonFunction( null );
		}
		
		if( Statistics.pickupsTotal < 0 ) Statistics.pickupsTotal = 0;
		
		// update slider buttons
		if( pages.Length > 0 )
		{
			Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );
			float sliderX = uiPanel.transform.localPosition.x;
			// Derives the page from the panel offset. Example: screen width 720 and panel x -1000
			// give 1.39, which rounds to page 1. The result is clamped to 0..pages.Length-1.
			float slider = -sliderX / screenSize.x;
			int currentPage = Mathf.Clamp( Mathf.RoundToInt( slider ), 0, pages.Length-1 );
			for( int i = 0; i < pages.Length; ++i )
			{
				// With a single page, both dots are hidden.
				if( pages.Length <= 1 )
				{
					sprPagesActive[i].enabled = false;
					sprPagesInactive[i].enabled = false;
				}
				else
				{
					sprPagesActive[i].enabled = (currentPage == i);
					sprPagesInactive[i].enabled = !(currentPage == i);
					sprPagesActive[i].color = sprPagesInactive[i].color = Config.color_buttons;
					sprPagesInactive[i].alpha = 0.35f;
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the home state, shows the shop image and stores 3 under PlayerPrefs key "b"; endtoshop
	/// does the same from the end state with 4.
	/// </summary>
	public void OnClickGameCenter( GameObject go )
	{
		guiManager.stateHome.gameObject.SetActive(false);
		Shopping.instance.shoppingimage.SetActive(true);

		PlayerPrefs.SetInt("b", 3);
	}
	public void endtoshop( GameObject go )
	{
		guiManager.stateEnd.gameObject.SetActive( false );
		Shopping.instance.shoppingimage.SetActive(true);

		PlayerPrefs.SetInt("b", 4);
	}
	/// <summary>
	/// Forwards to GametoAndroid.instence.showheartads.
	/// </summary>
	public void getheart( GameObject go )
	{
		GametoAndroid.instence.showheartads();
		Debug.Log("showheartads");

	}
	/// <summary>
	/// Moves to the "gameCenter" state only when login succeeded.
	/// </summary>
	private void LoginResults( bool success )
	{
		if( success )
		{
			Goto( "gameCenter" );
		}
	}
	
	/// <summary>
	/// Disables the "UI" object's panel; OnClickGoHome enables it again.
	/// </summary>
	public void OnClickSettings( GameObject go )
	{
		Goto( "settings" );
		GameObject.Find("UI").GetComponent<UIPanel>().enabled = false;

	}
	
	
	/// <summary>
	/// Shows the shop image, disables Main and stores 2 under "b". Setting timeScale to 0 pauses
	/// scaled time; tweens with SetUpdate(true) and real-second waits keep running.
	/// </summary>
	public void OnClicksafeguard( GameObject go )
	{
		Shopping.instance.shoppingimage.SetActive(true);
		GameObject.Find("Main").GetComponent<Main>().enabled = false;
		PlayerPrefs.SetInt("b", 2);

		Time.timeScale = 0;
	}
	/// <summary>
	/// Performs the same steps as OnClicksafeguard.
	/// </summary>
	public void OnClickhearts( GameObject go )
	{
		Shopping.instance.shoppingimage.SetActive(true);
		GameObject.Find("Main").GetComponent<Main>().enabled = false;
		PlayerPrefs.SetInt("b", 2);
		
		Time.timeScale = 0;
	}
	
	public void OnClickTropies( GameObject go )
	{
		Debug.Log("OnClickTropies");
	}
	
	public void OnClickMoreGames( GameObject go )
	{
		Debug.Log("OnClickMoreGames");
		DB.tracking.visit_moregames.Track();
	}
	
	/// <summary>
	/// Calls Shopping.dianjiADS only while the int stored under that key is below 2. PlayerPrefs
	/// returns 0 for a missing key.
	/// </summary>
	public void OnClickRemoveAds( GameObject go )
	{
		guiManager.RefreshScreen();
		if (PlayerPrefs.GetInt ("dianjicishu") < 2) {
			Shopping.instance.dianjiADS();
			Debug.Log("showcoinsads()");		
		}
	}
	
	public void OnClickCustomise( GameObject go )
	{
		Goto( "colors" );
		GameObject.Find("UI").GetComponent<UIPanel>().enabled = false;
	}
	
	public void OnClickGoBack(GameObject go)
	{
		Sfx.Play("sfxUiBack");
		guiManager.GoBack();
	}
	
	public void OnClickGoHome(GameObject go)
	{
		Goto("home");
		GameObject.Find("UI").GetComponent<UIPanel>().enabled = true;
	}
	
	public void OnClickShare(GameObject go)
	{
		// Shares a message with the current score and Main.instance.capturedImage, then tracks the
		// share and unlocks the shareScore achievement.
		CALVAVEX_Sharing.ShareSocial( "One More Dash", "I scored " + Statistics.scoreCurrent + " in One More Dash by @examplegames Can you beat me? #onemoredash", Main.instance.capturedImage );
		
		Debug.Log("OnClickShare");
		DB.tracking.action_share.Track();
		DB.achievements.shareScore.Unlock();
	}
	
	public void OnClickMute(GameObject go)
	{
		// A toggle value of true means sound on, so an unchecked toggle sets the listener volume
		// to 0.
		var isMuted = !go.GetComponent<UIToggle>().value;
		AudioListener.volume = isMuted ? 0f : 1f;
	}
	
	/// <summary>
	/// Passes doStorePrevious on to guiManager.Goto.
	/// </summary>
	public void Goto(string id, bool doStorePrevious = true)
	{
		this.guiManager.Goto(id, doStorePrevious);
	}
	
	public UISprite AddSprite( string spriteId, Vector2 pos)
	{
		UISprite spr = AddSprite(spriteId);
		spr.transform.localPosition = new Vector3( pos.x, pos.y, 0f );
		return spr;
	}
	
	/// <summary>
	/// Each AddSprite overload parents to gameObject. This one uses the state's atlas; the next
	/// takes another atlas.
	/// </summary>
	public UISprite AddSprite( string spriteId )
	{
		return NGUI_Helper.AddSprite( gameObject, atlas, spriteId );
	}
	
	public UISprite AddSprite( string spriteId, UIAtlas atlas )
	{
		return NGUI_Helper.AddSprite( gameObject, atlas, spriteId );
	}
	
	/// <summary>
	/// -1 marks a free dimension. Both -1 gives ResizeFreely, and only height -1 gives
	/// ResizeHeight. Anything else, including width -1 with a set height, gives ShrinkContent;
	/// CreateEarnMoreButton's 150x75 shrinks its text to fit.
	/// </summary>
	public UILabel AddText( UIFont font, int width = -1, int height = -1)
	{
		GameObject goText = new GameObject( "txt" );
		goText.transform.parent = this.gameObject.transform;
		
		UILabel t = goText.AddComponent<UILabel>();
		
		t.bitmapFont = font;
		t.width = width;
		t.height = height;

		if(width == -1 && height == -1)
			t.overflowMethod = UILabel.Overflow.ResizeFreely;
		else if(height == -1)
			t.overflowMethod = UILabel.Overflow.ResizeHeight;
		else
			t.overflowMethod = UILabel.Overflow.ShrinkContent;
		
		return t;
	}
	
	public UIButton AddButton( string spriteId, Vector2 pos, UIEventListener.VoidDelegate OnClick )
	{
		UIButton b = AddButton( spriteId, OnClick );
		
		b.transform.localPosition = new Vector3( pos.x, pos.y, 0f );
		
		return b;
	}
	
	
	public UIButton AddButton( string spriteId, UIEventListener.VoidDelegate OnClick )
	{
		return AddButton( spriteId, atlas, OnClick );
	}
	
	/// <summary>
	/// The sprite gets a widget collider, a 0.98 press scale and white hover and pressed colours,
	/// then OnClick is added to its click event. The button name gets no "bkg" suffix, so
	/// colorButtons leaves its state colours alone.
	/// </summary>
	public UIButton AddButton( string spriteId, UIAtlas altAtlas, UIEventListener.VoidDelegate OnClick )
	{
		UISprite sprIcon = NGUI_Helper.AddSprite( this.gameObject, altAtlas, spriteId );
		
		NGUITools.AddWidgetCollider( sprIcon.gameObject );
		
		UIButtonScale btnScale = sprIcon.gameObject.AddComponent<UIButtonScale>();
		btnScale.hover = Vector3.one;
		btnScale.pressed = Vector3.one * 0.98f;
		btnScale.duration = 0.05f;
		
		UIButton btn = sprIcon.gameObject.AddComponent<UIButton>();
		btn.hover = Color.white;
		btn.pressed = Color.white;
		btn.duration = 0.05f;
		
		UIEventListener.Get( btn.gameObject ).onClick += OnClick;
		
		return btn;
	}
	


	public GameObject AddCircleButton( string sprBkgId, string sprIconId, UIEventListener.VoidDelegate OnClick, bool playBtnSfx = true )
	{
		return AddCircleButton( sprBkgId, sprIconId, atlas, OnClick, playBtnSfx, false );
	}

	/// <summary>
	/// The background takes the button colour and the optional icon the font colour. The "_bkg"
	/// suffix opts the button into colorButtons. Pressing shows red. For non-hollow buttons the
	/// icon colours are inverted. The sound handler is added after OnClick, so the callback runs
	/// first. The background GameObject is returned.
	/// </summary>
	public GameObject AddCircleButton( string sprBkgId, string sprIconId, UIAtlas altAtlas, UIEventListener.VoidDelegate OnClick, bool playBtnSfx = true, bool hollowButton = false )
	{
		UISprite sprBkg = NGUI_Helper.AddSprite( this.gameObject, altAtlas, sprBkgId );
		sprBkg.color = Config.color_buttons;

		UISprite sprIcon = null;
		if( sprIconId != string.Empty )
		{
			sprIcon = NGUI_Helper.AddSprite( sprBkg.gameObject, altAtlas, sprIconId );
			sprIcon.color = Config.color_fonts;
		}

		sprBkg.name += "_bkg";
		
		NGUITools.AddWidgetCollider( sprBkg.gameObject );
		
		UIButtonScale btnScale = sprBkg.gameObject.AddComponent<UIButtonScale>();
		btnScale.hover = Vector3.one;
		btnScale.pressed = Vector3.one * 0.98f;
		btnScale.duration = 0.01f;
		
		UIButtonOtherColor btn = sprBkg.gameObject.AddComponent<UIButtonOtherColor>();
		btn.hover = btn.disabledColor = sprBkg.color = Config.color_buttons;
		btn.pressed = Color.red;
		btn.duration = 0.01f;
		
		if( sprIcon != null )
		{
			btn.SetOtherSprites( new GameObject[]{ sprIcon.gameObject } );
			btn.invertColors = !hollowButton;
		}
		
		UIEventListener.Get( btn.gameObject ).onClick += OnClick;
		if( playBtnSfx )
		{
			UIEventListener.Get( btn.gameObject ).onClick += ( GameObject go ) => { Sfx.Play( Vector3.zero, "sfxUiBtn" ); };
		}
		
		return sprBkg.gameObject;
	}
	
	/// <summary>
	/// Splits the screen width into equal slots and centres each target in one. Example: width 720
	/// and 3 targets give slot 240 and x = -240, 0, 240. A null entry keeps its slot empty.
	/// </summary>
	public void ArrangeHorizontal( float y, params GameObject[] goTargets )
	{
		Vector2 screenSize = NGUI_Helper.GetScreenSize( guiManager.panelRoot.GetComponent<UIRoot>() );
		
		float targets = goTargets.Length;
		float division = screenSize.x / targets;
		
		for( int i = 0; i < goTargets.Length; ++i )
		{
			float x = i * division + division * 0.5f - screenSize.x * 0.5f;
			if( goTargets[i] != null )
			{
				goTargets[i].transform.localPosition = new Vector3( x, y, 0f );
			}
		}
	}
	
	public UIButton AddButtonFade( string spriteId_base, string spriteId_fadeTo, UIEventListener.VoidDelegate OnClick )
	{
		// Defaults to a 0.08 s fade and a 0.04 s hold.
		return AddButtonFade( spriteId_base, spriteId_fadeTo, 0.08f, 0.04f, OnClick );
	}
	
	/// <summary>
	/// The overlay starts invisible and is parented under the button at depth 2, above the base at
	/// depth 1. A click fades it in and calls OnClick only after fade plus hold in real seconds.
	/// The callback receives the overlay's GameObject, not the button.
	/// </summary>
	public UIButton AddButtonFade( string spriteId_base, string spriteId_fadeTo, float timeFade, float timeStay, UIEventListener.VoidDelegate OnClick )
	{		
		UISprite spr = AddSprite( spriteId_fadeTo );
		spr.alpha = 0f;
		UIButton btn = AddButton( spriteId_base, 
		                         ( GameObject go ) =>
		{
			cmpEmpty.StartCoroutine( IActivateButtonFade( spr.gameObject, spr, timeFade, timeStay, OnClick ) );
		} );
		
		btn.GetComponent<UIWidget>().depth = 1;
		spr.transform.parent = btn.transform;
		spr.depth = 2;

		fadeButtons.Add( btn );
		
		return btn;
	}
	
	private IEnumerator IActivateButtonFade( GameObject go, UISprite spr, float timeFade, float timeStay, UIEventListener.VoidDelegate OnClick )
	{
		TweenAlpha.Begin( spr.gameObject, timeFade, 1f );
		yield return cmpEmpty.StartCoroutine( CoroutineUtil.WaitForRealSeconds( timeFade + timeStay ) );
		OnClick( go );
	}
	
	/// <summary>
	/// Refits the button's collider after its sprite's pivot changes.
	/// </summary>
	public void SetPivot( UIButton item, UIWidget.Pivot side )
	{
		SetPivot( item.gameObject.GetComponent<UISprite>(), side );
		NGUITools.AddWidgetCollider( item.gameObject );
	}
	
	public void SetPivot( UIWidget item, UIWidget.Pivot side )
	{
		item.pivot = side;
	}
	
	/// <summary>
	/// Refits the collider after adding the anchor.
	/// </summary>
	public void SetAnchor( UIButton item, UIAnchor.Side side, Vector2 pixelOffset )
	{
		SetAnchor( item.gameObject, side, pixelOffset );
		NGUITools.AddWidgetCollider( item.gameObject );
	}
	
	public void SetAnchor( UISprite item, UIAnchor.Side side, Vector2 pixelOffset )
	{
		SetAnchor( item.gameObject, side, pixelOffset );
	}
	
	public void SetAnchor( UILabel item, UIAnchor.Side side, Vector2 pixelOffset )
	{
		SetAnchor( item.gameObject, side, pixelOffset );
	}
	
	/// <summary>
	/// The anchor is measured against the state's gameObject, offset by pixelOffset.
	/// </summary>
	public void SetAnchor( GameObject go, UIAnchor.Side side, Vector2 pixelOffset )
	{
		UIAnchor uia = go.AddComponent<UIAnchor>();
		uia.container = this.gameObject;
		uia.side = side;
		uia.pixelOffset = pixelOffset;
	}

	
	protected void SetBackButtonFunctionality( UIEventListener.VoidDelegate backBtn )
	{
		backButtonFunction = backBtn;
	}
	/// <summary>
	/// Jumps to the given scale and bounces back to 1 over 0.3 s. It runs on scaled time and is not
	/// tracked, so it stalls at timeScale 0 and Exit does not kill it.
	/// </summary>
	public void WiggleScale( UIWidget widget, float scale )
	{
		widget.transform.localScale = Vector3.one * scale;
		widget.transform.DOScale( Vector3.one, 0.3f ).SetEase( Ease.OutBounce );
	}
}
