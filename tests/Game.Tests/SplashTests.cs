/*
 * Drives the splash scene from start to finish, building it against a given config URL. While
 * SplashScreenManager fades the logos, Server_Miririo loads the settings, and DebugCanvas shows
 * progress, messages and the start button. Many of these classes keep their state in static
 * fields, so ResetStatics clears them before and after every test. Relaunch saves PlayerPrefs,
 * resets the engine on the same data folder and clears the statics again, which acts like starting
 * the process anew. Tests then run frames until a condition holds and compare texts, flags and
 * stored PlayerPrefs keys; the UpdateCode stored by a successful load decides what later launches
 * reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 17–19: the splash scene, the settings loader (Server_Miririo) and the test panel
/// (DebugCanvas), built by the example's scene builder against the config server stand-in.
/// </summary>
public class SplashTests : SceneTest
{
	/// <summary>
	/// These are the expected wait-blocker texts, compared exactly. ClosedPort is the address used
	/// wherever a load should fail because no server answers.
	/// </summary>
	const string NetworkError = "网络出错，请联网重启T_T";
	const string OldVersion = "当前版本太久，请下载最新版本";
	const string ClosedPort = "http://127.0.0.1:9";

	/// <summary>
	/// The statics may still hold values from an earlier test in the same process, so they are
	/// cleared before any scene is built.
	/// </summary>
	public SplashTests()
	{
		ResetStatics();
	}

	public override void Dispose()
	{
		// The engine is reset and the data folder removed first, then the statics are cleared, so
		// nothing this test left behind reaches the next one.
		base.Dispose();
		ResetStatics();
	}

	static void ResetStatics()
	{
		Server_Miririo.ServerProgress = 0;
		Server_Miririo.LoadFailed = false;
		Server_Miririo.LoadFailedNumber = -1;
		Server_Miririo.LoadFailedWord = string.Empty;
		Server_Miririo.IsOnline = false;
		Server_Miririo.IsOnlineUpdate = false;
		Server_Miririo.IsServerGoing = false;
		Server_Miririo.reward_type = "-1";
		Server_Miririo.reward_num = "-1";
		Server_Miririo.isOnlineTime = false;
		Plugin_Miririo._plugin = null;
		Plugin_Miririo.isLoginSuccessful = false;
		Plugin_Miririo.isQQlogin = false;
		Plugin_Miririo.iswechatlogin = false;
		Plugin_Miririo.isdiffQQlogin = false;
		Plugin_Miririo.isdiffwechatlogin = false;
		DebugCanvas.tencentbuttonlock = true;
		DebugCanvas.isbuttonpress = false;
		DebugCanvas.isshowdiff = false;
		DebugCanvas.resultstring = "无";
		SplashScreenManager.issplashfinished = false;
		SplashScreenManager.isshowtouchtostart = false;
		// Channel test1 is the one the first-load test reads settings for; its ad platform is
		// stored under the test1ADPlatform key.
		AndroidActivity.Channel = "test1";
		AndroidActivity.GiftCode = string.Empty;
	}

	/// <summary>
	/// Builds the splash scene against that server; a version, when given, is set as the scene
	/// setting would be, before the loader's first Update.
	/// </summary>
	static DebugCanvas StartSplash(string url, string version = null)
	{
		// Registering first makes the scene built next use this URL.
		Scenes.Register(url);
		EngineHost.LoadScene(Scenes.Splash);
		if (version != null)
		{
			Server_Miririo.Instance.Version = version;
		}
		// FindObjectOfType returns null if the built scene has no DebugCanvas.
		return UnityEngine.Object.FindObjectOfType<DebugCanvas>();
	}

	/// <summary>
	/// Runs until the start button shows at 100 % and the loader has finished: the time read and
	/// the UpdateCode kept.
	/// </summary>
	static bool LoadToFull(DebugCanvas canvas)
	{
		// The time flag and the UpdateCode key are waited for as well as the progress, so
		// assertions after this see the loader's last writes and not just its progress.
		return EngineHost.RunUntil(() => Server_Miririo.ServerProgress == 100 && canvas.TouchToStartButton.activeSelf
			&& Server_Miririo.isOnlineTime && PlayerPrefs.HasKey("UpdateCode"), 600);
	}

	/// <summary>
	/// The game quits (PlayerPrefs saved) and starts again with the same data folder.
	/// </summary>
	DebugCanvas Relaunch(string url, string version = null)
	{
		// Saving first is what carries this run's PlayerPrefs into the next one, because Reset is
		// given the same dataPath.
		PlayerPrefs.Save();
		EngineHost.Reset(dataPath);
		ResetStatics();
		return StartSplash(url, version);
	}

	[Fact]
	public void SplashFadesLoadsToFullAndTouchToStartLoadsTheGameScene()
	{
		using ConfigServer server = ConfigServer.Start();
		DebugCanvas canvas = StartSplash(server.BaseUrl);
		SplashScreenManager splash = UnityEngine.Object.FindObjectOfType<SplashScreenManager>();
		EngineHost.RunFrames(1);
		// On the first frame the splash textures are drawn and the start button is still hidden.
		// Once the splash has displayed and loading has ended, no texture is drawn.
		Assert.True(GUI.TexturesShown > 0);
		Assert.False(canvas.TouchToStartButton.activeSelf);

		// Every wait text seen is collected, so the check below can find the form ending in three
		// dots on whatever frame it appeared.
		HashSet<string> waitTexts = new HashSet<string>();
		Assert.True(EngineHost.RunUntil(() =>
		{
			waitTexts.Add(canvas.WaitBlockerText.text);
			return splash.splashDisplayed && canvas.TouchToStartButton.activeSelf;
		}, 600));
		Assert.Equal(0, GUI.TexturesShown);
		Assert.True(SplashScreenManager.isshowtouchtostart);
		Assert.Equal("Progress:100%", canvas.ResultText.text);
		Assert.Equal("100%", canvas.WaitBlockerTextButton.text);
		Assert.False(canvas.WaitBlocker.activeSelf);
		Assert.Contains(waitTexts, t => t.EndsWith("..."));

		// The start command loads the game scene. The canvas goes away with the splash scene,
		// while DontDestroy_Miririo and the loader instance carry over.
		Send("DebugCanvas TouchToStart");
		EngineHost.RunUntil(() => EngineHost.CurrentScene == Scenes.Game, 5);
		Assert.Equal(Scenes.Game, EngineHost.CurrentScene);
		Assert.NotNull(GameObject.Find("Main"));
		Assert.Null(GameObject.Find("DebugCanvas"));
		Assert.NotNull(GameObject.Find("DontDestroy_Miririo"));
		Assert.NotNull(Server_Miririo.Instance);
	}

	[Fact]
	public void FirstLoadKeepsTheSettingsAndASecondRunWithTheSameUpdateCodeUsesThem()
	{
		using ConfigServer server = ConfigServer.Start();
		DebugCanvas canvas = StartSplash(server.BaseUrl);
		Assert.True(LoadToFull(canvas));
		// The first load flags a resource reload and writes the settings into PlayerPrefs; PID8
		// gets no key.
		Assert.True(Server_Miririo.Instance.ReloadresouceNeed);
		Assert.Equal("1", PlayerPrefs.GetString("UpdateCode"));
		Assert.Equal("localgame", PlayerPrefs.GetString("GameAccessNameBuff"));
		Assert.Equal("1", PlayerPrefs.GetString("SecurityBuff"));
		Assert.Equal("10", PlayerPrefs.GetString("Max"));
		Assert.Equal("1", PlayerPrefs.GetString("isSDKNeed"));
		Assert.Equal("001", PlayerPrefs.GetString("PID1paycode"));
		Assert.Equal("2.00", PlayerPrefs.GetString("PID1pricefloat"));
		Assert.Equal("Moeny7", PlayerPrefs.GetString("PID7des"));
		Assert.False(PlayerPrefs.HasKey("PID8paycode"));
		Assert.Equal("admob", PlayerPrefs.GetString("test1ADPlatform"));
		// The downloaded background is saved to a file, and its path is kept under
		// LoadPNGBackGround.
		string background = PlayerPrefs.GetString("LoadPNGBackGround");
		Assert.True(File.Exists(background));
		Assert.Equal(DateTime.Now.Day.ToString(), PlayerPrefs.GetString("TodayTime"));
		Assert.Equal("1", PlayerPrefs.GetString("Signed"));
		Assert.Equal(1, PlayerPrefs.GetInt("DailyPopShow"));

		// The next launch, the same day, with the same UpdateCode on the server.
		PlayerPrefs.SetString("Signed", "0");
		// Signed and DailyPopShow are set to 0 and the background file is deleted, so the second
		// run shows whether it writes any of them again.
		PlayerPrefs.SetInt("DailyPopShow", 0);
		File.Delete(background);
		canvas = Relaunch(server.BaseUrl);
		Assert.True(LoadToFull(canvas));
		// With the same UpdateCode nothing is reloaded and nothing fails, so the file stays
		// missing and both daily flags stay 0 on the same day.
		Assert.False(Server_Miririo.Instance.ReloadresouceNeed);
		Assert.False(Server_Miririo.LoadFailed);
		Assert.Equal("Progress:100%", canvas.ResultText.text);
		Assert.Equal("1", PlayerPrefs.GetString("UpdateCode"));
		Assert.False(File.Exists(background));
		Assert.Equal("0", PlayerPrefs.GetString("Signed"));
		Assert.Equal(0, PlayerPrefs.GetInt("DailyPopShow"));
		Assert.True(EngineHost.RunUntil(() => canvas.WaitBlockerText.text == "加载中...", 150));
	}

	/// <summary>
	/// The first case has no server at all and gives failure code 1. The second reaches the server
	/// as version 1.0.0 and gives code 2 with the old-version message.
	/// </summary>
	[Theory]
	[InlineData(false, null, NetworkError, "Progress:网络错误:1:1:Never Load Data,Load Failed")]
	[InlineData(true, "1.0.0", OldVersion, "Progress:网络错误:2:")]
	public void AFirstRunThatCannotLoadShowsItsMessageAndNoStartButton(bool serverUp, string version, string message, string result)
	{
		using ConfigServer server = serverUp ? ConfigServer.Start() : null;
		DebugCanvas canvas = StartSplash(serverUp ? server.BaseUrl : ClosedPort, version);
		Assert.True(EngineHost.RunUntil(() => Server_Miririo.LoadFailed && canvas.WaitBlockerText.text == message, 300));
		// Three more seconds show that the failed state holds: no later frame brings the start
		// button or stores an UpdateCode.
		EngineHost.RunSeconds(3);

		Assert.Equal(message, canvas.WaitBlockerText.text);
		Assert.Equal(result, canvas.ResultText2.text);
		Assert.NotEqual(100, Server_Miririo.ServerProgress);
		Assert.True(canvas.WaitBlocker.activeSelf);
		Assert.False(canvas.TouchToStartButton.activeSelf);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("UpdateCode"));
	}

	[Fact]
	public void AVersionTheServerDoesNotKnowFailsWithItsWordButCachedDataStillStarts()
	{
		using ConfigServer server = ConfigServer.Start();
		// This first run stores the settings and UpdateCode 1.
		Assert.True(LoadToFull(StartSplash(server.BaseUrl)));

		// The relaunch uses version 9.9.9, which the server has no setting for, so the load fails
		// with that word. Progress still reaches 100 and the start button shows from the cached
		// data, and the stored UpdateCode stays.
		DebugCanvas canvas = Relaunch(server.BaseUrl, "9.9.9");
		Assert.True(EngineHost.RunUntil(() => Server_Miririo.ServerProgress == 100 && canvas.TouchToStartButton.activeSelf, 300));
		EngineHost.RunSeconds(1);
		Assert.True(Server_Miririo.LoadFailed);
		Assert.Equal("1:Don't Have The Setting Of Version:9.9.9", Server_Miririo.LoadFailedWord);
		Assert.Equal("Progress:网络错误:1:1:Don't Have The Setting Of Version:9.9.9", canvas.ResultText2.text);
		Assert.Equal(NetworkError, canvas.WaitBlockerText.text);
		Assert.Equal("1", PlayerPrefs.GetString("UpdateCode"));
	}

	[Fact]
	public void WithoutALoginScreenTheSplashLoadsTheGameSceneOnce()
	{
		int loads = 0;
		StartSplash(ClosedPort);
		// Registering after StartSplash replaces only the Game scene's builder, with one that
		// counts each load of that scene.
		EngineHost.RegisterScene(Scenes.Game, () => loads++);
		SplashScreenManager splash = UnityEngine.Object.FindObjectOfType<SplashScreenManager>();
		splash.LoginScreen = false;
		// Kept, as it is while a slower load runs.
		UnityEngine.Object.DontDestroyOnLoad(splash.gameObject);
		// The splash object survives the scene change, so it keeps updating after the game scene
		// is requested. A count of 1 shows that the load is asked for only once.
		Assert.True(EngineHost.RunUntil(() => splash.splashDisplayed, 600));
		Assert.Equal(1, loads);
	}

	[Fact]
	public void ASavedBackgroundIsShownAndAFailedChannelLeavesTheUpdateCodeToRetry()
	{
		// A 4×2 PNG is saved and registered as the background before the scene starts. A texture
		// width of 4 below shows that this file was the one loaded.
		string png = Path.Combine(dataPath, "bg.png");
		File.WriteAllBytes(png, new Texture2D(4, 2).EncodeToPNG());
		PlayerPrefs.SetString("LoadPNGBackGround", png);
		// An unknown channel makes the channel settings fail, so no UpdateCode is stored and the
		// next launch loads again.
		AndroidActivity.Channel = "unknown";
		using ConfigServer server = ConfigServer.Start();
		DebugCanvas canvas = StartSplash(server.BaseUrl);
		// isOnlineTime is set even on this failure, and one more frame runs before the texture is
		// read.
		Assert.True(EngineHost.RunUntil(() => Server_Miririo.isOnlineTime, 600));
		EngineHost.RunFrames(1);
		Assert.Equal(4, canvas.backgroud.GetComponent<UnityEngine.UI.RawImage>().texture.width);
		Assert.False(PlayerPrefs.HasKey("UpdateCode"));
	}

	[Fact]
	public void AGiftCodeIsSentWithTheAccessToken()
	{
		// A bare loader on its own object, whose exchange URL points at a listener that answers a
		// single request and returns its body.
		Server_Miririo server = new GameObject("Server").AddComponent<Server_Miririo>();
		Task<string> request = AnswerOnce("{}", out server.exchange);
		server.accesstoken = "TOKEN";
		server.StartCoroutine(server.Gift_GetPid("WELCOME100"));
		// Result waits until the listener has read that one request.
		Assert.Contains("accesstoken=TOKEN", request.Result);
	}

	[Fact]
	public void AValidGiftCodeSetsTheRewardAndAnInvalidOneLeavesIt()
	{
		using ConfigServer server = ConfigServer.Start();
		StartSplash(server.BaseUrl);
		EngineHost.RunFrames(1);

		// An unknown code leaves both reward fields at -1.
		AndroidActivity.GiftCode = "NOT-A-CODE";
		Send("DebugCanvas ButtonExchange");
		EngineHost.RunFrames(10);
		Assert.Equal("-1", Server_Miririo.reward_type);
		Assert.Equal("-1", Server_Miririo.reward_num);

		AndroidActivity.GiftCode = "WELCOME100";
		Send("DebugCanvas ButtonExchange");
		// A valid code sets coin and 100, and the unknown code sent after it does not clear them.
		Assert.True(EngineHost.RunUntil(() => Server_Miririo.reward_type != "-1", 30));
		Assert.Equal("coin", Server_Miririo.reward_type);
		Assert.Equal("100", Server_Miririo.reward_num);

		AndroidActivity.GiftCode = "NOT-A-CODE";
		Send("DebugCanvas ButtonExchange");
		EngineHost.RunFrames(10);
		Assert.Equal("coin", Server_Miririo.reward_type);
		Assert.Equal("100", Server_Miririo.reward_num);
	}

	[Fact]
	public void TestPanelTogglesBuysUnpaidShowsMd5ClearsDataRefusesWeChatAndExits()
	{
		using ConfigServer server = ConfigServer.Start();
		DebugCanvas canvas = StartSplash(server.BaseUrl);
		EngineHost.RunFrames(1);

		// Each SDKpay command switches the pay mode text between CarriersMode and SDKMode.
		Send("DebugCanvas SDKpay");
		Assert.Equal("CarriersMode", canvas.SDKPay.text);
		Send("DebugCanvas SDKpay");
		Assert.Equal("SDKMode", canvas.SDKPay.text);

		// The pid01 purchase gets the unpaid answer, shown as fail.
		Send("DebugCanvas pid01");
		Assert.Equal("Coin500:fail", canvas.ResultBuy.text);

		Send("DebugCanvas ShowShare");
		// ShowShare prints an MD5 as 32 lowercase hex digits.
		Assert.Matches("^MD5:[0-9a-f]{32}$", canvas.ResultText2.text);

		PlayerPrefs.SetInt("first", 2);
		// DeteleData removes PlayerPrefs keys, including first.
		Send("DebugCanvas DeteleData");
		Assert.False(PlayerPrefs.HasKey("first"));

		// The Login_WeChat sign-in is refused here: no flag is set and the TencentButton stays
		// hidden.
		Send("DebugCanvas Login_WeChat");
		Assert.False(Plugin_Miririo.isLoginSuccessful);
		Assert.False(Plugin_Miririo.iswechatlogin);
		Assert.False(canvas.TencentButton.activeSelf);

		// Exit asks the engine to quit.
		Send("DebugCanvas Exit");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void RefusedQQSignInHoldsTheButtonsUntilTheSplashEndsThenAVisitorLoadsTheGameScene()
	{
		using ConfigServer server = ConfigServer.Start();
		StartSplash(server.BaseUrl);
		SplashScreenManager splash = UnityEngine.Object.FindObjectOfType<SplashScreenManager>();
		EngineHost.RunFrames(1);

		// A refused Login_QQ sets no flag, and TouchToStart while the splash runs leaves the scene
		// unchanged.
		Send("DebugCanvas Login_QQ");
		Assert.False(Plugin_Miririo.isLoginSuccessful);
		Assert.False(Plugin_Miririo.isQQlogin);
		Send("DebugCanvas TouchToStart");
		EngineHost.RunFrames(2);
		Assert.Equal(Scenes.Splash, EngineHost.CurrentScene);

		Assert.True(EngineHost.RunUntil(() => splash.splashDisplayed, 600));
		// Once the splash has displayed, a visitor sign-in succeeds and loads the game scene.
		Send("DebugCanvas Login_Visitor");
		EngineHost.RunUntil(() => EngineHost.CurrentScene == Scenes.Game, 5);
		Assert.Equal(Scenes.Game, EngineHost.CurrentScene);
		Assert.True(Plugin_Miririo.isLoginSuccessful);
		Assert.NotNull(GameObject.Find("DontDestroy_Miririo"));
	}
}
