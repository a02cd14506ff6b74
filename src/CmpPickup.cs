/*
 * Pulses its scale between 0.75 and 1.05 every 0.35 s. It destroys its own object when a ball
 * enters its trigger, or when CmpPad calls DestroyPickup.
 */
using UnityEngine;

public class CmpPickup: MonoBehaviour {

	void Start() {

	}

	void Update() {
		float duration = 0.35f;
		float percentage = Mathf.Sin((Time.time % duration) /duration * Mathf.PI * 2);

		if(this)
			this.transform.localScale = Vector3.one * (0.9f + percentage * 0.15f);
	}

	public void OnTriggerEnter(Collider other) {
		if(other.gameObject.GetComponent<CmpBall>() != null) {
			DestroyPickup();
		}
	}

	public void DestroyPickup() {
		Destroy(this.gameObject);
	}
}
