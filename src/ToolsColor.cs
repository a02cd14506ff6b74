using UnityEngine;
using System.Globalization;

public class ToolsColor
{
	/// <summary>
	/// Reads six hex digits, "rrggbb" without a leading #, into an opaque colour; e.g. "ff0000" gives
	/// red.
	/// </summary>
	public static Color HexToColor_24bit(string hex)
	{
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}
}
