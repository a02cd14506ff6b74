/*
 * Builds the game scene and checks the game's helpers on top of the UI library: screen size from
 * the UI root, button placement, sprite adding, world-to-GUI mapping, button colour swaps, the
 * flying score and CmpColorTween. Values are compared exactly, so the asserted positions and
 * colours are the layout and colour rules themselves.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own UI helpers on top of the UI library: layout, button colours, flying score
/// sprites and colour tweens.
/// </summary>
public class UiTests : SceneTest
{
	[Fact]
	public void ButtonsAreLaidOutInEqualCellsOfTheScreenWidth()
	{
		LoadGame();
		UIRoot root = Main.guiManager.panelRoot.GetComponent<UIRoot>();
		// A 720-wide screen split into three equal 240-wide cells puts the cell centres at -240, 0
		// and 240. Settings sits left and customise right, both at the bottom row height.
		Assert.Equal(new Vector2(720, 1280), NGUI_Helper.GetScreenSize(root));

		Vector3 settings = Program.FindActive("spr_shezhi").transform.parent.localPosition;
		Vector3 customise = Program.FindActive("spr_pifu").transform.parent.localPosition;
		Assert.Equal(new Vector3(-240f, Config.ui_pos_bottom, 0f), settings);
		Assert.Equal(new Vector3(240f, Config.ui_pos_bottom, 0f), customise);

		GuiStateBase home = Main.guiManager.stateHome;
		Assert.Equal(new Vector3(100f, 200f, 0f), NGUI_Helper.AddSprite(home.gameObject, home.atlas, "ui_buttonSmall", new Vector2(100f, 200f)).transform.localPosition);
		Assert.Equal(new Vector3(100f, 200f, 0f), home.AddSprite("ui_buttonSmall", new Vector2(100f, 200f)).transform.localPosition);

		// The centre of the main camera's viewport maps to the GUI origin.
		Vector3 centre = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10f));
		Assert.Equal(Vector3.zero, NGUI_Helper.GetWorldPosViaWorldCamToGuiCam(root, Camera.main, centre));
	}

	[Fact]
	public void ASolidButtonsIconTakesThePressedColourExceptWhilePressed()
	{
		LoadGame();
		UIButtonOtherColor button = Program.FindActive("spr_shezhi").transform.parent.GetComponent<UIButtonOtherColor>();
		UISprite icon = Program.FindActive("spr_shezhi").GetComponent<UISprite>();
		Assert.Equal(Config.color_icons, icon.color);

		// Pressing gives the icon the button colour. With invertColors turned off, the Normal
		// state gives it that colour as well.
		button.SetState(UIButtonColor.State.Pressed, true);
		Assert.Equal(Config.color_buttons, icon.color);

		button.invertColors = false;
		button.SetState(UIButtonColor.State.Normal, true);
		Assert.Equal(Config.color_buttons, icon.color);
	}

	[Fact]
	public void AFlyingScoreFadesInHoldsAndFadesOutAlongItsPath()
	{
		PlayerPrefs.SetInt("first", 2);
		LoadGame();
		Main.guiManager.Goto("game");
		UiTweenUpScore flying = new UiTweenUpScore(Main.guiManager.stateGame, "ui_pad_score_1");
		flying.posLocalTarget = new Vector3(100f, 500f, 0f);

		// Alpha is checked at three points: 0.4 a short way in, 0.8 in the middle hold and 0 at
		// the end, where the sprite also sits at posLocalTarget.
		flying.tween = 0.025f;
		Assert.Equal(0.4f, flying.sprite.alpha, 3);
		flying.tween = 0.5f;
		Assert.Equal(0.8f, flying.sprite.alpha, 3);
		flying.tween = 1f;
		Assert.Equal(0f, flying.sprite.alpha, 3);
		Assert.Equal(flying.posLocalTarget, flying.sprite.transform.localPosition);
	}

	[Fact]
	public void AColourTweenFadesItsMaterialsAndCallsBackOnce()
	{
		GameObject go = new GameObject("walls");
		GameObject child = new GameObject("wall");
		child.transform.parent = go.transform;
		child.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Tint"));
		CmpColorTween tween = go.AddComponent<CmpColorTween>();
		tween.Init();
		int done = 0;

		// A 0.25-second fade, run for 0.5 seconds, ends at alpha 0 and calls back exactly once.
		tween.FadeToAlpha(0f, 0.25f, () => done++);
		EngineHost.RunSeconds(0.5f);

		Assert.Equal(1, done);
		Assert.Equal(0f, child.GetComponent<MeshRenderer>().sharedMaterial.color.a);

		tween.color = Color.blue;
		// The flash shows a different colour shortly after it starts, then returns to the tween's
		// colour, blue, within half a second.
		tween.FlashColor(Color.red, 1);
		EngineHost.RunSeconds(0.05f);
		Assert.NotEqual(Color.blue, child.GetComponent<MeshRenderer>().sharedMaterial.color);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(Color.blue, child.GetComponent<MeshRenderer>().sharedMaterial.color);
	}
}
