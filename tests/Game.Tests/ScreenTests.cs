/*
 * Drives the home, customise, settings, shop and game-centre screens on a freshly built game
 * scene, using named clicks and sent commands. It then checks the statistics, PlayerPrefs and
 * rendered colours those actions change. Most tests first set a coin total or a PlayerPrefs value,
 * load the game, and compare the results with counts worked out from the prices. State reads the
 * current GUI state id, so each navigation step is checked against its id string.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : RunTest
{
	[Fact]
	public void ColoursAreBoughtAtTheRisingPriceSelectedAndApplied()
	{
		LoadGame();
		// Six coins: buying C1 leaves one, so the first colour costs five. priceIdx moving to 1 is
		// what raises the next price.
		Statistics.pickupsTotal = 6;
		Click("spr_pifu");
		Assert.Equal("colors", State);

		Click("Page 0/C1");
		Assert.Equal(1, Statistics.colorSelected);
		Assert.Equal(1, Statistics.pickupsTotal);
		Assert.Equal(1, Statistics.priceIdx);
		Assert.True(Statistics.GetColorAquired(1));
		Assert.Equal(DB.colors[1].bkg, Main.instance.renderBackground.sharedMaterial.color);
		Assert.Equal(DB.colors[1].ball, Main.ball.meshRenderBall.sharedMaterial.color);
		Assert.Equal(System.Array.ConvertAll(new[] { "ffb01b", "83b5b4", "5f8055", "bb82a5", "f7593e" }, ToolsColor.HexToColor_24bit), Config.color_walls);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_buyTheme1"));

		// With one coin left, C2 cannot be bought, so the selection stays on colour 1 and C2 stays
		// unowned.
		Click("Page 0/C2");
		Assert.Equal(1, Statistics.colorSelected);
		Assert.False(Statistics.GetColorAquired(2));

		// C0 is already owned, so selecting it costs nothing and puts its background colour back
		// into Config.
		Click("Page 0/C0");
		Assert.Equal(0, Statistics.colorSelected);
		Assert.Equal(DB.colors[0].bkg, Config.color_background);
	}

	[Fact]
	public void CharactersAreBoughtAndPutOnTheBall()
	{
		LoadGame();
		// Five coins buy exactly one character. After C3 the total is zero, so the C4 click below
		// changes nothing.
		Statistics.pickupsTotal = 5;
		Click("spr_pifu");
		Click("colors/C0");
		// As this assertion shows, the colors/C0 click on the colours page leads to the characters
		// state.
		Assert.Equal("characters", State);

		Click("Page 0/C3");
		Assert.Equal(3, PlayerPrefs.GetInt("characterSelected"));
		Assert.Equal(3, Statistics.characterSelected);
		Assert.Equal(0, Statistics.pickupsTotal);
		Assert.Equal("player_frog", Main.ball.meshRenderBall.sharedMaterial.GetTexture("_MainTex").name);

		Click("Page 0/C4");
		Assert.Equal(3, Statistics.characterSelected);

		Click("spr_fanhui");
		Assert.Equal("colors", State);
	}

	[Fact]
	public void AHiddenUnownedColourOrCharacterIsLeftOutAndTheOthersStillSelect()
	{
		// DB is static and shared by every test, so the finally block puts both flags back even
		// when an assertion fails.
		DB.colors[1].hidden = DB.characters[1].hidden = true;
		try
		{
			LoadGame();
			Click("spr_pifu");
			// A hidden entry that is not owned gets no active button on either page.
			Assert.Null(Program.FindActive("Page 0/C1"));
			Click("colors/C0");
			Assert.Null(Program.FindActive("Page 0/C1"));
			Click("Page 0/C0");
			Assert.Equal("characters", State);
		}
		finally
		{
			DB.colors[1].hidden = DB.characters[1].hidden = false;
		}
	}

	[Fact]
	public void SettingsToggleTheSoundAndSwapTheCredits()
	{
		LoadGame();
		Click("spr_shezhi");
		Assert.Equal("settings", State);
		// The shop button has no active object while the settings state is showing.
		Assert.Null(Program.FindActive("spr_shangdian"));

		Click("spr_ui_icon_soundOn");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("isMute"));
		Assert.Equal("ui_icon_soundOff", Program.FindActive("spr_ui_icon_soundOn").GetComponent<UISprite>().spriteName);

		UISprite one = Program.FindActive("spr_ui_credits_text_1").GetComponent<UISprite>();
		UISprite two = Program.FindActive("spr_ui_credits_text_2").GetComponent<UISprite>();
		// Which credits sprite shows first is not fixed here. The test clicks whichever one is
		// fully opaque and, after half a second, expects the two to have swapped.
		bool oneShown = one.alpha >= 1f;
		Click(oneShown ? "spr_ui_credits_text_1" : "spr_ui_credits_text_2");
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(oneShown, two.alpha >= 1f);
		Assert.Equal(!oneShown, one.alpha >= 1f);

		Click("spr_fanhui");
		Assert.Equal("home", State);
	}

	[Fact]
	public void ShopPurchasesAreAnsweredUnpaidAndBackReturnsWhereItCameFrom()
	{
		LoadGame();
		Click("spr_shangdian");
		Assert.True(Shopping.instance.shoppingimage.activeSelf);
		Assert.False(Main.guiManager.stateHome.gameObject.activeSelf);

		// The purchase is answered with a failure text, so the heart count stays at five.
		Send("Shopping buybutton 3");
		Assert.Equal("购买失败！", Shopping.instance.textbuysuccess.text);
		Assert.Equal(5, Hearttimer.instence.Heart);
		// The failure text clears itself within 0.6 seconds.
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(string.Empty, Shopping.instance.textbuysuccess.text);

		Send("Shopping back");
		Assert.False(Shopping.instance.shoppingimage.activeSelf);
		Assert.True(Main.guiManager.stateHome.gameObject.activeSelf);
	}

	[Fact]
	public void TheGameShopButtonsPauseAndBackResumes()
	{
		StartRun();
		// Opening the shop from a run sets timeScale to 0. Going back restores 1 and leaves Main
		// enabled.
		Click("spr_heart");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shopping.instance.shoppingimage.activeSelf);

		Send("Shopping back");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Main.instance.enabled);
	}

	[Fact]
	public void AWatchedHeartAdGivesFourHearts()
	{
		// One heart plus the ad's four gives five.
		PlayerPrefs.SetInt("Heart", 1);
		LoadGame();
		Send("GametoAndroid showheartads");
		EngineHost.RunFrames(1);

		Assert.Equal(5, Hearttimer.instence.Heart);
		Assert.Equal("已获得4体力！", Shopping.instance.tili.text);

		// With endads set, the reward text gains two leading line breaks and endads is reset to 0.
		PlayerPrefs.SetInt("endads", 1);
		Send("GametoAndroid showheartads");
		EngineHost.RunFrames(1);
		Assert.Equal("\n\n已获得4体力！", Shopping.instance.tili.text);
		Assert.Equal(0, PlayerPrefs.GetInt("endads"));
	}

	[Fact]
	public void CoinAdsPayThreeCoinsAtMostTwiceADay()
	{
		LoadGame();
		// Three ad clicks pay only twice, so 2 × 3 = 6 coins, and dianjicishu counts the two paid
		// clicks.
		for (int i = 0; i < 3; i++)
		{
			Send("Shopping dianjiADS");
			EngineHost.RunSeconds(0.5f);
		}

		Assert.Equal(6, Statistics.pickupsTotal);
		Assert.Equal(2, PlayerPrefs.GetInt("dianjicishu"));

		// An earlier day stored in dianjiriqi makes the next scene load reset the daily counter to
		// 0.
		PlayerPrefs.SetString("dianjiriqi", "2000-01-01");
		EngineHost.LoadScene(Scenes.Game);
		Assert.Equal(0, PlayerPrefs.GetInt("dianjicishu"));
	}

	[Fact]
	public void FiveCoinsBuyAReviveOrAShieldAndFewerBuyNothing()
	{
		PlayerPrefs.SetInt("first", 2);
		LoadGame();
		// Nine coins: the revive costs five (9 − 5 = 4) and adds one to relivesnumber. The shield
		// then finds only four coins and changes nothing.
		Statistics.pickupsTotal = 9;
		Click("spr_pifu");
		GuiStateCustomise colours = Main.guiManager.stateCustColors;

		colours.OnClickcoinfuhuo(null);
		Assert.Equal(4, Statistics.pickupsTotal);
		Assert.Equal(1, PlayerPrefs.GetInt("relivesnumber"));

		colours.OnClickcoinhudun(null);
		Assert.Equal(4, Statistics.pickupsTotal);
		Assert.Equal(0, PlayerPrefs.GetInt("safeguard"));
	}

	[Fact]
	public void TheGameCenterTracksVisitsAndHidesLogoutWhenNotSignedIn()
	{
		LoadGame();
		// Reports are cleared first, so the Contains checks below only see events from these two
		// clicks.
		Umeng.Analytics.ClearReports();
		Main.guiManager.Goto("gameCenter");

		// No sign-in happens here, so the sign-out icon has no active object.
		Assert.False(Program.FindActive("spr_ui_icon_signOut") != null);
		Click("spr_ui_icon_leaderboards_android");
		Click("spr_ui_icon_achievements_android");
		Assert.Contains(Umeng.Analytics.Reports, r => r.Contains(DB.tracking.visit_highscores.eventLabel));
		Assert.Contains(Umeng.Analytics.Reports, r => r.Contains(DB.tracking.visit_achievements.eventLabel));

		Click("spr_ui_icon_back");
		Assert.Equal("home", State);
	}
}
