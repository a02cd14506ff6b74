using UnityEngine;
using DG.Tweening;
/// <summary>
/// Controla o logo 3D que aparece em diferentes momentos do jogo.
/// </summary>
public class CmpLogo: MonoBehaviour {
	public	Material	materialBase;
	public	Material	materialBall;
	public	Material[]	materialsColors;
	Animation	animation;
	bool		isIntroPlaying;

	void Awake() {
		this.animation = this.GetComponentInChildren<Animation>();
	}
	public void Play() {
		this.animation.Play("intro");
		this.isIntroPlaying = true;
	}
	/// <summary>
	/// A and B are alpha values; each material's RGB is reset to its config colour before fading
	/// from alpha A to B over time seconds.
	/// </summary>
	public void Fade(float A, float B, float time) {
		this.FadeMaterial(this.materialBase, Config.color_logo, A, B, time);
		this.FadeMaterial(this.materialBall, Config.color_ball, A, B, time);
		for(int i = 0; i < this.materialsColors.Length; i++) {
			// Wall colours repeat when there are more logo materials than config colours, e.g. 5
			// materials over 3 colours use 0,1,2,0,1.
			this.materialsColors[i].color = Config.color_walls[i % Config.color_walls.Length];
			this.FadeMaterial(this.materialsColors[i], Config.color_walls[i % Config.color_walls.Length], A, B, time);
		}
	}
	void FadeMaterial(Material material, Color color, float A, float B, float time) {
		Color cA = new Color(color.r, color.g, color.b, A);
		Color cB = new Color(color.r, color.g, color.b, B);
		material.color = cA;
		material.DOColor(cB, time);
	}
	void Update() {
		// Once the intro clip that Play started finishes, the loop clip takes over; the flag keeps
		// this from firing before Play has run, and from firing twice.
		if(this.animation != null && !this.animation.isPlaying && this.isIntroPlaying) {
			this.isIntroPlaying = false;
			this.animation.Play("loop");
		}
	}
}
