/*
 * Animates spikes added through AddSpike. Each frame, a shared 0.35 s sine phase moves and
 * stretches them relative to their stored base position and scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class CmpSpikesAnimated: MonoBehaviour {
	List<Transform>		list_transforms = new List<Transform>();
	List<Vector3>		list_scale = new List<Vector3>();
	List<Vector3>		list_pos = new List<Vector3>();
	List<Vector3>		list_dir = new List<Vector3>();

	void Start() {
	}

	public void AddSpike(GameObject go, Vector3 pos, Vector3 scale, Vector3 dir) {
		this.list_transforms.Add(go.transform);
		this.list_pos.Add(pos);
		this.list_scale.Add(scale);
		this.list_dir.Add(dir.normalized);
	}

	void Update() {
		float duration = 0.35f;
		float percentage = (Mathf.Sin((Time.time % duration) /duration * Mathf.PI * 2) + 1f) / 2f;
		for(int i = 0; i < this.list_transforms.Count; i++) {
			float p = percentage;
			// Only even-indexed spikes move. At phase 1 they sit 0.25 back along their direction
			// at base scale; at phase 0 they sit at their base position with y scale raised by
			// 0.2.
			if(i % 2 == 0) {
				this.list_transforms[i].localPosition = this.list_pos[i] + this.list_dir[i] * (p * -0.25f);
				this.list_transforms[i].localScale = this.list_scale[i] + Vector3.up * ((1f - p) * 0.2f);
			}
		}
	}
}
