// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle) and for UnityEngine.UI.Text
// and RawImage: a plain replacement that draws nothing but keeps what OnGUI put on screen, so the
// host can show it, and answers GUI.Button with true on the frame the host clicked that label.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle
	{
		Normal,
		Bold
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static readonly List<string> drawing = new List<string>();
		static readonly HashSet<string> clickedNow = new HashSet<string>();
		static readonly HashSet<string> clickNext = new HashSet<string>();

		/// <summary>
		/// The texts that OnGUI drew in the last frame.
		/// </summary>
		public static IReadOnlyList<string> Shown { get; private set; } = new List<string>();

		/// <summary>
		/// How many textures OnGUI drew in the last frame.
		/// </summary>
		public static int TexturesShown { get; private set; }

		static int textures;

		/// <summary>
		/// The host clicks a GUI button by its label; GUI.Button answers true on the next frame.
		/// </summary>
		public static void Click(string label)
		{
			clickNext.Add(label);
		}

		internal static void Reset()
		{
			drawing.Clear();
			clickedNow.Clear();
			clickNext.Clear();
			Shown = new List<string>();
			color = Color.white;
			matrix = Matrix4x4.identity;
		}

		internal static void BeginFrame()
		{
			drawing.Clear();
			textures = 0;
			clickedNow.Clear();
			clickedNow.UnionWith(clickNext);
			clickNext.Clear();
		}

		internal static void EndFrame()
		{
			Shown = drawing.ToArray();
			TexturesShown = textures;
		}

		internal static void Text(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				drawing.Add(text);
			}
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			textures++;
		}

		public static bool Button(Rect position, string text)
		{
			Text(text);
			return clickedNow.Contains(text);
		}
	}

	public static class GUILayout
	{
		public static void Space(float pixels)
		{
		}

		public static string TextArea(string text)
		{
			GUI.Text(text);
			return text;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}
}
