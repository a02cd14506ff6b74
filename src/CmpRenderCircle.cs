/*
 * Builds a flat ring or ring-sector mesh on the XZ plane and reacts when a ball touches it. Create
 * makes a child object and calls Render. The first Render call adds a MeshRenderer and MeshFilter,
 * and every call replaces the mesh. Render(float p) reuses the last stored radii. Start adds a
 * kinematic Rigidbody without gravity, so physics never moves the ring. Solid contact counts
 * bounces on pads, and trigger contact on spikes either uses up a safeguard or kills the ball.
 */
using UnityEngine;
using DG.Tweening;


public class CmpRenderCircle : MonoBehaviour{
	public Material material;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	[HideInInspector]
	public bool isSpikes;
	[HideInInspector]
	public CmpColorTween cmpColorTween;
	[HideInInspector]
	public CmpPad cmpPad;
	private float timeLastCollision;
	/// <summary>
	/// Set when a ball enters the trigger and cleared by yanchi 0.1 s later, so one pass through
	/// the trigger is handled once.
	/// </summary>
	private bool touch = false;
	
	/// <summary>
	/// Both radii are overwritten by each three-argument Render call and reused by Render(float p).
	/// </summary>
	public float radiusInside=0.1f;
	public float radiusOutside=1f;
	
	void Start(){
		Rigidbody myRigidbody = gameObject.AddComponent<Rigidbody>();
		myRigidbody.isKinematic = true;
		myRigidbody.useGravity = false;
	}

	/// <summary>
	/// The new object is parented to tr and placed at tr's world position, so the ring centres on
	/// the parent; the mesh is built before it returns.
	/// </summary>
	public static CmpRenderCircle Create(Transform tr,float rInside,float rOutside,float p,Material material){
		GameObject go = new GameObject("CmpRenderCircle");
		go.transform.parent = tr;
		go.transform.position = tr.transform.position;
		CmpRenderCircle cmpRenderCircle = go.AddComponent<CmpRenderCircle>();
		cmpRenderCircle.material = material;
		cmpRenderCircle.Render(rInside,rOutside,p);
		return cmpRenderCircle;
	}
	
	public void Render(float p){
		Render (radiusInside, radiusOutside, p);
	}
	
	public void Render(float rInside,float rOutside,float p){
		// Unity's equality reports a destroyed component as null, so a late call on a destroyed
		// ring returns before touching gameObject.
		if(this == null){
			return;
		}
		radiusInside = rInside;
		radiusOutside = rOutside;
		
		// The renderer and filter are added together on the first call only; later calls reuse
		// them and the material assigned then.
		if(meshRenderer == null){
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshFilter = gameObject.AddComponent<MeshFilter>();
			
			if(material != null){
				meshRenderer.material = material;
			}
		}
		
		// p is the fraction of a full turn to draw, clamped to 0..1.
		p = Mathf.Min (1, Mathf.Max (0, p));
		
		int i;
		float angleFull = p * Mathf.PI * 2;
		float deltaLength = 0.3f;
		// l is the outer arc length, and segments aim at about 0.3 units of arc each, with at
		// least 11. For example, rOutside 1 and p 1 give l ≈ 6.28, then 20.9, so 21 segments;
		// rOutside 0.25 gives 1.57, which needs 6 and is raised to 11.
		float l = Mathf.PI*(rOutside*2)*p;
		int segments = Mathf.Max (11,Mathf.CeilToInt(l/deltaLength));
		
		if(segments > 0){
			// Each segment owns four unshared vertices (A inner start, B outer start, C outer end,
			// D inner end) and two triangles, hence 4 and 6 slots per segment.
			Vector3[] vertices = new Vector3[4 * segments];
			int[] triangles = new int[6 * segments];
			Vector2[] uvs = new Vector2[4 * segments];
			Vector3[] normals = new Vector3[4 * segments];
			
			for(i = 0; i < segments; i ++){
				float angleDelta = angleFull / segments;
				float angle1 = i * angleDelta;
				float angle2 = (i+1) * angleDelta;
				
				// Sin(-angle) makes z negative as the angle grows, so the sweep runs from +X
				// toward -Z.
				Vector3 dir1 = new Vector3(Mathf.Cos(angle1), 0, Mathf.Sin(-angle1));
				Vector3 dir2 = new Vector3(Mathf.Cos(angle2), 0, Mathf.Sin(-angle2));
				
				int indexVertA = (4 * i) + 0;
				int indexVertB = (4 * i) + 1;
				int indexVertC = (4 * i) + 2;
				int indexVertD = (4 * i) + 3;
				
				vertices[indexVertA] = dir1 * rInside;
				vertices[indexVertB] = dir1 * rOutside;
				vertices[indexVertC] = dir2 * rOutside;
				vertices[indexVertD] = dir2 * rInside;
				
				// Triangles A-B-C and C-D-A fill the quad between the two radii.
				triangles[(6 * i) + 0] = indexVertA;
				triangles[(6 * i) + 1] = indexVertB;
				triangles[(6 * i) + 2] = indexVertC;
				
				triangles[(6 * i) + 3] = indexVertC;
				triangles[(6 * i) + 4] = indexVertD;
				triangles[(6 * i) + 5] = indexVertA;
				
				// tex.y
				//  _
				//  |
				//  |___tex.x
				
				Vector2 v1 = new Vector2(dir1.x,dir1.z);
				Vector2 v2 = new Vector2(dir2.x,dir2.z);
				Vector2 vZ = Vector2.one * 0.5f;
				
				float r = 1f / segments;
				// U runs from 0 to 1 along the arc in 1/segments steps; V is 0 on the outer edge
				// and -1 on the inner edge.
				uvs[indexVertA] = Vector2.right*(i*r) - Vector2.up*1;
				uvs[indexVertB] = Vector2.right*(i*r);
				uvs[indexVertC] = Vector2.right*((i+1)*r);
				uvs[indexVertD] = Vector2.right*((i+1)*r) - Vector2.up*1;
				
				normals[indexVertA] = normals[indexVertB] = normals[indexVertC] = normals[indexVertD] = Vector3.up;
			}
			
			Mesh mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvs;
			// A fresh Mesh is built and assigned on every call, replacing the previous one.
			mesh.RecalculateBounds();
			
			meshFilter.mesh = mesh;
		}
		else if(meshRenderer != null){
			meshFilter.mesh = new Mesh();
		}
	}

	public void OnCollisionEnter(Collision other){
		// Any CmpBall contact marks the current shot as not clean, even on spikes or rings without
		// a colour tween.
		if(other.gameObject.GetComponent<CmpBall>()!=null){
			Main.ball.isShootingClean = false;
			if (!isSpikes && cmpColorTween != null) {
				//...以下是反弹一次扣除分数的代码
				if (CmpBall.padLastTouched != cmpPad) {
					CmpBall.padLastTouched = cmpPad;
					Sfx.Play ("sfxGameBounce");
					Statistics.bounces ++;
					if (cmpPad.score > 0) {
						// Decrease score
						cmpPad.score--;
						Main.guiManager.stateGame.WigglePadScore (cmpPad);
					}
				}
	
				// Flash
				cmpColorTween.FlashWhite (1);
			}
		}
	}
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.GetComponent<CmpBall>()!=null && touch == false){
			
			if(isSpikes){
				Main.ball.isShootingClean = false;
			}
			if(isSpikes){
				// At 0 or fewer safeguards the ball dies. Killbool is used when the stored fuhuo
				// flag is 1, and Kill otherwise; either way the flag is reset to 0.
				if (other.gameObject.GetComponent<CmpBall>().safeguard <= 0) {
					other.gameObject.GetComponent<CmpBall>().safeguard = 0;

					//...以下是死亡代码
					if(PlayerPrefs.GetInt("fuhuo") == 1){
						Main.ball.Killbool();
						PlayerPrefs.SetInt("fuhuo",0);
					}
					else{
						Main.ball.Kill ();
						PlayerPrefs.SetInt("fuhuo",0);
					}
				}
				else{
					// Otherwise one safeguard is used up: the count is reloaded from PlayerPrefs,
					// lowered and saved, so a stored 3 leaves 2 on the ball and in storage. The
					// explosion particles are then detached and played at this ring.
					cmpColorTween.FlashWhite (3);
					
					other.gameObject.GetComponent<CmpBall>().safeguard=PlayerPrefs.GetInt("safeguard");
					
					other.gameObject.GetComponent<CmpBall>().safeguard--;
					PlayerPrefs.SetInt("safeguard",other.gameObject.GetComponent<CmpBall>().safeguard);
					Umeng.GA.Use("safeguard",1,0);
					
					other.gameObject.GetComponent<CmpBall>().particleExplode.transform.parent = null;
					other.gameObject.GetComponent<CmpBall>().particleExplode.transform.position = transform.position;
					other.gameObject.GetComponent<CmpBall>().particleExplode.Play(true);
				}
			}
			// touch is set for non-spike rings too, so any ball trigger is ignored until yanchi
			// runs.
			touch = true;
			Invoke("yanchi",0.1f);
		}
	}
	
	void yanchi(){
		touch = false;
	}
}
