/*
 * Drives colour effects on a list of materials: Init gathers the shared materials of every child
 * renderer, `color` holds the resting colour that flashes return to, and the other methods set,
 * lerp or tween every gathered material. Init, or a direct assignment to `materials`, must come
 * first; with an empty list every call does nothing.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Usado pra fazer efeitos de cor (o uso mais comum é fazer flash de cor de um estado pra outro)
/// </summary>
public class CmpColorTween: MonoBehaviour {

	/// <summary>
	/// These are shared materials, so a change here shows on every renderer that uses the same
	/// material.
	/// </summary>
	[HideInInspector]
	public List<Material>		materials = new List<Material>();
	[HideInInspector]
	public Color				color = Color.white;

	/// <summary>
	/// Init appends to the list, so calling it twice adds each material a second time.
	/// </summary>
	public void Init() {
		Renderer[] rs = this.gameObject.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < rs.Length; i++) {
			this.materials.Add(rs[i].sharedMaterial);
		}
	}
	public void FlashWhite(int count) {
		this.FlashColor(Config.color_ball, count);
	}

	/// <summary>
	/// Each pass adds 0.1 s towards colorFlash and then 0.15 s back to `color`, so count 2 lasts
	/// 0.5 s per material. With count 0 the material just stays at colorFlash.
	/// </summary>
	public void FlashColor(Color colorFlash, int count) {
		for(int i = 0; i < this.materials.Count; i++) {
			this.materials[i].color = colorFlash;
			Sequence sequence = DOTween.Sequence();
			for(int j = 0; j < count; j++) {
				sequence.Append(this.materials[i].DOColor(colorFlash, 0.1f));
				sequence.Append(this.materials[i].DOColor(this.color, 0.15f));
			}
		}
	}
	/// <summary>
	/// `time` is a blend factor, not seconds: 0 gives `color`, 1 gives c, and 0.5 gives the
	/// midpoint.
	/// </summary>
	public void LerpColor(Color c, float time) {
		for(int i = 0; i < this.materials.Count; i++) {
			this.materials[i].color = Color.Lerp(this.color, c, time);
		}
	}
	public	void		FadeToColor(Color color, float t) {
		for(int i = 0; i < this.materials.Count; i++) {
			this.materials[i].DOColor(color, t);
		}
	}

	/// <summary>
	/// Only the tweener from the last non-null material gets onDone. All the fades share one
	/// duration, so they end together. If no material is present, onDone is never called.
	/// </summary>
	public	void		FadeToAlpha(float alpha, float t, TweenCallback onDone) {
		Tweener		tweener = null;
		for(int i = 0; i < this.materials.Count; i++) {
			if(this.materials[i]) {
				tweener = this.materials[i].DOFade(alpha, t);
			}
		}
		if(tweener != null && onDone != null) {
			tweener.OnComplete(onDone);
		}
	}
}
