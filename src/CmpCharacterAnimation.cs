using UnityEngine;

/// <summary>
/// Animates a spritesheet on a 3d plane.
/// </summary>
public class CmpCharacterAnimation : MonoBehaviour
{
	public CmpCharacterAnimation ()
	{
	}


	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Update
		float animationOneTime = 0.40000004f;

				// Loops frames 0 to 15 every 0.4 s; the clamp keeps p = 1 from producing frame 16.
				int currentFrame = GetIntFrame((Time.time % animationOneTime) / animationOneTime,0,15);
				
				// Resolve correct frame
				SetUvFrame(currentFrame,4);
	}
	
	public void Init()
	{
		// Set texture scale
		GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex",Vector2.one * 0.25f);
	}

	int GetIntFrame(float p,int frameStart,int frameMax)
	{
		int idx = frameStart + Mathf.FloorToInt(p * ((frameMax - frameStart) + 1));
		return Mathf.Clamp(idx, frameStart, frameMax);
	}

	void SetUvFrame(int frame,int gridSize)
	{
		float p = 1f / gridSize;
		
		// Modulo for the cointainer row
		float x = (float)frame % gridSize;
		// Flooring for the "height" of the row
		float y = Mathf.Floor((float)frame / gridSize);
		
		// The row is flipped because texture offsets count upward from the bottom, while frames
		// count rows from the top.
		y = (gridSize - 1) - y;
		x *= p;
		y *= p;
		
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex",new Vector2(x,y));
	}
}
