// The host's main loop: starts the config server stand-in, loads the first scene and runs the
// commands typed on standard input (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = Scenes.Splash;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dash-example");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--scene")
			{
				scene = args[i + 1];
			}
			else if (args[i] == "--data")
			{
				data = args[i + 1];
			}
		}
		using (ConfigServer server = ConfigServer.Start())
		{
			EngineHost.Reset(data);
			Scenes.Register(server.BaseUrl);
			EngineHost.LoadScene(scene);
			EngineHost.RunFrames(1);
			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (!Run(line, Console.Out))
				{
					break;
				}
			}
			EngineHost.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}
		return 0;
	}

	// What only a paid purchase reaches (through Shopping.buysuccess).
	static readonly string[] PaidOnly = { "buysuccess", "BuyHeart", "buyheart" };

	/// <summary>
	/// Runs one command; false on quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
			case "wait":
				EngineHost.RunSeconds(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
				break;
			case "tap":
				Vector2 at = words.Length > 2
					? new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture))
					: new Vector2(Screen.width / 2f, Screen.height / 2f);
				Input.Tap(at);
				EngineHost.RunFrames(2);
				break;
			case "click":
				string name = string.Join(" ", words.Skip(1));
				GameObject target = FindActive(name);
				output.WriteLine(target != null && UICamera.Tap(target) ? "clicked " + target.name : "nothing to click: " + name);
				EngineHost.RunFrames(1);
				break;
			case "send":
				GameObject receiver = words.Length > 2 ? GameObject.Find(words[1]) : null;
				if (receiver == null)
				{
					output.WriteLine("no object " + (words.Length > 1 ? words[1] : string.Empty));
					break;
				}
				if (PaidOnly.Contains(words[2]))
				{
					// Only the payment side may say a purchase was paid, and it never does here.
					output.WriteLine("refused: purchases are answered by the payment side");
					break;
				}
				// A uGUI button can only call a public method.
				if (!receiver.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethods().Any(m => m.Name == words[2])))
				{
					output.WriteLine("no public method " + words[2] + " on " + words[1]);
					break;
				}
				receiver.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				EngineHost.RunFrames(1);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				EngineHost.RunFrames(1);
				break;
			case "show":
				foreach (string shown in Show())
				{
					output.WriteLine(shown);
				}
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// The first active object with that name, or at that path ("A/B", a suffix of its path).
	/// </summary>
	public static GameObject FindActive(string nameOrPath)
	{
		foreach (GameObject go in EngineHost.AllSceneObjects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			string path = PathOf(go.transform);
			if (go.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath))
			{
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// The shortest name or path suffix that click finds the button by, from the button or its icon.
	/// </summary>
	static string ClickName(GameObject button)
	{
		string[][] paths = button.GetComponentsInChildren<Transform>().Select(t => PathOf(t).Split('/')).ToArray();
		for (int length = 1; length <= paths.Max(parts => parts.Length); length++)
		{
			foreach (string[] parts in paths)
			{
				string path = string.Join("/", parts.Skip(Math.Max(0, parts.Length - length)));
				if (UICamera.Pressable(FindActive(path)) == button)
				{
					return path;
				}
			}
		}
		return button.name;
	}

	static string PathOf(Transform t)
	{
		string path = t.name;
		for (t = t.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	/// <summary>
	/// The current GUI state id and every active, enabled label's text (NGUI labels faded out to
	/// nothing, or on a panel that is off, are not shown).
	/// </summary>
	public static List<string> Show()
	{
		List<string> lines = new List<string>();
		if (EngineHost.CurrentScene == Scenes.Game && global::Main.guiManager != null && global::Main.guiManager.stateCurrent != null)
		{
			lines.Add("state: " + global::Main.guiManager.stateCurrent.id);
		}
		else
		{
			lines.Add("scene: " + EngineHost.CurrentScene);
		}
		foreach (GameObject go in EngineHost.AllSceneObjects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				UIPanel panel = go.GetComponentInParent<UIPanel>();
				bool drawn = panel == null || (panel.enabled && panel.alpha > 0.01f);
				if (drawn && label.enabled && label.alpha > 0.01f && !string.IsNullOrEmpty(label.text))
				{
					lines.Add("label " + go.name + ": " + label.text.Replace("\n", "\\n"));
				}
			}
			foreach (Text text in go.GetComponents<Text>())
			{
				if (text.enabled && !string.IsNullOrWhiteSpace(text.text))
				{
					lines.Add("text " + go.name + ": " + text.text.Replace("\n", "\\n").Trim());
				}
			}
		}
		if (Shopping.instance != null)
		{
			Shopping shop = Shopping.instance;
			foreach (GameObject panel in new[] { shop.relives, shop.relivesshop, shop.shoppingimage, shop.imagenew, shop.imagetilitanchuang })
			{
				if (panel.activeInHierarchy)
				{
					lines.Add("panel " + panel.name);
				}
			}
		}
		foreach (GameObject go in EngineHost.AllSceneObjects)
		{
			if (go.GetComponent<UIEventListener>() != null && UICamera.Pressable(go) == go)
			{
				// The first sprite below the button is its icon; a plain sprite button is its own.
				UISprite icon = go.GetComponentsInChildren<UISprite>().Take(2).LastOrDefault();
				lines.Add("button " + ClickName(go) + (icon != null ? " (icon " + icon.spriteName + ")" : string.Empty));
			}
		}
		foreach (string gui in GUI.Shown)
		{
			lines.Add("gui: " + gui);
		}
		return lines;
	}
}
