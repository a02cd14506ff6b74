// CmpFps.cs
//
// To use this script simply drag and drop it onto your scene on Unity

using UnityEngine;

public class CmpFps : MonoBehaviour {
	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private Color color = Color.white;
	private string text = string.Empty;

	// Use this for initialization
	void Start() {
		timeleft = updateInterval;
	}

	// Update is called once per frame
	void Update() {
		timeleft -= Time.deltaTime;
		// Sums instantaneous FPS per frame; dividing by timeScale-adjusted delta would be
		// zero-safe only while deltaTime is nonzero.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// When the interval elapses, the mean of the per-frame FPS values is shown, e.g. 30 frames
		// summing to 1800 gives 60.00 FPS.
		if (timeleft <= 0.0) {
			// Display two fractional digits (f2 format)
			
			float fps = accum/frames;
			text = string.Format("{0:F2} FPS", fps);
			
			// Under 10 is red, 10 to under 30 is yellow, 30 and above is green.
			if (fps < 10)
			      color = Color.red;
			  else if (fps < 30)
				    color = Color.yellow;
			  else
				    color = Color.green;      
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}   
	
	void OnGUI() {
		float widthStart=320f;
		float heightStart=480f;
		// Scales GUI drawing from a 320x480 reference layout, so the text keeps its relative size
		// and position on any screen.
		Vector2 ratio=new Vector2(Screen.width/widthStart,Screen.height/heightStart);
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,new Vector3(ratio.x,ratio.y,1));
		GUI.color=color;
		GUILayout.Space(32.0f);
		GUILayout.TextArea(text);
	}
}   
