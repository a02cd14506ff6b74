/*
 * Checks the heart stock held by Hearttimer: it starts at 5, and each lost heart stores a refill
 * time three minutes ahead. Those times are kept as a comma-separated list of DateTime ticks in
 * the "HeartReloadTimes" preference. The tests check how saved times that have passed give hearts
 * back on the first frame, how a list that does not fit the heart count is rebuilt, and the floor
 * at zero and the unlimited purchase.
 */
using System;
using UnityEngine;
using Xunit;

public class HearttimerTests : TestBase
{
	static Hearttimer Create()
	{
		return new GameObject("Hearttimer").AddComponent<Hearttimer>();
	}

	[Fact]
	public void LosingAHeartSchedulesItsReturnInThreeMinutes()
	{
		Hearttimer hearts = Create();
		Assert.Equal(5, hearts.Heart);

		hearts.DecreaseHeart();
		EngineHost.RunFrames(1);

		Assert.Equal(4, hearts.Heart);
		// The next refill is 170 to 180 s away, allowing for the time the test itself takes.
		Assert.InRange(hearts.NextHeartLevel.TotalSeconds, 170, 180);
		Assert.Equal(4, PlayerPrefs.GetInt("Heart"));
		Assert.Single(PlayerPrefs.GetString("HeartReloadTimes").Split(','));
	}

	[Fact]
	public void HeartsComeBackForEveryRefillTimeThatHasPassed()
	{
		// One refill fell due 4 minutes ago and the other is 2 minutes away. So 3 hearts become 4,
		// and the next heart comes in about 120 s.
		long past = (DateTime.Now - TimeSpan.FromMinutes(4)).Ticks;
		long future = (DateTime.Now + TimeSpan.FromMinutes(2)).Ticks;
		PlayerPrefs.SetInt("Heart", 3);
		PlayerPrefs.SetString("HeartReloadTimes", past + "," + future);

		Hearttimer hearts = Create();
		EngineHost.RunFrames(1);

		Assert.Equal(4, hearts.Heart);
		Assert.InRange(hearts.NextHeartLevel.TotalSeconds, 100, 120);
	}

	[Fact]
	public void AMismatchedScheduleIsRebuiltFromNow()
	{
		PlayerPrefs.SetInt("Heart", 2);
		PlayerPrefs.SetString("HeartReloadTimes", string.Empty);

		Hearttimer hearts = Create();
		EngineHost.RunFrames(1);

		Assert.Equal(2, hearts.Heart);
		// Two hearts are 3 short of 5, and the rebuilt schedule has 3 entries, one for each
		// missing heart.
		Assert.Equal(3, PlayerPrefs.GetString("HeartReloadTimes").Split(',').Length);
	}

	[Fact]
	public void NoHeartIsLostAtZeroAndNoneAfterBuyingUnlimited()
	{
		PlayerPrefs.SetInt("Heart", 0);
		Hearttimer hearts = Create();
		hearts.DecreaseHeart();
		Assert.Equal(0, hearts.Heart);

		hearts.BuyHeart();
		hearts.DecreaseHeart();
		hearts.IncreseHeart(3);
		// Once unlimited hearts are bought, the count reads 5 however many hearts are taken or
		// added, and "wuxian" is saved as 1.
		Assert.Equal(5, hearts.Heart);
		Assert.Equal(1, PlayerPrefs.GetInt("wuxian"));
	}

	[Fact]
	public void GainedHeartsDropPendingRefills()
	{
		Hearttimer hearts = Create();
		hearts.DecreaseHeart();
		hearts.DecreaseHeart();
		// Two losses leave 3 hearts with two refills pending. Gaining one heart back gives 4
		// hearts, and one pending refill is dropped.
		hearts.IncreseHeart(1);
		hearts.Saves();

		Assert.Equal(4, hearts.Heart);
		Assert.Single(PlayerPrefs.GetString("HeartReloadTimes").Split(','));
	}
}
