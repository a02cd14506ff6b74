/*
 * Gives a target transform a brief pop whenever an object carrying a CmpBall component collides
 * with this one. Trigger enlarges the target at once to 1.35 times its stored scale, and Update
 * then shrinks it linearly back over 0.1 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class CmpTouchEffect : MonoBehaviour
{
	private float time_start;
	private bool is_animating;
	private float time_duration = 0.1f;
	private Transform transform_target;
	private float scale = 1.35f;
	private Vector3 scale_original = Vector3.one;

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Must run before any ball collision, because Trigger and Update write to transform_target.
	/// The target's scale at this moment becomes the size it returns to.
	/// </summary>
	public void SetTarget(Transform target)
	{
		scale_original = target.localScale;
		transform_target = target;
	}

	public void OnCollisionEnter(Collision other)
	{
		Debug.Log("Collidiosn: " + other.transform.name);
		if (other.gameObject.GetComponent<CmpBall>() != null)
		{
			Trigger();
		}
	}

	public void OnCollisionExit(Collision other)
	{
		if (other.gameObject.GetComponent<CmpBall>() != null)
		{
		}
	}

	private void Trigger()
	{
		Debug.Log("Trigger shake...");
		transform_target.localScale = scale_original * scale;
		is_animating = true;
		time_start = Time.time;
	}

	// Update is called once per frame
	void Update()
	{
		if (is_animating)
		{
			float r = (Time.time - time_start) / time_duration;
			// Linear shrink: at r = 0.5 the factor is 1 + 0.35 × 0.5 = 1.175. The r > 1 branch
			// below then restores the exact stored scale.
			transform_target.localScale = scale_original * (1f + (scale - 1f) * (1f - r));

			if (r > 1f)
			{
				transform_target.localScale = scale_original;
				is_animating = false;
			}
		}
	}
}
