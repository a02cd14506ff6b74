// Stand-in for NGUI's UIButton: a plain replacement written for this project. It is a UIButtonColor
// that counts as enabled only while its collider (if any) is; switching it off or on also switches
// the collider and shows the Disabled or Normal colour.
using UnityEngine;

public class UIButton : UIButtonColor
{
	public override bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			else
			{
				enabled = value;
			}
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}
}
