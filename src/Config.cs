/*
 * Current theme colours and the fixed layout and game values. The colours start as theme 0's and
 * SetColor replaces them and pushes them to the scene. The purchase flags live in PlayerPrefs.
 */
using UnityEngine;

public static class Config
{
	public static Color     color_background    = DB.colors[0].bkg;
	public static Color     color_pads          = DB.colors[0].bkgPad;
	public static Color     color_points        = DB.colors[0].points;
	public static Color     color_ball          = DB.colors[0].ball;
	public static Color[]   color_walls         = ParseWalls(DB.colors[0].walls);
	public static Color     color_fonts         = DB.colors[0].fonts;
	public static Color     color_logo          = DB.colors[0].logo;
	public static Color     color_buttons       = DB.colors[0].buttons;
	public static Color     color_icons         = DB.colors[0].icons;

	public static Color     color_flash_hurt    = Color.red;

	/// <summary>
	/// Height in UI units of the strip kept free for the banner ad.
	/// </summary>
	public static int       adHeight            = 100;
	/// <summary>
	/// Height of the bottom button row, in UI units of a 1280-high screen centred at 0.
	/// </summary>
	public static float     ui_pos_bottom       = -480f;
	public static float     backgroundAlpha     = 0.9f;
	/// <summary>
	/// Coins paid for watching a reward video.
	/// </summary>
	public static int       rewardForAd         = 2;
	public static float     game_wall_thickness = 0.5f;
	public static bool      isDebug             = false;

	public static bool showAds
	{
		get { return !removeAdsPurchased; }
	}

	public static bool removeAdsPurchased
	{
		get { return PlayerPrefs.GetInt("removeAdsPurchased", 0) == 1; }
		set { PlayerPrefs.SetInt("removeAdsPurchased", value ? 1 : 0); }
	}

	public static bool ultimateRewardUnlocked
	{
		get { return PlayerPrefs.GetInt("ultimateRewardUnlocked", 0) == 1; }
		set { PlayerPrefs.SetInt("ultimateRewardUnlocked", value ? 1 : 0); }
	}

	public static void SetColor(DBTypes.Colors data)
	{
		color_background = data.bkg;
		color_pads = data.bkgPad;
		color_points = data.points;
		color_ball = data.ball;
		color_walls = ParseWalls(data.walls);
		color_fonts = data.fonts;
		color_logo = data.logo;
		color_buttons = data.buttons;
		color_icons = data.icons;

		Main.instance.SetBackgroundColor(color_background);
		Main.ball.SetColor(color_ball);
		Main.ball.SetColorBackground(color_background);
		Main.camera.SetGridColor(data.grid);
	}

	/// <summary>
	/// The walls column holds comma-separated hex colours such as "f7d408, 3ed7f7".
	/// </summary>
	private static Color[] ParseWalls(string walls)
	{
		string[] hexes = walls.Replace(" ", string.Empty).Split(',');
		Color[] colors = new Color[hexes.Length];
		for (int i = 0; i < hexes.Length; i++)
		{
			colors[i] = ToolsColor.HexToColor_24bit(hexes[i]);
		}
		return colors;
	}
}
