// Stand-in for NGUI's UIButtonScale: a plain replacement written for this project. It keeps the
// hover and pressed scales and the tween time that the scripts set; the headless host has no hover,
// and a tap (UICamera.Tap) ends back at the normal scale, so nothing is scaled.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover = Vector3.one;
	public Vector3 pressed = new Vector3(0.95f, 0.95f, 0.95f);
	public float duration = 0.2f;
}
