/*
 * Moves the camera rig toward a target that SetPosition derives from a point and the level path,
 * while smoothing its look direction toward the one given to SetDirection. Update damps only X and
 * Z during live play and leaves the rig still once the ball is killed. In the end state the rig
 * drifts its look direction with a random offset on unscaled time. The cameraOffset property moves
 * the child camera along its local Z.
 */
using UnityEngine;

public class CmpCamera : MonoBehaviour
{
	const float cam_path_radius_inside = 6.0f;
	const float cam_path_radius_outside = 8.0f;

	public new Camera camera;
	public GameObject goCamera;
	public Material materialGrid;

	[HideInInspector]
	public Vector3 target = Vector3.zero;

	/// <summary>
	/// x holds world X and y holds world Z.
	/// </summary>
	Vector2 posCam = Vector2.zero;
	Vector2 posCam_velocity = Vector2.zero;

	Vector3 rotCam = Vector3.forward;
	Vector3 rotCam_velocity = Vector3.zero;
	Vector3 rotCam_target = Vector3.zero;
	/// <summary>
	/// Idle jitter, refreshed every 60 frames in the end state.
	/// </summary>
	Vector3 rotCam_randomOffset = Vector3.forward;
	// Use this for initialization
	void Start ()
	{
		camera = GetComponentInChildren<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateCamera();
	}

	public void Reset()
	{
		posCam = Vector2.zero;
		posCam_velocity = Vector2.zero;
		target = Vector3.zero;
		
		rotCam_target = Vector3.zero;
		rotCam = Vector3.forward;
		rotCam_velocity = Vector3.zero;
	}

	/// <summary>
	/// hardSet jumps the current direction at once and clears its damping velocity.
	/// </summary>
	public void SetDirection(Vector3 dir,bool hardSet = false)
	{
		rotCam_target = dir;
		if (hardSet)
		{
			rotCam = dir;
			rotCam_velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Within 6 units of the path, the target snaps to the path; beyond that it blends off the path
	/// over a further 6 units. Example: a delta of 9 gives p = 0.5, halfway between; a delta of 12
	/// or more gives the point itself.
	/// </summary>
	public void SetPosition(Vector3 pos)
	{
		// Calculate Closest point on path
		Vector3 pClosestOnLine = LevelGenerator.GetClosestPointOnPath(pos);

		Vector3 pointB = pos;

		// Calc "distance" alpha bassed on radius/range
		float delta = Vector3.Distance(pClosestOnLine,pointB);
		
		// If close enough to snap to be on line
		if (delta < cam_path_radius_inside)
		{
			target = pClosestOnLine;
		}
		// Otherwise if slightly outside, lerp off path
		else
		{
			float p = Mathf.Min(1f,(delta - cam_path_radius_inside) / 6.0f);
			// Apply to final
			target = pClosestOnLine + (pointB - pClosestOnLine) * p;
		}
	}

	float _cameraOffset = 1f;
	public float cameraOffset
	{
		get
		{
			return _cameraOffset;
		}
		set
		{
			// Clamped to 0..1 and scaled to local Z; for example, 0.5 gives 3.41626.
			_cameraOffset = Mathf.Min(1f,Mathf.Max(0f,value));
			float zPos = _cameraOffset * 6.83252f;
			Vector3 t = goCamera.transform.localPosition;
			goCamera.transform.localPosition = new Vector3(t.x,t.y,zPos);
		}
	}
	

	void UpdateCamera()
	{
		// Position damps over 0.15 s and direction over 0.7 s, but only while playing and alive.
		if (Main.guiManager.stateCurrent == Main.guiManager.stateGame && 
		    Main.ball.isKilled == false)
		{
			float timeToSmooth = 0.15f;
			
			
			// Update camera position to "target"
			posCam.x = Mathf.SmoothDamp(posCam.x, target.x,ref posCam_velocity.x,timeToSmooth);
			posCam.y = Mathf.SmoothDamp(posCam.y, target.z, ref posCam_velocity.y,timeToSmooth);
			rotCam = Vector3.SmoothDamp(rotCam,rotCam_target,ref rotCam_velocity,0.7f);
			
			// The rig's height is kept unchanged.
			transform.position = new Vector3(posCam.x,transform.position.y,posCam.y);



			// Update camera rotation to look ahead
			if (rotCam.magnitude > 0)
				transform.rotation = Quaternion.LookRotation(rotCam,Vector3.up);
		}
		else if (Main.guiManager.stateCurrent == Main.guiManager.stateEnd)
		{
			// Update idle randomness every 60 frames
			if (Time.frameCount % 60 == 0)
			{
				rotCam_randomOffset = Random.onUnitSphere * 0.1f;
			}

			// Update camera rotation to look ahead
			rotCam = Vector3.SmoothDamp(rotCam,rotCam_target + rotCam_randomOffset,ref rotCam_velocity,2.0f,0.01f,Time.unscaledDeltaTime);
			if (rotCam.magnitude > 0)
				transform.rotation = Quaternion.LookRotation(rotCam,Vector3.up);
		}
	}

	public void SetGridColor(Color color)
	{
		materialGrid.color = color;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, Vector3.one * 1f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + rotCam * 4f);


		if (Main.ball)
		{
			// Give a hint to the current point, on line, and a little move to indicate line radius
			Gizmos.color = ToolsColor.HexToColor_24bit("1dd0ce");
			// Editor aid: draws the ball's link to the path plus the 6-unit snap radius and the
			// outer band.
			Vector3 pClosestOnLine = LevelGenerator.GetClosestPointOnPath(Main.ball.transform.position);
			Gizmos.DrawLine(Main.ball.transform.position,pClosestOnLine);
			
			Vector3 offset = Vector3.forward * 0.2f;
			Gizmos.color = ToolsColor.HexToColor_24bit("ffde00");
			Vector3 ballDir = (Main.ball.transform.position - pClosestOnLine).normalized;
			Gizmos.DrawLine(pClosestOnLine + offset,pClosestOnLine + ballDir * cam_path_radius_inside + offset);
			Gizmos.DrawSphere (pClosestOnLine + ballDir * cam_path_radius_inside + offset,0.1f);
			
			Gizmos.color = ToolsColor.HexToColor_24bit("ffffff");
			Gizmos.DrawLine(pClosestOnLine + ballDir * cam_path_radius_inside + offset,pClosestOnLine + ballDir * (cam_path_radius_inside + cam_path_radius_outside) + offset);
			Gizmos.DrawSphere (pClosestOnLine + ballDir * (cam_path_radius_inside + cam_path_radius_outside) + offset,0.1f);
		}
	}
}
