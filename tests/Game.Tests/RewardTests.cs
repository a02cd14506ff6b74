/*
 * Tests the reward screens. Two of the tests start a local config server and register its base URL
 * with the scenes before the game loads, so the ad state and the earn button follow that server's
 * configuration. DieToEnd lands once, dies, turns down the revive and waits for the game to leave
 * the "game" state.
 */
using UnityEngine;
using Xunit;

public class RewardTests : RunTest
{
	void DieToEnd()
	{
		ShootToNextPad();
		WaitForKill();
		Send("Shopping dontrelive");
		EngineHost.RunUntil(() => State != "game", 300);
	}

	[Fact]
	public void AWatchedRewardVideoOpensAdRewardWhichPaysOnceThenTheCooldownHidesTheButton()
	{
		using (ConfigServer server = ConfigServer.Start())
		{
			Scenes.Register(server.BaseUrl);
			StartRun();
			Assert.True(CALVAVEX_Ads.IsConnected);
			Assert.True(CALVAVEX_Ads.CanShowAds);
			DieToEnd();
			// The first end screen shows no "GET MORE" offer. Only the second, after a replay,
			// does.
			Assert.False(Shows("GET MORE"));

			Click("spr_ui_buttonLarge_bkg");
			EngineHost.RunSeconds(0.6f);
			DieToEnd();
			Assert.Equal("end", State);
			Assert.True(Shows("GET MORE"));
			int coins = Statistics.pickupsTotal;

			Click("spr_ui_icon_video");
			EngineHost.RunFrames(2);
			Assert.Equal("adReward", State);
			// Watching the video pays Config.rewardForAd once. Leaving the screen pays nothing
			// more, and the cooldown then hides the offer.
			Assert.Equal(coins + Config.rewardForAd, Statistics.pickupsTotal);

			EngineHost.RunSeconds(1.5f);
			Click("btnDebug");
			Assert.Equal("end", State);
			Assert.Equal(coins + Config.rewardForAd, Statistics.pickupsTotal);
			Assert.False(Shows("GET MORE"));
		}
	}

	[Fact]
	public void RepeatedChecksKeepOneEarnButtonPulseThatKillFinds()
	{
		using (ConfigServer server = ConfigServer.Start())
		{
			Scenes.Register(server.BaseUrl);
			LoadGame();
			Click("spr_pifu");
			EngineHost.RunFrames(2);
			Click("Page 0/C0");
			Click("Page 0/C0");
			// DOTween.Kill returns the number of tweens it killed. Exactly 1 means the repeated
			// checks left a single pulse tween on the label.
			Assert.Equal(1, DG.Tweening.DOTween.Kill(Program.FindActive("txtGetMore").GetComponent<UILabel>()));
		}
	}

	[Fact]
	public void PassingAMillionInTotalOpensTheUltimateRewardOnceWhichSharesByEmail()
	{
		StartRun();
		// 999995 plus the forced score of 10 passes one million in total.
		PlayerPrefs.SetInt("45_scoreTotal", 999995);
		ShootToNextPad();
		WaitForKill();
		Statistics.scoreCurrent = 10;
		Send("Shopping dontrelive");
		EngineHost.RunUntil(() => State == "missionOk", 300);
		EngineHost.RunSeconds(1.5f);
		string log = string.Empty;
		// Log messages are collected so that the share action can be seen in the log text.
		Application.logMessageReceived += (message, trace, type) => log += message + "\n";

		Click("btnDebug");
		Assert.Equal("ultimateReward", State);
		Assert.True(Config.ultimateRewardUnlocked);

		EngineHost.RunSeconds(1.5f);
		Click("bkgCircle");
		Assert.Contains("e-mail to mystery@games-contact.example", log);
		Assert.Equal("ultimateReward", State);

		Click("spr_ui_icon_back");
		Assert.Equal("end", State);
	}
}
