/*
 * Shows each splash full-screen with a one-second fade in, a two-second hold and a one-second fade
 * out. It then loads "Scene" asynchronously, or with LoginScreen only marks loading as over.
 * Update drives the fades from Time.time stamps, OnGUI draws at the current alpha, and nextSplash
 * advances splashIndex after each fade-out. Once loading starts and Server_Miririo.ServerProgress
 * is 100, the static isshowtouchtostart flag is raised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashScreenManager : MonoBehaviour {

	/// <summary>
	/// -1 means no fade is running; otherwise it holds the Time.time when the fade began.
	/// splashDisplayTimer works the same way for the hold.
	/// </summary>
	private float splashStartFadeTimer = -1;
	private float splashOldAlphaValue = 0;
	private float splashNewAlphaValue = 1;
	private float splashCurrentAlphaValue = 0;
	private float splashFadeDuration = 1;
	public Texture2D[] splashes;
	private int splashIndex = -1;
	public bool splashDisplayed = false;
	private float splashDisplayTimer = -1;
	private float splashDisplayDuration = 2;
	public Texture2D blackPixel;
	private bool loadingOver = false;
	public GameObject DontDestroy_Miririo;
	public static bool isshowtouchtostart = false;
	public static bool issplashfinished = false;

	public GameObject LoginDialog;
	public bool LoginScreen = false;
	
	private AsyncOperation async;
	
	
	
	void Awake()
	{
		nextSplash ();
		DontDestroyOnLoad (DontDestroy_Miririo);
		if (LoginScreen) {
			LoginDialog.SetActive (true);
		} else {
			LoginDialog.SetActive (false);
		}
		// Reset so the progress check in Update waits for a fresh server run.
		Server_Miririo.ServerProgress = 0;

	}
	
	private void sortSplashes(){
		Texture2D[] imported = Resources.LoadAll<Texture2D>("Splash/");
		splashes = new Texture2D[imported.Length];
		for(int i = 0; i < imported.Length; i++){
			splashes[i] = imported[i];
		}
	}
	void Start ()
	{
		DebugCanvas.isbuttonpress = false;
	}

	IEnumerator loadGame(){
		if (LoginScreen) {
			SplashScreenManager.issplashfinished=true;
			loadingOver = true;
		} else {
			SplashScreenManager.issplashfinished=true;
			async = Application.LoadLevelAsync("Scene");
			yield return async;
			loadingOver = true;
			Debug.Log ("LoadLevelAsync");
		}
	}

	void Update () {
		if(issplashfinished&&Server_Miririo.ServerProgress==100&&isshowtouchtostart==false){
			isshowtouchtostart=true;
		}
		if(!splashDisplayed){
					checkSplashClick();
		}
		// t runs from 0 to 1 over the fade, so 0.25 s into a fade-in gives an alpha of 0.25.
		if(splashStartFadeTimer != -1 && (Time.time - splashStartFadeTimer) < splashFadeDuration){
			float t = (Time.time - splashStartFadeTimer) / splashFadeDuration;
			splashCurrentAlphaValue = Mathf.Lerp(splashOldAlphaValue, splashNewAlphaValue, t);
		}
		else if (splashStartFadeTimer != -1 && (Time.time - splashStartFadeTimer >= splashFadeDuration)){
			splashDisplayTimer = Time.time;
			splashCurrentAlphaValue = splashNewAlphaValue;
			splashStartFadeTimer = -1;
			// Only a finished fade-out advances; a finished fade-in starts the hold instead.
			if(splashCurrentAlphaValue == 0)
				nextSplash();
		}
		
		if(splashDisplayTimer != -1 && (Time.time - splashDisplayTimer >= splashDisplayDuration) && (splashIndex + 1) <= splashes.Length) {
			splashOldAlphaValue = 1.0f;
			splashNewAlphaValue = 0.0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashDisplayTimer = -1;
			splashStartFadeTimer = Time.time;
			
		}
		// The last splash holds past its two seconds until loadingOver is set, and only then fades
		// out.
		if(loadingOver && splashDisplayTimer != -1 && (Time.time - splashDisplayTimer >= splashDisplayDuration) && (splashIndex + 1) >= splashes.Length) {
			splashOldAlphaValue = 1.0f;
			splashNewAlphaValue = 0.0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashDisplayTimer = -1;
			splashStartFadeTimer = Time.time;
		}
	}
	
	void OnGUI(){
		if(!splashDisplayed && splashIndex < splashes.Length){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackPixel);
			Color savedGUIColor = GUI.color;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, splashCurrentAlphaValue);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackPixel);
			float proportions = (float)splashes[splashIndex].height / (float)splashes[splashIndex].width;
			float screenProportions = (float)Screen.height / (float)Screen.width;
			// A 0.8 image on a 1920x1080 screen (0.5625) is drawn 1920x1536, bottom-aligned.
			// Otherwise the image is fit by height and centred: a 0.5 image becomes 2160 wide at x
			// = -120.
			if(proportions > screenProportions && proportions < 1){
				float newHeight = Screen.width * proportions;
				GUI.DrawTexture(new Rect(0, Screen.height - newHeight, Screen.width, newHeight), splashes[splashIndex]);
			} else{
				float newWidth = Screen.height / proportions;
				GUI.DrawTexture(new Rect((Screen.width - newWidth) * 0.5f, 0, newWidth, Screen.height), splashes[splashIndex]);
			}
			GUI.color = savedGUIColor;
		}
	}
	
	private void nextSplash(){
		// With no splash textures, the call from Awake goes straight to the end and starts
		// loadGame.
		if(splashIndex == splashes.Length && !loadingOver){
				StartCoroutine ("loadGame");
		}
		if((splashIndex + 1) <= splashes.Length){
			
			splashIndex++;
			if(splashIndex == splashes.Length){
				StartCoroutine("loadGame");
				if(loadingOver){
					splashOldAlphaValue = 1.0f;
					splashNewAlphaValue = 0.0f;
				} else{
					splashOldAlphaValue = 0.0f;
					splashNewAlphaValue = 1.0f;
				}
			} else{
				splashOldAlphaValue = 0.0f;
				splashNewAlphaValue = 1.0f;
			}
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashStartFadeTimer = Time.time;
		} else if(loadingOver){
			splashStartFadeTimer = -1;
			splashDisplayTimer = -1;
			splashDisplayed = true;
			DebugCanvas.isbuttonpress = false;
		}
	}
	
	private void checkSplashClick(){
		// A click during a hold skips straight to the fade-out.
		if (Input.GetMouseButtonUp(0) && (splashIndex + 1) <= splashes.Length && splashDisplayTimer != -1) {
			splashOldAlphaValue = 1.0f;
			splashNewAlphaValue = 0.0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashDisplayTimer = -1;
			splashStartFadeTimer = Time.time;
		}
	}
}
