// Stand-in for Unity's runtime services (Time, Input, Screen, Application, Debug, PlayerPrefs,
// Resources, LayerMask and the inspector attributes): a plain replacement driven by EngineHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = Mathf.Max(0f, value); }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : EngineHost.FrameTime * scale; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineHost.FrameTime; }
		}

		internal static void BeginFrame()
		{
			frameCount++;
			time += EngineHost.FrameTime * scale;
			unscaledTime += EngineHost.FrameTime;
			// Unity's realtimeSinceStartup follows the real clock; here it only adds the host's
			// frame time, so it runs at the same pace as unscaledTime.
			realtimeSinceStartup += EngineHost.FrameTime;
		}

		internal static void Reset()
		{
			scale = 1f;
			time = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			inFixedStep = false;
		}
	}

	public enum TouchPhase
	{
		Began,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Menu = 319,
		Mouse0 = 323
	}

	/// <summary>
	/// Input fed by the host: a tap is a touch that begins on one frame and ends on the next (the
	/// mouse button comes up as it ends), a swipe the same ending elsewhere; a key goes down for one
	/// frame.
	/// </summary>
	public static class Input
	{
		static readonly Queue<KeyValuePair<Vector2, Vector2>> pendingTaps = new Queue<KeyValuePair<Vector2, Vector2>>();
		static readonly Queue<KeyCode> pendingKeys = new Queue<KeyCode>();
		static readonly List<Touch> current = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Vector2? endingTouch;
		static bool mouseUp;

		public static void Tap(Vector2 screenPosition)
		{
			Swipe(screenPosition, screenPosition);
		}

		public static void Swipe(Vector2 from, Vector2 to)
		{
			pendingTaps.Enqueue(new KeyValuePair<Vector2, Vector2>(from, to));
		}

		public static void PressKey(KeyCode key)
		{
			pendingKeys.Enqueue(key);
		}

		internal static void Reset()
		{
			pendingTaps.Clear();
			pendingKeys.Clear();
			current.Clear();
			keysDown.Clear();
			endingTouch = null;
			mouseUp = false;
		}

		internal static void BeginFrame()
		{
			current.Clear();
			mouseUp = false;
			if (endingTouch.HasValue)
			{
				current.Add(new Touch { position = endingTouch.Value, phase = TouchPhase.Ended });
				mouseUp = true;
				endingTouch = null;
			}
			else if (pendingTaps.Count > 0)
			{
				KeyValuePair<Vector2, Vector2> p = pendingTaps.Dequeue();
				current.Add(new Touch { position = p.Key, phase = TouchPhase.Began });
				endingTouch = p.Value;
			}
			if (pendingKeys.Count > 0)
			{
				keysDown.Add(pendingKeys.Dequeue());
			}
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
		}

		public static int touchCount
		{
			get { return current.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonUp(int button)
		{
			// Only button 0 is tracked; any other button number gives false, whereas Unity also
			// reports the right and middle buttons.
			return button == 0 && mouseUp;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and height are read-only and come from the device; here they are
		/// settable and start at a fixed 720 by 1280.
		/// </summary>
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform
		{
			// Always Android, whatever the machine actually runs on.
			get { return RuntimePlatform.Android; }
		}

		public static string persistentDataPath { get; private set; } = System.IO.Path.GetTempPath();

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void SetDataPath(string path)
		{
			Directory.CreateDirectory(path);
			persistentDataPath = path;
			PlayerPrefs.Load();
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return EngineHost.RequestScene(name);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}

		/// <summary>
		/// Nothing is drawn here, so the capture is a blank screen-sized PNG, written relative to
		/// persistentDataPath as on Android.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			Texture2D blank = new Texture2D(Screen.width, Screen.height);
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, blank.EncodeToPNG());
		}

		internal static void Report(string message, LogType type)
		{
			// The stack trace passed to listeners is always empty, whereas Unity supplies it for
			// errors and exceptions.
			logMessageReceived?.Invoke(message, string.Empty, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Write(exception.ToString(), LogType.Exception);
		}

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Report(text, type);
		}
	}

	/// <summary>
	/// Kept in memory and written as JSON to a file under persistentDataPath on Save (and on quit).
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static bool dirty;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			dirty = false;
			if (!File.Exists(FilePath))
			{
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement v = p.Value.GetProperty("v");
					switch (p.Value.GetProperty("t").GetString())
					{
						case "i":
							values[p.Name] = v.GetInt32();
							break;
						case "f":
							values[p.Name] = v.GetSingle();
							break;
						default:
							values[p.Name] = v.GetString();
							break;
					}
				}
			}
		}

		public static void Save()
		{
			if (!dirty)
			{
				return;
			}
			Dictionary<string, object> file = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string t = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				file[pair.Key] = new Dictionary<string, object> { { "t", t }, { "v", pair.Value } };
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
			dirty = false;
		}

		static void Set(string key, object value)
		{
			object old;
			if (values.TryGetValue(key, out old) && Equals(old, value))
			{
				return;
			}
			values[key] = value;
			dirty = true;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
			dirty = true;
		}
	}

	/// <summary>
	/// Loads assets from the Resources folder next to the program; the asset type comes from the
	/// file's extension (.wav audio, .png texture). A missing file gives null.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			foreach (string ext in new[] { ".wav", ".png", ".jpg", ".txt" })
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
				{
					Object asset = LoadFile(file);
					return type.IsInstanceOfType(asset) ? asset : null;
				}
			}
			return null;
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			List<T> found = new List<T>();
			string dir = Path.Combine(Root, folder);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					if (LoadFile(file) is T t)
					{
						found.Add(t);
					}
				}
			}
			return found.ToArray();
		}

		static Object LoadFile(string file)
		{
			Object asset;
			if (cache.TryGetValue(file, out asset))
			{
				return asset;
			}
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".wav":
					asset = AudioClip.FromWav(name, File.ReadAllBytes(file));
					break;
				case ".png":
				case ".jpg":
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(file));
					tex.name = name;
					asset = tex;
					break;
				default:
					// The TextAsset here has no text or bytes, unlike Unity's, so the file's
					// content is never read.
					asset = new TextAsset { name = name };
					break;
			}
			cache[file] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// The operation completes at once and frees nothing; the cache keeps every asset
			// loaded so far, unlike Unity, which unloads assets no longer referenced.
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	public class TextAsset : Object
	{
	}

	public struct LayerMask
	{
		/// <summary>
		/// Unity also has built-in layers such as TransparentFX, Ignore Raycast and Water; here
		/// only Default and UI are known until DefineLayer adds more, and any other name gives -1.
		/// </summary>
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };

		/// <summary>
		/// The host fills the table of layer names, as the project's tag manager would.
		/// </summary>
		public static void DefineLayer(string name, int layer)
		{
			layers[name] = layer;
		}

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
