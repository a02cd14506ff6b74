// Stand-in for NGUI's UIToggle (a checkbox): a plain replacement written for this project that keeps
// whether it is checked.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	private bool mValue = false;

	public bool value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
