/*
 * Drives a play session: Start spawns the ball, builds every menu state in one GuiManager and
 * opens home, and Update keeps the camera on the living ball and turns the first touch into a
 * shot. Each landing goes through ReachedPad, which keeps the clean combo, unlocks achievements,
 * advances the checkpoint and aims ball and camera at the next pads. Died adds the run to the
 * totals and starts a coroutine that captures scene and UI before showing the mission or end
 * screen. Ball, camera and guiManager are static and set in Start, so they must exist before these
 * run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class Main : MonoBehaviour
{
	public static CmpBall              ball;
	public static CmpCamera            camera;
	public static GuiManager           guiManager;

	public CmpCamera                   cmpCamera;
	public UIAtlas                     uiAtlas;
	public UIAtlas                     creditsAtlas;
	public UIFont                      uiFontAlphabetical;
	public UIFont                      uiFontNumeric;
	public MeshRenderer                renderHitBkg;

	[HideInInspector]
	public RenderTexture captureRt;
	[HideInInspector]
	public Texture2D capturedImage;
	
	private Tween           bgTween;
	public MeshRenderer     renderBackground;

	private CmpColorTween   colorTweenBkg;
	
	public CmpBall          ballPrefab;
	public CmpPad           padPrefab;
	public CmpPickup        pickuprefab;

	public Material         tint;
	public Material         tintTop;

	[SerializeField]
	private Material        tintSheen;

	[SerializeField]
	private Material        tintTopSheen;

	public GameObject       uiCharacterPrefab;

	/// <summary>
	/// Address of the ad configuration that CALVAVEX_Ads reads on start.
	/// </summary>
	public string           adsConfigUrl = string.Empty;

	/// <summary>
	/// Shared statistics object, created when the class is first used.
	/// </summary>
	public static Statistics stats = new Statistics ("45");
	
	public static bool freeze = false;
	
	/// <summary>
	/// Screen position where the current touch began, kept between frames so a swipe can be
	/// measured on release.
	/// </summary>
	private static Vector3 touchPosStart = Vector3.zero;
	/// <summary>
	/// Level index the next Reset without an argument returns to; ReachedPad only ever raises it.
	/// </summary>
	public static int idxLastCheckPoint = 0;

	/// <summary>
	/// Count of clean landings in a row, cleared by Reset and by landing on a pad already touched.
	/// </summary>
	private static int stepTouchedPadClean = 0;

	[HideInInspector]
	public static  eControlType    controlType = eControlType.autoAimTouch;

	public GameObject uiLogo;

	public enum 			eControlType
	{
		touchForward, 
		swipe, 
		touchInverted, 
		autoAimTouch
	}
	
	public static       Main         instance { get; private set; }

	public static       int          padLayer { get; private set; }
	
	public UnityEngine.Color sheenColor = UnityEngine.Color.yellow;

	public static bool          SheenShaderMode = true;

	/// <summary>
	/// Both tint getters return the sheen material variants while SheenShaderMode is on.
	/// </summary>
	public Material GetTint
	{
		get
		{
			return SheenShaderMode ? tintSheen : tint;
		}
	}

	public Material GetTintTop
	{
		get
		{
			return SheenShaderMode ? tintTopSheen : tintTop;
		}
	}

	/// <summary>
	/// Set in Awake so other components can reach Main.instance from their own Start.
	/// </summary>
	private void 			Awake()
	{
		instance = this;
	}

	private void 			Start ()
	{
		camera = cmpCamera;
		CALVAVEXWrappersCore.LogLevel = LogLevel.ErrorsAndInitialisation;

		DOTween.Init(false, false, LogBehaviour.Default);

		CALVAVEX_Ads.Init(adsConfigUrl, true, new string[] { "ADMOB_BANNER_ID", "ADMOB_INTERSTITIAL_ID", "CHARTBOOST_APP_ID", "CHARTBOOST_SIGNATURE", "INMOBI_BANNER_ID", "INMOBI_INTERSTITIAL_ID", "INMOBI_REWARD_ID" }, null, IsCrossPromotionAllowedToReopen, OnCrossPromoPanelEnabled);

		ball           = UnityEngine.Object.Instantiate (ballPrefab);
		// The hit overlay's shared material starts fully transparent, and its original colour is
		// handed to colorTweenBkg.
		UnityEngine.Color hitColor = renderHitBkg.sharedMaterial.color;
		renderHitBkg.sharedMaterial.color = new UnityEngine.Color(hitColor.r, hitColor.g, hitColor.b, 0f);

		colorTweenBkg = renderHitBkg.gameObject.AddComponent<CmpColorTween>();
		colorTweenBkg.color = hitColor;

		SetBackgroundColor(Config.color_background);

		Init_Gui();

		Application.targetFrameRate = 60;

		// Tracking code to measure the load time
		DB.tracking.time_load.Track (); // This begins a tracking counter.
		DB.tracking.time_load.TrackEnd (); // This finishes the time and sends the tracking data.

		Shader.SetGlobalColor("_SheenColor", sheenColor);
		// NameToLayer gives -1 if no layer named "walls" exists.
		padLayer = LayerMask.NameToLayer("walls");

		// Init_Gui must run first, since guiManager is created there.
		guiManager.stateHome.Updatenoheart();

	}

	private bool			IsCrossPromotionAllowedToReopen()
	{
		return guiManager.stateCurrent != guiManager.stateGame;
	}

	private void			OnCrossPromoPanelEnabled(bool active)
	{
		// Switches the first UI camera's event type between 2D and 3D while the cross-promotion
		// panel is shown.
		if (active)
		{
			// allow depth for cross promo buttons
			UICamera.list[0].eventType = UICamera.EventType.UI_2D;
		}
		else
		{
			// disable depth for cross promo buttons
			UICamera.list[0].eventType =UICamera.EventType.World_3D;
		}
	}

	public void				SetBackgroundColor(UnityEngine.Color color)
	{
		// Killing with completion pushes any running flash on the hit overlay to its transparent
		// end before the new colour is set.
		if (bgTween != null) bgTween.Kill(true);
		renderBackground.sharedMaterial.color = color;
	}

	/// <summary>
	/// Sets the overlay to the given colour and fades its alpha to zero over timeFade seconds.
	/// SetUpdate(true) runs the fade on unscaled time, so it still plays while Resume has
	/// Time.timeScale at 0.
	/// </summary>
	public void				FlashBackground(UnityEngine.Color color, float timeFade)
	{
		if (colorTweenBkg != null)
		{

			UnityEngine.Color firstColor = color;
			UnityEngine.Color secondColor = new UnityEngine.Color(color.r, color.g, color.b, 0f);

			colorTweenBkg.GetComponent<Renderer>().sharedMaterial.color  = firstColor;
			bgTween =  DOTween.To(() => colorTweenBkg.GetComponent<Renderer>().sharedMaterial.color, 
			                      x =>  colorTweenBkg.GetComponent<Renderer>().sharedMaterial.color = x,
			                      secondColor, 
			                      timeFade)
				.SetUpdate(true);
		}
	}


	private void 			Init_Gui ()
	{
		// Registers every screen state under the name that Goto uses; only some are also kept in
		// typed fields on guiManager.
		guiManager = new GuiManager ("main", "gui");
		guiManager.stateHome        = guiManager.AddGuiState (new GuiStateHome       ("home", uiAtlas, uiFontAlphabetical, uiFontNumeric)) as GuiStateHome;
		guiManager.stateGame        = guiManager.AddGuiState (new GuiStateGame       ("game", uiAtlas, uiFontAlphabetical, uiFontNumeric)) as GuiStateGame;
		guiManager.stateEnd         = guiManager.AddGuiState (new GuiStateEnd        ("end",  uiAtlas, uiFontAlphabetical, uiFontNumeric)) as GuiStateEnd;
		guiManager.AddGuiState (new GuiStateMissionOk  ("missionOk",  uiAtlas, uiFontAlphabetical, uiFontNumeric));
		guiManager.AddGuiState (new GuiStateAdReward   ("adReward",  uiAtlas, uiFontAlphabetical, uiFontNumeric));
		guiManager.AddGuiState (new GuiStateGameCenter ("gameCenter",  uiAtlas, uiFontAlphabetical, uiFontNumeric));
		guiManager.stateSettings    = guiManager.AddGuiState (new GuiStateSettings   ("settings", uiAtlas, uiFontAlphabetical, uiFontNumeric)) as GuiStateSettings;
		guiManager.stateCustColors  = guiManager.AddGuiState (new GuiStateCustomiseColors   ("colors", uiAtlas, uiFontAlphabetical, uiFontNumeric)) as GuiStateCustomiseColors;
		guiManager.stateCustCharacters = guiManager.AddGuiState (new GuiStateCustomiseCharacters   ("characters", uiAtlas, uiFontAlphabetical, uiFontNumeric)) as GuiStateCustomiseCharacters;
		guiManager.AddGuiState (new GuiStateUltimateReward   ("ultimateReward", uiAtlas, uiFontAlphabetical, uiFontNumeric));
		
		guiManager.panelRoot.transform.position = Vector3.right *  8; // initially off screen
		guiManager.Goto("home",true);
		GameObject.Find("UI").GetComponent<UIPanel>().enabled = true;
		Debug.Log("logo"); 
	}

	/// <summary>
	/// Relive this instance.
	/// </summary>
	public void            relive()
	{
		// Clears the killed flag, restarts the health timer and puts the ball back on the last
		// touched pad. It then re-enables Main and the two button colliders, restores normal time
		// and stores 1 under the "fuhuo" key.
		print ("Main/relive");
		ball.isKilled = false ;
		CmpBall.instence.timeHealthStart = Time.time;
		//赋值位置
		GameObject.Find ("CmpBall(Clone)").transform.localPosition = CmpBall.padLastTouched.transform.position;
		GameObject.Find ("Main").GetComponent<Main> ().enabled = true;
		GameObject.Find ("spr_safeguard_bkg").GetComponent<Collider> ().enabled = true;
		GameObject.Find ("spr_heart_bkg").GetComponent<Collider> ().enabled = true;
		Time.timeScale = 1.0f;
		PlayerPrefs.SetInt ("fuhuo", 1);
	}
	/// <summary>
	/// opens the  home.
	/// </summary>
	public void            hometofanhui()
	{
		Main.guiManager.stateHome.gameObject.SetActive (true);
	}

	/// <summary>
	/// opens the  end.
	/// </summary>
	public void            endtofanhui()
	{
		Main.guiManager.stateEnd.gameObject.SetActive (true);
		Debug.Log ("main/endtofanhui/fanhui home");
	}
	/// <summary>
	/// opens the  settings.
	/// </summary>
	public void            settofanhui()
	{
		Main.guiManager.stateSettings.gameObject.SetActive (true);
	}

	void 					Update ()
	{
		// Both screens get Updatenoheart every frame, whichever state is current.
		guiManager.stateHome.Updatenoheart ();
		guiManager.stateEnd.Updatenoheart ();
		if (guiManager.stateCurrent == guiManager.stateGame && ball)
		{
			if (!ball.isKilled)
			{
				// The camera holds still once the ball is killed.
				cmpCamera.SetPosition(ball.transform.position);
			}

			Update_Controls ();
			Update_Controls_shortcuts ();
		}

		if (SheenShaderMode)
		{
			// Drives the sheen shader from unscaled time: it climbs 10 per second and wraps to 0
			// every 2 seconds, so at 2.5 s the value is 25 % 20 = 5.
			Shader.SetGlobalFloat("_SheenValue", (Time.unscaledTime * 10f) % 20f);
		}
	}

	public static void		StartLevel(int idxLevel)
	{
		// The checkpoint is set first, so a later Reset without an argument restarts this same
		// level.
		idxLastCheckPoint = idxLevel;
		Reset(idxLevel);
		guiManager.stateGame.Reset();
	}

	//Clear for previous level
	public static void 		Clear()
	{	
		camera.Reset();
		LevelGenerator.Clear();
	}
	
	public static void 		Reset (int idxLevel = -1)
	{
		stepTouchedPadClean = 0;
		ball.Reset ();
		camera.Reset ();
		// An index of -1 means restart from the checkpoint. For example, after a landing on a
		// level-3 pad, Reset() rebuilds level 3 with a new seed from 0 to 998.
		int l = (idxLevel != -1) ? idxLevel : idxLastCheckPoint;
		LevelGenerator.Init (l, UnityEngine.Random.Range (0, 999));
	}
	
	public static void 		Died ()
	{
		// Run totals are added on every death, and each threshold below is checked again, so
		// achievements already unlocked get Unlock calls again.
		Statistics.scoreBest 		  = Statistics.scoreCurrent;
		Statistics.scoreTotal        += Statistics.scoreCurrent;
		Statistics.pickupsTotal      += Statistics.pickupsCurrent;
		Statistics.pickupsAllTime    += Statistics.pickupsCurrent;

		//score achivments for gamecenter
		if(Statistics.scoreCurrent >= 50)  
		{
			DB.achievements.score50.Unlock();
		}
		
		if(Statistics.scoreCurrent >= 100)  
		{
			DB.achievements.score100.Unlock();
		}
		
		if(Statistics.scoreCurrent >= 250)  
		{
			DB.achievements.score250.Unlock();
		}
		
		if(Statistics.scoreCurrent >= 500)  
		{
			DB.achievements.score500.Unlock();
		}
		
		if(Statistics.scoreCurrent >= 1000)  
		{
			DB.achievements.score1000.Unlock();
		}
		
		// This one needs an exact score of 42, not a minimum.
		if(Statistics.scoreCurrent == 42)  
		{
			DB.achievements.score42.Unlock();
		}

		//total score achievements
		if(Statistics.scoreTotal >= 1000)  
		{
			DB.achievements.totalScore1000.Unlock();
		}
		
		if(Statistics.scoreTotal >= 5000)  
		{
			DB.achievements.totalScore5000.Unlock();
		}
		
		if(Statistics.scoreTotal >= 9001)  
		{
			DB.achievements.totalscore9001.Unlock();
		}
		
		if(Statistics.scoreTotal >= 314159)  
		{
			DB.achievements.totalScore314159.Unlock();
		}
		
		//ring achivements
		if(Statistics.pickupsAllTime >= 50)  
		{
			DB.achievements.collect50.Unlock();
		}
		
		if(Statistics.pickupsAllTime >= 100)  
		{
			DB.achievements.collect100.Unlock();
		}
		
		if(Statistics.pickupsAllTime >= 250)  
		{
			DB.achievements.collect250.Unlock();
		}
		
		if(Statistics.pickupsAllTime >= 500)  
		{
			DB.achievements.collect500.Unlock();
		}
		
		if(Statistics.pickupsAllTime >= 1000)  
		{
			DB.achievements.collect1000.Unlock();
		}

		CALVAVEX_ScoresAndAchievements.SubmitScore("LEADERBOARD_ID_PLACEHOLDER", Statistics.scoreCurrent);
		
		
		// A static method cannot start a coroutine itself, so it runs on the singleton.
		instance.StartCoroutine(instance.TakeScreenshot());
	}
	
	IEnumerator 			TakeScreenshot()
	{
		// The game panel is switched to capture layout and marked dirty, then the coroutine waits
		// one frame and the end of the next, so the rebuilt UI is drawn before capture.
		guiManager.stateGame.SetupImageCapture(true);
		guiManager.stateGame.panel.SetDirty();

		yield return 0;
		yield return new WaitForEndOfFrame();

		// The render texture and image are created on the first death only and then reused, so
		// their size stays at the screen size of that moment.
		if (capturedImage == null)
		{
			captureRt     = new RenderTexture(Screen.width, Screen.height, 8);
			capturedImage = new Texture2D(captureRt.width, captureRt.height, TextureFormat.ARGB32, false);
			capturedImage.name = "Screenshot";
		}
		
		// The scene camera renders first and the UI camera second into the same texture, so the UI
		// lands on top. ReadPixels then copies from the active render texture.
		cmpCamera.camera.targetTexture = captureRt;
		cmpCamera.camera.Render();
		
		UICamera.list[0].cachedCamera.targetTexture = captureRt;
		UICamera.list[0].cachedCamera.Render();
		
		RenderTexture.active = captureRt;
		
		capturedImage.ReadPixels(new Rect(0, 0, captureRt.width, captureRt.height), 0, 0, false);
		capturedImage.Apply();
		
		RenderTexture.active = null;
		
		// Clearing the targets makes both cameras draw to the screen again.
		cmpCamera.camera.targetTexture = null;
		
		UICamera.list[0].cachedCamera.targetTexture = null;
		
		guiManager.stateGame.SetupImageCapture(false);

		ball.DisableTrail();

		int score = Statistics.scoreCurrent;
		int scoreTotal = Statistics.scoreTotal;
		int rings = Statistics.pickupsCurrent;
		int ringsTotal = Statistics.pickupsTotal;
		int cleanCount = Statistics.countCleanSequence;
		int bounceCount = Statistics.bounces;
		int playCount = Statistics.deaths;
		float seconds = Time.time - Statistics.timeStartedGame;
		
		// These run values decide whether a mission is completed, which opens missionOk instead of
		// the end screen.
		if (MissionManager.ValidateMission(score, scoreTotal, rings, ringsTotal, cleanCount, bounceCount, playCount, seconds))
		{
			guiManager.Goto("missionOk", false);
		}
		else
		{
			guiManager.Goto("end",true);
		}
		
		
	}
	
	
	/// <summary>
	/// 碰到踏板执行的函数
	/// </summary>
	/// <param name="pad">Pad.</param>
	public static void		ReachedPad(CmpPad pad)
	{
		// Pads with step 0 skip the combo logic.
		if (pad.idxStep > 0)
		{
			bool isSucc = false;
			if (pad.isTouchedByBall)
			{
				// Landing again on an already touched pad breaks the combo. A landing on a new pad
				// that was not a clean shot leaves the combo as it is.
				stepTouchedPadClean = 0;
			}
			else
			{
				if (ball.isShootingClean)
				{
					isSucc 						   = true;
				}

				// The sound index is the combo clamped to 0–7, so a combo of 9 plays
				// "sfxGamePad7".
				Sfx.Play ("sfxGamePad" + Mathf.Clamp(stepTouchedPadClean, 0, 7));

				// These checks use the count before this landing's increment, so connect5 unlocks
				// on the landing after five clean ones in a row.
				if (stepTouchedPadClean == 5)
				{
					
					DB.achievements.connect5.Unlock();
				}
				
				if (stepTouchedPadClean == 10)
				{
					DB.achievements.connect10.Unlock();
				}
				if (stepTouchedPadClean == 25)
				{
					DB.achievements.connect25.Unlock();
				}

				// combo score 
				if(isSucc){
					stepTouchedPadClean++;
					// countCleanSequence keeps the longest combo of the run.
					Statistics.countCleanSequence = Mathf.Max(stepTouchedPadClean, Statistics.countCleanSequence);
				}
				
			}
		}
		
		CmpPad padPrevious = LevelGenerator.Get_Previous(pad);
		if (padPrevious != null && pad.idxStep > 0 && !padPrevious.isTouchedByBall )
		{
			DB.achievements.skipNode.Unlock();
		}
		
		if (pad.idxStep >= 10 && (Time.time - Statistics.timeStartedGame) <= 10)
		{
			//成果跳跃十步
			DB.achievements.move10in10sec.Unlock();
		}

		// The run timer starts on the first landing on step 1, which the ten-steps-in-ten-seconds
		// check above measures against.
		if (pad.idxStep == 1 && !pad.isTouchedByBall)
		{
			Statistics.timeStartedGame = Time.time;
		}

		pad.InitTouch();
		ball.Stop (pad);
		
		LevelGenerator.AddPad (pad);
		
		// The ball turns toward the next pad, and the camera aims along the path from the next pad
		// to the one after it.
		CmpPad pad1 = LevelGenerator.Get_Next(pad);
		CmpPad pad2 = LevelGenerator.Get_Next(pad1);

		Vector3 posNode1 = pad1.posPath;
		Vector3 posNode2 = pad2.posPath;
		Vector3 posMid   = posNode1 + (posNode2 - posNode1) / 2f;

		ball.SetNextTargetLook (pad1.transform.position);

		bool prevOnCurrentLevel = pad.idxStep == 0 && pad.idxLevel == idxLastCheckPoint;
		camera.SetDirection((posNode2 - posNode1).normalized, false);

		idxLastCheckPoint = Mathf.Max (pad.idxLevel, idxLastCheckPoint);

	}

	private void 			Update_Controls ()
	{
		if (guiManager.stateCurrent == guiManager.stateGame)
		{

			Vector3 posTouch = Vector3.zero;
			TouchPhase touchPhase = TouchPhase.Stationary;
			bool isTouching = false;

			if (Input.touchCount > 0)
			{
				// Only the first touch counts, and touches whose y is at or below width*3/14 are
				// ignored. On a 1080-wide screen that strip is y ≤ 231. With no counted touch the
				// phase stays Stationary, so no control fires.
				if (Input.GetTouch(0).position.y > Screen.width*3/14) {
					Touch t = Input.GetTouch(0);
					posTouch = new Vector3(t.position.x, t.position.y, 0);
					touchPhase = t.phase;
					if (t.phase == TouchPhase.Began)
					{
						touchPosStart = posTouch;
					}	
					isTouching = true;
				} else {
					isTouching = false;
				}
	
			}
			else
			{
				isTouching = false;
			}

			if (controlType == eControlType.autoAimTouch)
			{
				// Auto-aim ignores where the tap lands and always shoots from the last touched pad
				// toward the next one. Before any pad is touched, a tap resets the level instead.
				if (touchPhase == TouchPhase.Began)
				{
					if (CmpBall.padLastTouched == null)
					{
						Reset();
						return;
					}

					Vector3 padLastTouchedPos = CmpBall.padLastTouched.transform.position;
					Vector3 nextPadPos = LevelGenerator.Get_Next(CmpBall.padLastTouched).transform.position;

					ball.Shoot(padLastTouchedPos, nextPadPos);
				}


			}
			else if (controlType == eControlType.swipe)
			{
				if (touchPhase == TouchPhase.Ended)
				{
					// Each screen point is projected along its camera ray by a distance equal to
					// the camera's height, and the ball is shot from the start point toward the
					// release point.
					Ray    ray  = UnityEngine.Camera.main.ScreenPointToRay(touchPosStart);
					Vector3 p1  = ray.origin + ray.direction * UnityEngine.Camera.main.transform.position.y;

					ray  = UnityEngine.Camera.main.ScreenPointToRay(posTouch);
					Vector3 p2  = ray.origin + ray.direction * UnityEngine.Camera.main.transform.position.y;
					
					ball.Shoot(p1, p2);
				}
			}
			else if (controlType == eControlType.touchForward)
			{
				if (touchPhase == TouchPhase.Began)
				{
					Ray    ray  = UnityEngine.Camera.main.ScreenPointToRay(posTouch);
					Vector3 p1  = ray.origin + ray.direction * UnityEngine.Camera.main.transform.position.y;
					
					ball.Shoot(p1);
				}
				
			}
			else if (controlType == eControlType.touchInverted)
			{
				if (touchPhase == TouchPhase.Began)
				{
					Ray    ray        = UnityEngine.Camera.main.ScreenPointToRay(posTouch);
					Vector3 hitPoint  = ray.origin + ray.direction * UnityEngine.Camera.main.transform.position.y;
					// Shoots at the tap point mirrored through the ball. With the ball at (0,0,0)
					// and the tap at (2,0,1), the target is (-2,0,-1).
					Vector3 dirInvert = ball.transform.position - hitPoint;
					
					ball.Shoot(ball.transform.position + dirInvert);
				}
			}
		}
	}

	private void			Update_Controls_shortcuts()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
			Reset();
		}


	}

	public void			SetupColor(int idx)
	{
		// Out-of-range indices are clamped, so asking for 7 with five colours selects index 4.
		if (idx < 0)
		{
			idx = 0;
		}
		else if (idx >= DB.colors.Length)
		{
			idx = DB.colors.Length-1;
		}

		Statistics.colorSelected = idx;
		
		
		DBTypes.Colors data = DB.colors[idx];
		Config.SetColor(DB.colors[idx]);
		
		// Only the colour whose id is "Secret" turns sheen mode on; every other colour turns it
		// off.
		SheenShaderMode = DB.colors[Statistics.colorSelected].id == "Secret";

		freeze = false;
	}

	public void		SetupCharacter(int idx)
	{
		if (idx < 0)
		{
			idx = 0;
		}
		else if (idx >= DB.characters.Length)
		{
			idx = DB.characters.Length - 1;
		}
		
		
		// The index is clamped the same way and saved under "characterSelected". The texture is
		// loaded from Resources by path and set on the ball's shared material.
		PlayerPrefs.SetInt("characterSelected", idx);
		
		DBTypes.Characters  data = DB.characters[idx];
		
		ball.meshRenderBall.sharedMaterial.SetTexture("_MainTex", Resources.Load(data.texUrl, 
		                                                                         typeof(Texture)) as Texture);
	}

	private void 		OnApplicationFocus(bool focussed)
	{
		// Focus changes reach the game screen only while a run is in progress.
		if (guiManager != null && guiManager.stateCurrent == guiManager.stateGame)
		{
			guiManager.stateGame.SetAppFocus(focussed);
		}
	}

	private bool isPause;
	public void			Resume()
	{

		// Each call flips between paused and normal time. isPause starts false, so the first call
		// pauses.
		if (isPause == false) {
			Time.timeScale = 0;
			isPause = true;
		} else {
			Time.timeScale = 1;
			isPause = false;
		}

	}
}
