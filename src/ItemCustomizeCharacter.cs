/*
 * Builds one grid cell for a character or for the colors button: an outline sprite behind a
 * background sprite, an instance of a 3D character prefab with its own material copy, a cost
 * label, a collider and a button. The state setter drives the visuals. Owned and selected states
 * show the character and hide the cost, while the other states hide the character and show the
 * current price, at half alpha when it is unaffordable. SetBouncing creates a looping scale tween
 * on first use and afterwards only pauses or resumes it. FadeAlpha tweens the material's alpha.
 */
using UnityEngine;
using DG.Tweening;
using DBTypes;

public class ItemCustomizeCharacter
{
	/// <summary>
	/// Serves as the divisor for the outline scale: 84/80 = 1.05 normally and 96/80 = 1.2 when
	/// selected.
	/// </summary>
	const float r_outside = 80f;
	const float r_outline = 4f;
	
	UISprite sprSelected;
	UISprite sprBkg;

	Material materialCharacter;
	Renderer characterRenderer;

	Characters character;
	
	/// <summary>
	/// The setter does not run for this initial value, so visuals come from the constructor until
	/// state is first assigned.
	/// </summary>
	GuiStateCustomise.eCollectableType _state = GuiStateCustomise.eCollectableType.available;
	public GameObject gameObject;

	Tween bouncingTween;
	UILabel txtCost;
	
	public GuiStateCustomise.eCollectableType state
	{
		get { return _state;}
		set
		{
			_state = value;
			if (value == GuiStateCustomise.eCollectableType.aquired || value == GuiStateCustomise.eCollectableType.selected)
			{
				characterRenderer.enabled = true;
				txtCost.text = string.Empty;
			}
			else
			{
				characterRenderer.enabled = false;
				txtCost.color = Config.color_icons;
				// The price is read at assignment time, so the text changes only when state is set
				// again, which UpdateItemStates does after each purchase.
				txtCost.text = "*"+DB.prices[Statistics.priceIdx].cost.ToString();
				txtCost.alpha = value == GuiStateCustomise.eCollectableType.available ? 1f : 0.5f;
			}

			if (value == GuiStateCustomise.eCollectableType.selected)
			{
				sprSelected.transform.localScale = (Vector3.one * 96f)/r_outside;
			}
			else
			{
				sprSelected.transform.localScale = (Vector3.one * 84f)/r_outside;
			}

			sprBkg.color = Config.color_buttons;
			sprSelected.color = Config.color_icons;

			// This replaces the whole material color, including alpha, with Config.color_icons.
			materialCharacter.color = Config.color_icons;
		}
	}

	public ItemCustomizeCharacter(GuiStateCustomise guiState, Transform transformParent, UIAtlas atlas, UIFont font, int idx, bool isRenderOnTop, UIEventListener.VoidDelegate OnClick)
	{
		// OnClickSelectCharacter parses this name back into the index.
		this.gameObject = new GameObject("C" + idx);
		this.gameObject.layer = transformParent.gameObject.layer;
		this.gameObject.transform.parent = transformParent;

		this.character = DB.characters[idx];


        sprSelected = NGUI_Helper.AddSprite(this.gameObject, atlas, "ui_buttonSmall");
		sprSelected.color = Config.color_icons;
		sprSelected.name = "sprSelected";
        sprSelected.transform.localScale = Vector3.one * 84f / r_outside;

        sprBkg = NGUI_Helper.AddSprite(this.gameObject, atlas, "ui_buttonSmall");
        sprBkg.color = Config.color_buttons;
		sprBkg.name = "sprBkg";

		// instantiate character prefab

		GameObject characterGO = GameObject.Instantiate(Main.instance.uiCharacterPrefab);
		characterRenderer = characterGO.GetComponent<Renderer>();
		// Copying the shared material means tint, texture and alpha changes affect only this
		// instance.
		Material tint = new Material(characterGO.GetComponent<Renderer>().sharedMaterial);
		
		if (isRenderOnTop)
		{
			tint.shader = Main.instance.tintTop.shader;
		}

		characterGO.GetComponent<Renderer>().sharedMaterial = materialCharacter = tint;

		// The character starts fully transparent; FadeAlpha in the screen's Enter brings it up.
		materialCharacter.color = new Color(Config.color_icons.r, Config.color_icons.g, Config.color_icons.b, 0);

		Texture texCharacter = Resources.Load(character.texUrl, typeof(Texture)) as Texture ;
		materialCharacter.SetTexture("_MainTex", texCharacter);

		characterGO.transform.parent = this.gameObject.transform;
		// A z of -75 places the character in front of the sprites, and the scale of 136 sizes it
		// in UI units.
		characterGO.transform.localPosition = Vector3.forward * -75;
		characterGO.transform.localScale = Vector3.one * 136;
		characterGO.layer = characterGO.layer;

		NGUITools.AddWidgetCollider (this.gameObject);
		Vector3 colliderSize = this.gameObject.GetComponent<BoxCollider>().size;
		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(colliderSize.x, colliderSize.y, 32f);
		
		txtCost = NGUI_Helper.AddText(this.gameObject, font);
		txtCost.text = string.Empty;
		txtCost.fontSize = 40;
		txtCost.depth += 5;
		txtCost.color = Config.color_icons;
		txtCost.transform.localPosition = Vector3.up*5;
		txtCost.gameObject.AddComponent<CmpCoinAnimator>();

		UIButton script = this.gameObject.AddComponent<UIButton>();
		UIEventListener.Get(script.gameObject).onClick += OnClick;
		script.disabledColor = Color.white;
	}

	public void SetBouncing(bool bounce)
	{
		if (bouncingTween == null)
		{	
			if (bounce)
			{
				// SetLoops(-1) repeats the scale pulse to 0.95 without end. Passing false before
				// the tween exists does nothing, and once created the tween is only paused, never
				// killed.
				bouncingTween = gameObject.transform.DOScale(0.95f, 1f).SetEase(Ease.OutElastic).SetUpdate(true).SetLoops(-1);		
			}
		}
		else
		{
			if (bounce)
			{
				bouncingTween.Play ();
			}
			else
			{
				bouncingTween.Pause();
			}
		}
	}

	public void FadeAlpha(float A, float B, float time)
	{
		// The current RGB is kept and only alpha changes: the alpha snaps to A, then tweens to B
		// over the given time. This tween has no SetUpdate(true), so it follows scaled time.
		Color current = materialCharacter.color;
		Color alphaA = new Color(current.r, current.g, current.b, A);
		Color alphaB = new Color(current.r, current.g, current.b, B);

		materialCharacter.color = alphaA;				
		materialCharacter.DOColor(alphaB, time);
	}
}
