/*
 * Draws a straight dotted line as a row of CmpRenderCircle discs (inner radius 0, half scale)
 * running from the parent's origin along dir. The dots are spaced evenly: the first sits at the
 * start and, when there are two or more, the last sits at the full length.
 */
using UnityEngine;
using System.Collections.Generic;

public class CmpRenderDottedLine : MonoBehaviour{
	
	private List<CmpRenderCircle> list_dots = new List<CmpRenderCircle>();
	public float length;
	
	public static CmpRenderDottedLine Create(Transform tr,Vector3 dir,float length,Material material){
		
		dir = dir.normalized;
		
		GameObject go = new GameObject("dotted line");
		go.transform.parent = tr;
		
		CmpRenderDottedLine cmpDottedLine = go.AddComponent<CmpRenderDottedLine>();
		go.transform.localPosition = Vector3.zero;
		cmpDottedLine.length = length;
		cmpDottedLine.list_dots = new List<CmpRenderCircle>();
		
		if(length > 0){
			float deltaLength = 0.8f;
			// One dot per 0.8 units, rounded down. Length 4 gives 5 dots at p 0, 0.25, 0.5, 0.75
			// and 1, and any length under 0.8 gives none.
			int segments = Mathf.FloorToInt(length/deltaLength);
			for(int i = 0; i < segments; i++){
				float p = segments > 1 ? (float)i/(segments-1) : 0f;
				CmpRenderCircle cmpRenderCircle = CmpRenderCircle.Create(go.transform,0,0.25f,1,material);
				cmpRenderCircle.transform.localPosition = dir * length * p;
				cmpRenderCircle.transform.localScale = Vector3.one * 0.5f;
				// This changes the shared material itself, so every renderer using it takes
				// Config.color_pads.
				cmpRenderCircle.GetComponent<Renderer>().sharedMaterial.color = Config.color_pads;
				cmpDottedLine.list_dots.Add(cmpRenderCircle);
			}
		}
		
		return cmpDottedLine;
	}
}
