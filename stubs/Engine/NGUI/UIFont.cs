// Stand-in for NGUI's UIFont (a bitmap font): a plain replacement written for this project. The
// scripts only hand fonts to labels, so it is an asset without glyphs; nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
