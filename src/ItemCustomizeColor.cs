/*
 * Builds one shop button that either previews a colour theme or shows its price. The constructor
 * creates a new GameObject under the given parent and stacks the button's parts on it: a selection
 * outline, a background, a pad disc, one ring segment per wall colour, a ball dot, a collider, a
 * price label, and a UIButton wired to the click delegate. The state setter then switches between
 * showing the theme preview and showing the price. FadeAlpha tweens the ring segments' alpha, and
 * SetBouncing starts or toggles a looping scale pulse.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class ItemCustomizeColor
{
	/// <summary>
	/// These radii share one unit, and each child's scale is radius / r_outside relative to the
	/// full button sprite: the pad gets (36 + 2) / 80 = 0.475 and the ball gets 15 / 80 = 0.1875.
	/// </summary>
	private const float r_outside = 80f;
	private const float r_colors = 55f;
	private const float r_pad = 36f;
	private const float r_ball = 15f;
	private const float r_outline = 4f;

	UISprite sprSelected;
	UISprite sprBkg;
	UISprite sprPad;
	UISprite sprBall;
	CmpRenderCircle[] sprColorCycle;
	UILabel txtCost;
	DBTypes.Colors color;

	public GameObject gameObject;
	GuiStateCustomise.eCollectableType _state = GuiStateCustomise.eCollectableType.available;

	public ItemCustomizeColor(GuiStateCustomise guiState, Transform transformParent, UIAtlas atlas, UIFont font, int idx, bool isRenderOnTop, UIEventListener.VoidDelegate OnClick)
	{
		gameObject = new GameObject("C" + idx);
		gameObject.layer = transformParent.gameObject.layer;
		gameObject.transform.parent = transformParent;
		this.color = DB.colors[idx];

		//Selection
		sprSelected = NGUI_Helper.AddSprite(gameObject, atlas, "ui_buttonSmall");
		sprSelected.color = Config.color_icons;
		sprSelected.name = "sprSelected";
		// The outline sprite sits under the background at (80 + 4) / 80 = 1.05 scale, so only a
		// thin rim shows around it.
		sprSelected.transform.localScale = Vector3.one * (r_outside + r_outline) / r_outside;

		sprBkg = NGUI_Helper.AddSprite(gameObject, atlas, "ui_buttonSmall");
		sprBkg.color = this.color.bkg;
		sprBkg.name = "sprBkg";

		//Pad
		sprPad = NGUI_Helper.AddSprite(gameObject, atlas, "ui_buttonSmall");
		sprPad.color = this.color.bkgPad;
		sprPad.name = "sprPad";
		sprPad.transform.localScale = Vector3.one * (r_pad + 2f) / r_outside;

		//Colors
		var colors = color.walls.Split(new string[] { "," }, StringSplitOptions.None);
		int total = colors.Length;
		sprColorCycle = new CmpRenderCircle[total];

		for (int a = 0; a < total; a++)
		{
			// This local shadows the field, which is why the theme is reached through this.color
			// elsewhere; spaces are removed before the entry is parsed.
			Color color = ToolsColor.HexToColor_24bit(colors[a].Replace(" ", string.Empty));

			GameObject go = new GameObject("go");
			go.transform.parent = gameObject.transform;
			go.transform.localPosition = Vector3.zero;

			// Every segment gets its own new material, built from tintTop when isRenderOnTop is
			// set and from tint otherwise.
			Material mat = new Material(isRenderOnTop ? Main.instance.tintTop : Main.instance.tint);
			var rc = CmpRenderCircle.Create(go.transform, r_pad, r_colors, 1f / total, mat);
			rc.gameObject.transform.localPosition = Vector3.forward * -2f;
			rc.gameObject.layer = transformParent.gameObject.layer;
			// Segments start at alpha 0 and stay invisible until FadeAlpha raises it.
			rc.material.color = new Color(color.r, color.g, color.b, 0f);
			rc.gameObject.transform.localEulerAngles = new Vector3(-90f, 0f);
			// Each holder is turned by a * 360 / total degrees, so segments tile the circle; with
			// three colours they sit at 0, 120 and 240 degrees.
			float eulerVal = a * (360f / total);
			go.transform.localEulerAngles = new Vector3(0f, 0f, eulerVal);

			sprColorCycle[a] = rc;

		}


		//Ball
		sprBall = NGUI_Helper.AddSprite(gameObject, atlas, "ui_buttonSmall");
		sprBall.color = this.color.ball;
		sprBall.name = "sprBall";
		sprBall.transform.localScale = Vector3.one * r_ball / r_outside;

		NGUITools.AddWidgetCollider(gameObject);
		Vector3 scaleCollider = gameObject.GetComponent<BoxCollider>().size;
		// Only the collider's depth is changed, to 32; the x and y size from AddWidgetCollider are
		// kept.
		gameObject.GetComponent<BoxCollider>().size = new Vector3(scaleCollider.x, scaleCollider.y, 32);

		txtCost = NGUI_Helper.AddText(gameObject, font);
		txtCost.text = string.Empty;
		txtCost.fontSize = 40;
		// The label's depth is raised by 5 so the price draws above the sprites.
		txtCost.depth += 5;
		txtCost.color = Config.color_icons;
		txtCost.transform.localPosition = Vector3.up * 5;
		txtCost.gameObject.AddComponent<CmpCoinAnimator>();

		var btn = gameObject.AddComponent<UIButton>();
		UIEventListener.Get(btn.gameObject).onClick += OnClick;
		btn.disabledColor = Color.white;
	}

	public GuiStateCustomise.eCollectableType state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			// Owned and selected show the theme preview; any other state hides the pad, ball and
			// ring and shows the price instead, at half alpha when unaffordable.
			if (value == GuiStateCustomise.eCollectableType.aquired || value == GuiStateCustomise.eCollectableType.selected)
			{
				
				sprBkg.color = this.color.bkg;
				sprPad.enabled = sprBall.enabled = true;
				foreach (CmpRenderCircle rc in sprColorCycle)
                {
					rc.GetComponent<Renderer>().enabled = true;
                }
				txtCost.text = string.Empty;
			}
			else
			{
				sprBkg.color = Config.color_buttons;
				sprPad.enabled = sprBall.enabled = false;
				foreach (CmpRenderCircle rc in sprColorCycle)
				{
					rc.GetComponent<Renderer>().enabled = false;
				}
				txtCost.color = Config.color_icons;
				// The price is read from DB.prices at the current Statistics.priceIdx and is
				// prefixed with "*".
				txtCost.text = "*" + DB.prices[Statistics.priceIdx].cost.ToString();
				txtCost.alpha = value == GuiStateCustomise.eCollectableType.available ? 1 : 0.5f;
			}

			if (value == GuiStateCustomise.eCollectableType.selected)
			{
				// A selected button gets a thicker outline at (80 + 16) / 80 = 1.2, against 1.05
				// for the other states.
				sprSelected.transform.localScale = Vector3.one * (r_outside + r_outline * 4) / r_outside;
			}
			else
			{
				sprSelected.transform.localScale = Vector3.one * (r_outside + r_outline) / r_outside;
			}

			sprSelected.color = Config.color_buttons;
		}
	}

	/// <summary>
	/// Keeps each segment's RGB, sets its alpha to A at once, then tweens the alpha to B over time.
	/// It works on the renderer's sharedMaterial.
	/// </summary>
	public void FadeAlpha(float A, float B, float time)
	{
        foreach(CmpRenderCircle rc in sprColorCycle)
        {
			Color tempColor = rc.GetComponent<Renderer>().sharedMaterial.color;
			Color colorA = new Color(tempColor.r, tempColor.g, tempColor.b, A);
			Color colorB = new Color(tempColor.r, tempColor.g, tempColor.b, B);
			rc.GetComponent<Renderer>().sharedMaterial.color = colorA;
			rc.GetComponent<Renderer>().sharedMaterial.DOColor(colorB, time);
		}
	}

	Tween bouncingTween;
	/// <summary>
	/// The tween is created on the first call with true; a false before that does nothing. Later
	/// calls only pause or resume that tween. SetUpdate(true) makes it run regardless of
	/// Time.timeScale, and SetLoops(-1) repeats it endlessly.
	/// </summary>
	public void SetBouncing(bool bounce)
	{
		if (bouncingTween == null)
		{
			if (bounce)
			{
				bouncingTween = gameObject.transform.DOScale(0.95f, 1f).SetEase(Ease.OutElastic).SetUpdate(true).SetLoops(-1);
			}
		}
		else
		{
			if (bounce)
			{
				bouncingTween.Play();
			}
			else
			{				
				bouncingTween.Pause();
			}
		}
	}

}
