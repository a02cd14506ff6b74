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
