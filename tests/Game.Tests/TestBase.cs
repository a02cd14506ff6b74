using System;
using System.IO;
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
