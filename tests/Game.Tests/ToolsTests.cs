/*
 * Checks helpers directly, with no scene: time and digit formatting, the scaled coin store, and
 * ObjectPool's size cap, reuse and reset.
 */
using UnityEngine;
using Xunit;

public class ToolsTests : TestBase
{
	[Fact]
	public void FormatTimeGivesMinutesSecondsAndHundredths()
	{
		// 75.5 seconds reads as 01 minutes and 15 seconds. MakeDigits pads to at least the given
		// width, so 123 keeps all three digits.
		Assert.Equal("01:15:49", ToolsFormat.FormatTime(75.5f));
		Assert.Equal("00:00:00", ToolsFormat.FormatTime(0f));
		Assert.Equal("123", ToolsFormat.MakeDigits(123, 2));
	}

	[Fact]
	public void CoinAmountsAreStoredScaledAndShownDigitByDigit()
	{
		// 7 is stored as 74245 and maps back to 7. Adding 3 to the kept value gives 104245, which
		// totalCoins shows as 10 with a space before each digit.
		int stored = coinpl.KeepLockNumber(7);
		Assert.Equal(74245, stored);
		Assert.Equal(7, coinpl.ToReallyNumber(stored));
		Assert.Equal(104245, coinpl.AddToLockNumber(3));
		Assert.Equal(" 1 0", coinpl.totalCoins);
		Assert.Equal(" 1 2 3", coinpl.Translate(coinpl.SwitchToLockNumber(123)));
	}

	class Item : ISession
	{
		public int inits;
		public int resets;
		public void Init() { inits++; }
		public void Reset() { resets++; }
	}

	[Fact]
	public void PoolCreatesUpToItsSizeAndReusesFreedItems()
	{
		// Size 2, so a third Get returns null. Freeing a twice still resets it only once, and
		// after FreeAll the pool builds two new items again.
		var pool = new ObjectPool<Item>(2, () => new Item());
		Item a = pool.Get();
		Item b = pool.Get();
		Assert.Null(pool.Get());
		Assert.Equal(1, a.inits);

		pool.Free(a);
		pool.Free(a);
		Assert.Same(a, pool.Get());
		Assert.Equal(1, a.resets);

		pool.FreeAll();
		Assert.Empty(pool.items);
		Assert.NotNull(pool.Get());
		Assert.NotNull(pool.Get());
		Assert.Null(pool.Get());
	}

	[Fact]
	public void PoolWithoutAFactoryBuildsItsItems()
	{
		Assert.Equal(1, new ObjectPool<Item>(1).Get().inits);
	}
}
