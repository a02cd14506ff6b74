using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own PlayerPrefs folder, frame 0 and the fixed
/// random seed.
/// </summary>
public abstract class TestBase : IDisposable
{
	protected readonly string dataPath;

	protected TestBase()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset(dataPath);
		// The ad wrapper keeps its caching clocks in statics; a new run of the game starts them
		// anew, and so does each test.
		foreach (string clock in new[] { "cachingInterstitials", "cachingRewardVideos" })
		{
			typeof(CALVAVEX_Ads).GetField(clock, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1000f);
		}
	}

	public virtual void Dispose()
	{
		EngineHost.Reset(dataPath);
		try
		{
			Directory.Delete(dataPath, true);
		}
		catch (IOException)
		{
		}
	}
}
