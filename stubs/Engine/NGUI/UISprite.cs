// Stand-in for NGUI's UISprite: a plain replacement written for this project from the game's scripts.
// It keeps the atlas and the sprite's name beside the widget state; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;

	private string mSpriteName = string.Empty;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? string.Empty; }
	}
}
