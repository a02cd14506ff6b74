// Stand-in for NGUI's UIRect, the common base of widgets and panels: a plain replacement written for
// this project from the game's scripts. It keeps an alpha and hands out its transform;
// nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// Opacity of this rectangle, 0 to 1.
	public abstract float alpha { get; set; }

	public Transform cachedTransform
	{
		get { return transform; }
	}
}
