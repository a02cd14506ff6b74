/*
 * Drives the whole game through the RunTest helpers: loading it, clicking named objects, sending
 * messages and advancing frames. Each test then checks the screen state id, statistics, saved
 * preferences and popups. It covers the home screen, the stamina popup, the first-play guide,
 * shooting between pads, death, revive, the end screen, missions and the heart display.
 */
using UnityEngine;
using Xunit;

public class GameFlowTests : RunTest
{
	[Fact]
	public void StartBuildsTheGameAndShowsHome()
	{
		LoadGame();

		Assert.Equal("home", State);
		Assert.NotNull(Main.ball);
		Assert.False(GameObject.Find("UI/Labelnoheart").GetComponent<UILabel>().enabled);
	}

	[Fact]
	public void WithoutHeartsHomeSaysSoAndStartOpensTheStaminaPopup()
	{
		// The preference is written before LoadGame, so the home screen starts with no hearts.
		PlayerPrefs.SetInt("Heart", 0);
		LoadGame();

		Assert.True(Shows("体力不足!"));
		Click("spr_ui_buttonLarge_bkg");
		Assert.Equal("home", State);
		Assert.True(Shopping.instance.imagetilitanchuang.activeSelf);

		// The message name is sent exactly as the game spells it. After closing, both the popup
		// and the fade plane's mesh collider are turned off.
		Send("Shopping tilitanhcuangback");
		Assert.False(Shopping.instance.imagetilitanchuang.activeSelf);
		Assert.False(GameObject.Find("UI/Planefade").GetComponent<MeshCollider>().enabled);
	}

	[Fact]
	public void FirstPlayShowsTheGuideUntilItIsClosed()
	{
		LoadGame();
		Click("spr_ui_buttonLarge_bkg");

		Assert.Equal("game", State);
		Assert.True(Shows("panel imagenew"));
		// Main stays disabled while the guide is open, and is enabled again once the guide is
		// closed.
		Assert.False(Main.instance.enabled);

		Send("Shopping guide");
		Assert.False(Shows("panel imagenew"));
		Assert.True(Main.instance.enabled);
		Assert.Equal(2, PlayerPrefs.GetInt("first"));
	}

	[Fact]
	public void EachTapShootsTheBallToTheNextPadAndLandingScores()
	{
		StartRun();
		Assert.Equal("game", State);
		Assert.True(Shows("任务 1"));

		Assert.True(ShootToNextPad());
		// One landing moves the ball to the pad at step 1, scores one point and marks that pad as
		// touched. The pad list then holds 8 pads.
		Assert.Equal(1, CmpBall.padLastTouched.idxStep);
		Assert.Equal(1, Statistics.scoreCurrent);
		Assert.True(CmpBall.padLastTouched.isTouchedByBall);
		Assert.Equal(8, LevelGenerator.listPads.Count);
	}

	[Fact]
	public void StayingOnAPadPastItsTimerKillsAndNoReviveEndsTheRun()
	{
		StartRun();
		ShootToNextPad();
		WaitForKill();

		Assert.True(Shopping.instance.relives.activeSelf);
		// The kill pauses the game, with timeScale at 0, while the revive prompt is open.
		Assert.Equal(0f, Time.timeScale);

		Send("Shopping dontrelive");
		// The run takes up to 300 frames. Its result is not checked here; the assertion that
		// follows checks the state instead.
		EngineHost.RunUntil(() => State != "game", 300);

		Assert.Equal("end", State);
		// A finished run costs one heart, from the default 5 down to 4. The one point from the
		// single landing counts toward the total and the best score.
		Assert.Equal(4, Hearttimer.instence.Heart);
		Assert.Equal(1, Statistics.deaths);
		Assert.Equal(1, Statistics.scoreTotal);
		Assert.Equal(1, Statistics.scoreBest);
		Assert.NotNull(Main.instance.capturedImage);
		Assert.True(Shows("全国排名"));
	}

	[Fact]
	public void AReviveSpendsACoinAndPutsTheBallBackOnItsPad()
	{
		// The player starts with two revive coins. A revive leaves one coin and sets "fuhuo" to 1.
		PlayerPrefs.SetInt("relivesnumber", 2);
		StartRun();
		ShootToNextPad();
		CmpPad pad = CmpBall.padLastTouched;
		WaitForKill();

		Send("Shopping yesrelive");

		Assert.False(Main.ball.isKilled);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("relivesnumber"));
		Assert.Equal(1, PlayerPrefs.GetInt("fuhuo"));
		// The ball is returned to the exact position of the pad it last touched, and it can shoot
		// on from there.
		Assert.Equal(pad.transform.position, Main.ball.transform.position);
		Assert.True(ShootToNextPad());
	}

	[Fact]
	public void WithoutReviveCoinsYesOpensTheReviveShop()
	{
		StartRun();
		ShootToNextPad();
		WaitForKill();

		Send("Shopping yesrelive");

		Assert.True(Shopping.instance.relivesshop.activeSelf);
		Assert.False(Shopping.instance.relives.activeSelf);
	}

	[Fact]
	public void TheEndScreenReplaysGoesHomeAndTheBackKeyGoesHome()
	{
		StartRun();
		ShootToNextPad();
		WaitForKill();
		Send("Shopping dontrelive");
		EngineHost.RunUntil(() => State == "end", 300);

		Click("spr_ui_buttonLarge_bkg");
		Assert.Equal("game", State);
		// A replay from the end screen counts as a second game played.
		Assert.Equal(2, Statistics.gamesPlayed);

		Main.guiManager.Goto("end");
		// Program.Run takes a text command. TextWriter.Null throws away whatever the command
		// prints.
		Program.Run("key Escape", System.IO.TextWriter.Null);
		Assert.Equal("home", State);
	}

	[Fact]
	public void AMetMissionPaysItsRewardOnceAndMovesTheLadderOn()
	{
		StartRun();
		ShootToNextPad();
		WaitForKill();
		// The score is forced to 10 after the kill, which meets the first mission: RulesTests
		// shows it needs 10 points.
		Statistics.scoreCurrent = 10;
		Send("Shopping dontrelive");
		EngineHost.RunUntil(() => State != "game", 300);

		Assert.Equal("missionOk", State);
		// The mission reward raises the coin total to 2. The total is still 2 after leaving the
		// screen, so the reward is paid only once. The mission ladder position also moves from 0
		// to 1.
		Assert.Equal(2, Statistics.pickupsTotal);
		Assert.Equal(1, PlayerPrefs.GetInt("missionPosition"));

		EngineHost.RunSeconds(1.5f);
		Click("btnDebug");
		Assert.Equal("end", State);
		Assert.Equal(2, Statistics.pickupsTotal);
	}

	[Fact]
	public void TheGameShowsTheHeartsAndTheCountdownToTheNextOne()
	{
		PlayerPrefs.SetInt("Heart", 4);
		StartRun();
		Assert.True(Shows("label txt: 4"));
		// The countdown must read 2:50 to 2:59, which is just under the three minutes a refill
		// takes.
		Assert.True(Program.Show().Exists(line => System.Text.RegularExpressions.Regex.IsMatch(line, @"txt: 2:5\d$")));

		Hearttimer.instence.BuyHeart();
		EngineHost.RunFrames(1);
		// Buying unlimited hearts changes the label on the next frame.
		Assert.True(Shows("无限"));
	}
}
