/*
 * Exercises the ad, purchase, message and scores wrappers through their static APIs. The config
 * answer arrives over HTTP, and Android-side answers arrive as engine messages. Ad tests call
 * InitAds, which initialises the way the game does and runs the one frame in which the config is
 * read. Bool callbacks are collected in answers, so counting before and after RunFrames tells an
 * immediate answer from one that comes a frame later. Dispose puts the ad statics back to the
 * values these tests start from before the engine is reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The CALVAVEX wrappers as the game calls them: ads from the config server stand-in, shop, native
/// messages and sign-in. Their static state outlives a test, so each test sets what it relies on.
/// </summary>
public class WrapperTests : TestBase
{
	// The seven ids in the order Main.Start passes them.
	static readonly string[] AdIds = { "ADMOB_BANNER_ID", "ADMOB_INTERSTITIAL_ID", "CHARTBOOST_APP_ID", "CHARTBOOST_SIGNATURE", "INMOBI_BANNER_ID", "INMOBI_INTERSTITIAL_ID", "INMOBI_REWARD_ID" };
	/// <summary>
	/// Nothing answers on this address, so Init falls back to its defaults.
	/// </summary>
	const string Silent = "http://127.0.0.1:9/ads/config.txt";
	/// <summary>
	/// Started only when a test first asks for the ads URL, and disposed with the test.
	/// </summary>
	ConfigServer server;
	/// <summary>
	/// Every bool callback lands here in the order it arrives.
	/// </summary>
	readonly List<bool> answers = new List<bool>();

	public override void Dispose()
	{
		server?.Dispose();
		// Tests change these values directly or through the config. Restoring them here gives the
		// next test the same starting caps and cooldown.
		CALVAVEX_Ads.ShowInterstitialFrequency = 5;
		CALVAVEX_Ads.ShowInterstitialTimeLimit = -1;
		CALVAVEX_Ads.ShowInterstitialScoreLimit = -1;
		CALVAVEX_Ads.rewardVideoCooldownTime = 30;
		CALVAVEX_Ads.SetAdsEnabled(true);
		base.Dispose();
	}

	string AdsUrl()
	{
		server = server ?? ConfigServer.Start();
		return server.BaseUrl + "/ads/config.txt";
	}

	/// <summary>Init as Main.Start does, then the frame on which the config answer is read.</summary>
	static bool? InitAds(string url)
	{
		CALVAVEXWrappersCore.LogLevel = LogLevel.ErrorsAndInitialisation;
		bool? connected = null;
		CALVAVEX_Ads.Init(url, true, AdIds, ok => connected = ok);
		// Init does not connect on its own; the connection comes with the frame below.
		Assert.False(CALVAVEX_Ads.IsConnected);
		Assert.False(CALVAVEX_Ads.CanShowAds);
		EngineHost.RunFrames(1);
		// Null means the callback had not been called by then.
		return connected;
	}

	/// <summary>True when the interstitial was let through (no refusal answered at once).</summary>
	bool Passes(bool comply = true, float score = -1)
	{
		// A refusal is answered inside ShowInterstitial, so an unchanged count means the call
		// passed.
		int before = answers.Count;
		CALVAVEX_Ads.ShowInterstitial(comply, score, answers.Add);
		return answers.Count == before;
	}

	[Fact]
	public void AdsInitReadsTheServerConfigThenConnects()
	{
		// These presets differ from the config's values, so each assertion below shows the config
		// overwrote them: 30, 5, 0, 0 and 24.
		CALVAVEX_Ads.rewardVideoCooldownTime = 1;
		CALVAVEX_Ads.ShowInterstitialFrequency = 99;
		CALVAVEX_Ads.ShowInterstitialTimeLimit = -1;
		CALVAVEX_Ads.ShowInterstitialScoreLimit = -1;
		CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners = 1;

		Assert.True(InitAds(AdsUrl()));

		Assert.True(CALVAVEX_Ads.IsInitialised);
		Assert.True(CALVAVEX_Ads.IsConnected);
		Assert.True(CALVAVEX_Ads.CanShowAds);
		Assert.Equal(30f, CALVAVEX_Ads.rewardVideoCooldownTime);
		Assert.Equal(5, CALVAVEX_Ads.ShowInterstitialFrequency);
		Assert.Equal(0f, CALVAVEX_Ads.ShowInterstitialTimeLimit);
		Assert.Equal(0f, CALVAVEX_Ads.ShowInterstitialScoreLimit);
		Assert.Equal(24f, CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners);
	}

	[Fact]
	public void InterstitialsPassOnlyWhenTheFrequencyTimeAndScoreCapsAllow()
	{
		InitAds(AdsUrl());
		int frequency = CALVAVEX_Ads.ShowInterstitialFrequency;
		// A pass with the cap off starts the counter and the timer from now.
		CALVAVEX_Ads.ShowInterstitialFrequency = 0;
		Assert.True(Passes());
		CALVAVEX_Ads.ShowInterstitialFrequency = frequency;

		// With a frequency of 5, five calls are refused and the sixth passes. Counting then starts
		// again, so the seventh is refused.
		bool[] shown = Enumerable.Range(0, 7).Select(i => Passes()).ToArray();
		Assert.Equal(new[] { false, false, false, false, false, true, false }, shown);

		CALVAVEX_Ads.ShowInterstitialFrequency = 0;
		// A one-second time limit refuses a complying call made right after a pass, while a call
		// with comply false is let through.
		CALVAVEX_Ads.ShowInterstitialTimeLimit = 1;
		Assert.False(Passes());
		Assert.True(Passes(false));

		CALVAVEX_Ads.ShowInterstitialTimeLimit = 0;
		// With a score limit of 10, a score of 5 is refused, 12 passes, and -1 is let through as
		// well.
		CALVAVEX_Ads.ShowInterstitialScoreLimit = 10;
		Assert.False(Passes(true, 5));
		Assert.True(Passes(true, 12));
		Assert.True(Passes(true, -1));
	}

	[Fact]
	public void OnlyProvidersWithAWeightAreDrawn()
	{
		InitAds(AdsUrl());
		int completed = 0;
		var closed = new List<bool>();
		// Over ten rounds of both ad kinds, no interstitial or closed answer comes back, and every
		// reward video completes.
		for (int i = 0; i < 10; i++)
		{
			CALVAVEX_Ads.ShowInterstitial(false, -1, answers.Add);
			CALVAVEX_Ads.ShowRewardVideo(false, () => completed++, closed.Add);
			EngineHost.RunFrames(1);
		}

		// Admob and InMobi (weight 3) answer nothing on close; chartboost (weight 0) would
		// answer closed on the next frame.
		Assert.Empty(answers);
		Assert.Empty(closed);
		Assert.Equal(10, completed);
	}

	[Fact]
	public void ARewardVideoCompletesOnTheNextFrameThenCoolsDownAcrossARestart()
	{
		Assert.True(InitAds(AdsUrl()));
		int completed = 0;
		var closed = new List<bool>();

		// The completion comes on the next frame, not inside the call.
		CALVAVEX_Ads.ShowRewardVideo(true, () => completed++, closed.Add);
		Assert.Equal(0, completed);
		EngineHost.RunFrames(1);
		Assert.Equal(1, completed);
		Assert.Empty(closed);

		// Within the cooldown, the second request is answered at once with closed false.
		CALVAVEX_Ads.ShowRewardVideo(true, () => completed++, closed.Add);
		Assert.Equal(new[] { false }, closed);
		Assert.False(CALVAVEX_Ads.IsPastRewardVideoCooldown());

		// The last reward time is kept in PlayerPrefs, so a new Init still waits.
		InitAds(AdsUrl());
		// After the new Init the request is refused again, so completed stays 1.
		CALVAVEX_Ads.ShowRewardVideo(true, () => completed++, closed.Add);
		EngineHost.RunFrames(1);
		Assert.Equal(new[] { false, false }, closed);
		Assert.Equal(1, completed);

		// No reward video is cached until CacheRewardVideo is called.
		Assert.False(CALVAVEX_Ads.IsRewardVideoCached());
		CALVAVEX_Ads.CacheRewardVideo();
		Assert.True(CALVAVEX_Ads.IsRewardVideoCached());
	}

	[Fact]
	public void AnInterstitialCachedOnTheAndroidSideIsShownFromThatProvider()
	{
		// Init caches one on connecting; asking again is answered at once as already cached.
		Assert.True(InitAds(AdsUrl()));
		// One more frame after connecting passes before IsInterstitialCached reports the cached
		// one.
		EngineHost.RunFrames(1);
		Assert.True(CALVAVEX_Ads.IsInterstitialCached());
		CALVAVEX_Ads.CacheInterstitial(answers.Add);
		Assert.Equal(new[] { true }, answers);

		// Showing it uses up the cached interstitial.
		CALVAVEX_Ads.ShowInterstitial(false);
		Assert.False(CALVAVEX_Ads.IsInterstitialCached());
	}

	[Fact]
	public void ACachingFailureWithNoOtherWeightedProviderAnswersAndEndsTheChain()
	{
		// Admob and InMobi are the only weighted providers; the Android side reports them failed.
		InitAds(AdsUrl());
		CALVAVEX_Ads.ShowInterstitial(false);
		CALVAVEX_Ads.CacheInterstitial(answers.Add);
		CALVAVEX_Ads.CacheRewardVideo(answers.Add);
		EngineHost.UnitySendMessage("CALVAVEX_Ads_Android", "ChartboostInterstitialCacheFailed", "Default", "no fill");
		EngineHost.UnitySendMessage("CALVAVEX_Ads_Android", "ChartboostRewardVideoCacheFailed", "Default", "no fill");
		EngineHost.RunFrames(1);
		CALVAVEX_Ads.CacheInterstitial(answers.Add);
		CALVAVEX_Ads.CacheRewardVideo(answers.Add);
		// The first two requests get false once the failure messages and a frame have passed; the
		// two made afterwards get true.
		Assert.Equal(new[] { false, false, true, true }, answers);
	}

	[Fact]
	public void AnAndroidConfigLineKeepsTheGamesOwnAdsSwitch()
	{
		// The game's own off switch is set before Init, and the android: config answer leaves it
		// off.
		CALVAVEX_Ads.SetAdsEnabled(false);
		AnswerOnce("android:http://127.0.0.1/ads", out string url);
		Assert.True(InitAds(url));
		Assert.False(CALVAVEX_Ads.CanShowAds);
		CALVAVEX_Ads.SetAdsEnabled(true);
		Assert.True(CALVAVEX_Ads.CanShowAds);
	}

	[Fact]
	public void AdsWithoutAnAnsweringServerStillInitialiseOnDefaults()
	{
		CALVAVEXWrappersCore.LogLevel = LogLevel.ErrorsAndInitialisation;
		bool? connected = null;
		CALVAVEX_Ads.Init(Silent, true, AdIds, ok => connected = ok);
		// Before the first frame, both reward requests are refused at once.
		CALVAVEX_Ads.CacheRewardVideo(answers.Add);
		CALVAVEX_Ads.ShowRewardVideo(true, null, answers.Add);
		Assert.Equal(new[] { false, false }, answers);

		EngineHost.RunFrames(1);

		// On defaults the wrapper still reports connected but shows no ads: interstitials are
		// refused, while a reward video still completes.
		Assert.True(connected);
		Assert.True(CALVAVEX_Ads.IsInitialised);
		Assert.True(CALVAVEX_Ads.IsConnected);
		Assert.False(CALVAVEX_Ads.CanShowAds);
		Assert.False(Passes(false));
		int completed = 0;
		CALVAVEX_Ads.ShowRewardVideo(true, () => completed++);
		EngineHost.RunFrames(1);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void IapKeepsItsSkusAndRefusesWithoutAStoreConnection()
	{
		CALVAVEXWrappersCore.LogLevel = LogLevel.ErrorsAndInitialisation;
		// The duplicate SKU is accepted. With no store connection, purchase and restore both
		// answer false.
		CALVAVEX_IAP.Init("PUBLIC_KEY", new[] { "iap_remove_ads", "iap_remove_ads", "coins" });

		Assert.True(CALVAVEX_IAP.IsInitialised);
		Assert.False(CALVAVEX_IAP.IsConnected);
		Assert.False(CALVAVEX_IAP.IsProductPurchased("iap_remove_ads"));
		Assert.False(CALVAVEX_IAP.IsProductPurchased("unknown"));

		CALVAVEX_IAP.PurchaseProduct("coins", answers.Add);
		CALVAVEX_IAP.RestorePurchases(answers.Add);
		Assert.Equal(new[] { false, false }, answers);
	}

	/// <summary>What the Android side does when the player answers a native alert.</summary>
	static void Alert(string method, params object[] args)
	{
		// The frame lets the wrapper handle the message before the test checks the result.
		EngineHost.UnitySendMessage("CALVAVEX_Messages_Android", method, args);
		EngineHost.RunFrames(1);
	}

	static bool Rate(bool ignoreMax = false, bool ignoreRated = false, Action<CALVAVEX_Messages.RateResponse> response = null)
	{
		return CALVAVEX_Messages.ShowRateGameMessage("Rate", "Like it?", ignoreMax, ignoreRated, response);
	}

	[Fact]
	public void RatePromptsAreCountedCappedAndStopOnceRated()
	{
		CALVAVEX_Messages.maxRatingRequests = 3;
		var responses = new List<CALVAVEX_Messages.RateResponse>();

		// With a cap of 3, the fourth prompt is refused and not counted. ignoreMax shows one more,
		// bringing the stored count to 4.
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => Rate()).ToArray());
		Assert.True(Rate(true, false, responses.Add));
		Assert.Equal(4, PlayerPrefs.GetInt("CALVAVEX_Messages_RateCount"));

		// Once rated, prompts are refused unless ignoreRated is also set.
		Alert("AndroidReviewConfirmed");
		Assert.False(Rate(true));
		Assert.True(Rate(true, true, responses.Add));

		// After the later answer, ignoreMax alone shows the prompt again, and the two responses
		// arrive in this order.
		Alert("AndroidReviewLater");
		Assert.True(Rate(true));
		Assert.Equal(new[] { CALVAVEX_Messages.RateResponse.Rated, CALVAVEX_Messages.RateResponse.AskAgainLater }, responses);
	}

	[Fact]
	public void AlertAnswersReachTheDialogueOrMessageThatIsOpen()
	{
		int messageClosed = 0;
		// The Android side shows the alert and answers with its positive button on the next frame.
		CALVAVEX_Messages.ShowDialogue("Quit", "Sure?", "Yes", "No", answers.Add);
		// Two frames let the positive-button answer arrive, giving true.
		EngineHost.RunFrames(2);
		Assert.Equal(new[] { true }, answers);
		// Later alert answers still reach the open dialogue: a confirm labelled No and a cancel
		// both give false.
		Alert("AndroidAlertConfirmed", "No");
		Alert("AndroidAlertCancelled");
		Assert.Equal(new[] { true, false, false }, answers);

		// Once a message is open it takes the alert answers. Its close callback runs for the
		// automatic answer and again for the cancel, and the dialogue's list stays at three.
		CALVAVEX_Messages.ShowMessage("Purchase Failed", "Purchase could not be completed at this time", "Close", () => messageClosed++);
		EngineHost.RunFrames(2);
		Assert.Equal(1, messageClosed);
		Alert("AndroidAlertCancelled");
		Assert.Equal(2, messageClosed);
		Assert.Equal(3, answers.Count);
	}

	[Fact]
	public void ScoresSignInWithoutServicesLogsOutAtOnce()
	{
		int loggedOut = 0;
		// It is not connected before Init.
		Assert.False(CALVAVEX_ScoresAndAchievements.IsConnected());

		CALVAVEX_ScoresAndAchievements.Init();
		// Without services, Login leaves it disconnected, and Logout calls back at once.
		CALVAVEX_ScoresAndAchievements.Login();
		Assert.True(CALVAVEX_ScoresAndAchievements.IsInitialised);
		Assert.False(CALVAVEX_ScoresAndAchievements.IsConnected());

		CALVAVEX_ScoresAndAchievements.Logout(() => loggedOut++);
		Assert.Equal(1, loggedOut);
		Assert.False(CALVAVEX_ScoresAndAchievements.IsAchievementHidden("unknown"));
	}
}
