using UnityEngine;

/// <summary>
/// Builds the scenes with the example's own builder, as the example does.
/// </summary>
public abstract class SceneTest : TestBase
{
	protected SceneTest(string serverUrl = "http://127.0.0.1:9")
	{
		Scenes.Register(serverUrl);
	}

	protected void LoadGame()
	{
		EngineHost.LoadScene(Scenes.Game);
		EngineHost.RunFrames(2);
	}

	protected static string State
	{
		get { return Main.guiManager.stateCurrent.id; }
	}

	protected static void Click(string name)
	{
		Program.Run("click " + name, System.IO.TextWriter.Null);
	}

	protected static void Send(string line)
	{
		Program.Run("send " + line, System.IO.TextWriter.Null);
	}

	protected static bool Shows(string text)
	{
		return Program.Show().Exists(line => line.Contains(text));
	}
}

public abstract class RunTest : SceneTest
{
	protected RunTest(string serverUrl = "http://127.0.0.1:9") : base(serverUrl)
	{
	}

	/// <summary>
	/// Past the first-play guide, from home into a run, ready to shoot.
	/// </summary>
	protected void StartRun()
	{
		PlayerPrefs.SetInt("first", 2);
		LoadGame();
		Click("spr_ui_buttonLarge_bkg");
		EngineHost.RunSeconds(0.6f);
	}

	/// <summary>
	/// Taps and runs until the ball lands on the next pad; false when it did not.
	/// </summary>
	protected bool ShootToNextPad()
	{
		int step = CmpBall.padLastTouched.idxStep;
		Program.Run("tap", System.IO.TextWriter.Null);
		return EngineHost.RunUntil(() => CmpBall.padLastTouched.idxStep > step || Main.ball.isKilled, 120) && !Main.ball.isKilled;
	}

	/// <summary>
	/// Stays on the pad until its timer runs out and the revive prompt shows.
	/// </summary>
	protected void WaitForKill()
	{
		EngineHost.RunUntil(() => Main.ball.isKilled, 600);
	}
}
