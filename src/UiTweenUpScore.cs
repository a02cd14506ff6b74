/*
 * Moves a sprite from a point in the world to a local GUI target as tween goes from 0 to 1, while
 * fading it and shifting its colour. The start point is mapped from the main camera to GUI space
 * on every step, so the sprite follows that point if it or the camera moves.
 */
using UnityEngine;
using DG.Tweening;

public class UiTweenUpScore
{
	public UISprite sprite;

	private UIRoot uiRoot;
	
	public Vector3 posWorld = Vector3.zero;

	public Vector3 posLocalTarget = Vector3.zero;

	public UiTweenUpScore(GuiStateBase guiState, string sprId)
	{
		sprite = guiState.AddSprite(sprId);
		uiRoot = Main.guiManager.panelRoot.GetComponent<UIRoot>();
	}

	private float _tween;
	public float tween
	{
		get { return _tween; }
		set 
		{ 
			_tween = value;

			// The value is stored even while the sprite is hidden, but no position, colour or
			// alpha is written.
			if (!sprite.enabled)
				return;

			Vector3 posFrom = NGUI_Helper.GetWorldPosViaWorldCamToGuiCam(uiRoot, Camera.main, posWorld);
			Vector3 posTo = posLocalTarget;

			sprite.transform.localPosition = posFrom + (posTo - posFrom) * value;
			sprite.transform.localScale = Vector3.one * 0.7f;

			// Alpha
			float alphaTweenMin = 0.05f;
			float alphaTweenMax = 0.95f;
			float alpha;

			// The sprite fades in over the first 5% of the tween and out over the last 5%: at
			// 0.975 the ramp gives 0.5, which InOutCubic from 0 to 0.8 turns into 0.4.
			if(value <= alphaTweenMin)
			{
				alpha = value / alphaTweenMin;
			}
			else if(value <= alphaTweenMax)
			{
				alpha = 1;
			}
			else
			{
				alpha = 1 - ((value - alphaTweenMax) / (1 - alphaTweenMax));
			}

			alpha = DOVirtual.EasedValue(0, 0.8f, alpha, Ease.InOutCubic);

			// Colouring
			sprite.color = Color.Lerp(Config.color_points, Config.color_fonts, value);

			// Update alpha
			sprite.alpha = alpha;
		}
	}
	
	public bool enabled
	{
		get { return sprite.enabled; }
		set { sprite.enabled = value; }
	}
}
