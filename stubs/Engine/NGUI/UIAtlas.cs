// Stand-in for NGUI's UIAtlas: a plain replacement written for this project. The scripts only hand
// atlases to sprites, so it is an asset without content; nothing is drawn.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
