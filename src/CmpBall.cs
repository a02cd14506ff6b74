/*
 * Drives the player ball: it is shot off a pad with a fixed force, eased onto pads it stops on,
 * and stretched along its flight from the last pad toward the next target. Shared state
 * (isTouchingPad, timeHealthStart, the static padLastTouched and isKilled) links Stop, Shoot, the
 * trigger callbacks and Update_Health. Update_Health kills the ball if it stays off every pad
 * longer than half a second, or if it ends up more than 40 units from the last pad. The
 * PlayerPrefs key "fuhuo" then selects Kill, which pauses time and shows the relives panel, or
 * Killbool, which plays the explosion, zoom and slow motion before IKillThis calls Main.Died.
 * Reset restores the ball for a new run.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class CmpBall : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened ball, so other code can reach it without
    /// searching the scene.
    /// </summary>
    public static CmpBall instence = null;

    /// <summary>
    /// Both counters are re-read from PlayerPrefs every frame in Update, so values assigned here
    /// directly last only until the next frame.
    /// </summary>
    public int safeguard;
    public int relivesnumber;

	new Rigidbody rigidbody;
	public ParticleSystem particleExplode;

	/// <summary>
	/// Set true by a successful Shoot and cleared by Deflect.
	/// </summary>
	[HideInInspector]
	public bool isShootingClean = false;
	/// <summary>
	/// Shoot only fires while this is true, and Update_Health's half-second timeout only runs while
	/// it is false.
	/// </summary>
	bool isTouchingPad = false;
	/// <summary>
	/// Time.time of the last touch change or Reset; Update_Health measures time off the pad from
	/// here.
	/// </summary>
	public float timeHealthStart;
	/// <summary>
	/// Seconds the ball may stay off every pad before it dies.
	/// </summary>
	static float timeHealthMax = 0.5f;

	public MeshRenderer meshRenderBall;
	public MeshRenderer meshRenderBallMask;

	/// <summary>
	/// Captured from the main camera in Awake and restored by ResetCamera; the 4f default is
	/// overwritten there.
	/// </summary>
	Vector3 cameraInitialLocalPosition = Vector3.zero;
	Vector3 cameraInitialLocalEuler = Vector3.zero;
	float cameraInitialOrthographicSize = 4f;

	/// <summary>
	/// Next target set through SetNextTargetLook; it drives the resting rotation and the flight
	/// stretch.
	/// </summary>
	Vector3 targetLookAt = Vector3.zero;
	TrailRenderer trailRender;

	/// <summary>
	/// Static, so it is shared by every ball; Stop sets it, and the stretch, the distance check and
	/// death statistics read it.
	/// </summary>
	static public CmpPad padLastTouched = null;

	public Material matTint;
	/// <summary>
	/// Ring created in Awake, hidden until a pickup, then grown and faded through the
	/// tweenPickupRadius setter.
	/// </summary>
	CmpRenderCircle circlePickup = null;

	[SerializeField]
	Material tripleTrailMaterial;
	[SerializeField]
	Material chunkyTrailMaterial;

	void Awake()
	{	
        instence = this;
        rigidbody = GetComponent<Rigidbody>();
		trailRender = gameObject.GetComponentInChildren<TrailRenderer>();
		// Width is radius * 2, which equals the X scale; for example, a scale of 0.5 gives a trail
		// 0.5 wide.
		trailRender.startWidth = trailRender.endWidth = radius * 2f;
	
		// The ring gets its own copy of matTint, so its colour and alpha changes leave the source
		// material and the mask untouched.
		circlePickup = CmpRenderCircle.Create(transform, 0.5f, 1f, 1f, new Material(matTint));
		circlePickup.name = "circlePickup";
		circlePickup.transform.localScale = new Vector3(0.746282f, -0.746282f, 0.746282f);

		// sharedMaterial edits change the material asset itself, so every renderer using that
		// material takes this colour.
		meshRenderBall.sharedMaterial.color = Config.color_ball;
		// The mask gets a separate copy so it can follow the background colour independently of
		// the ball.
		meshRenderBallMask.sharedMaterial = new Material(matTint);
		meshRenderBallMask.sharedMaterial.color = Config.color_background;

		// Captured before gameplay moves the camera, so ResetCamera and Killbool's zoom can be
		// undone.
		cameraInitialLocalPosition = Camera.main.transform.localPosition;
		cameraInitialLocalEuler = Camera.main.transform.localEulerAngles;
		cameraInitialOrthographicSize = Camera.main.orthographicSize;
    }
	// Use this for initialization
	void Start ()
	
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
        // While no "first" key exists, both counters are written as 1 before they are read back
        // below.
        if (!PlayerPrefs.HasKey("first")){

            PlayerPrefs.SetInt("safeguard",1);
            PlayerPrefs.SetInt("relivesnumber",1);
        }
        safeguard = PlayerPrefs.GetInt("safeguard");
        relivesnumber = PlayerPrefs.GetInt("relivesnumber");

        // The clamp applies only to the local copy; the stored PlayerPrefs value is left
        // unchanged.
        if (relivesnumber < 0)
        {
            relivesnumber = 0;
        }

        //if state game
        if (Main.guiManager.stateCurrent == Main.guiManager.stateGame)
		{
			// If too much time since last touch, kill
			Update_Health();

			// Update ball await rotation
			if (rigidbody.velocity.magnitude > 0f)
			{
				// While moving, the ball faces its direction of travel.
				transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
			}
			else
			{
				// At rest it turns toward the next target by at most 300 degrees per second.
				Quaternion rotTarget = Quaternion.LookRotation(targetLookAt - transform.position);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, rotTarget, 300 * Time.deltaTime);
			}

			// Scale Up
			if (padLastTouched != null)
			{
				// Despite its name, ballPos holds the last pad's position; the stretch is measured
				// along the line from that pad to the target.
				Vector3 ballPos	= padLastTouched.transform.position;
				Vector3 targetPos = targetLookAt;

				// Distance flown past the pad's edge (half its radius), clamped to 0..500.
				float dDone		= Mathf.Clamp(Vector3.Distance(transform.position,ballPos) - padLastTouched.radius / 2f,0f,500f);
				float dTotal	= Vector3.Distance(ballPos,targetPos);
				float p = 0f;
				if (dTotal != 0f)
				{
					p = dDone / dTotal;
				}
				// The sine turns progress into a bump. Example: pad at 0, target at 10, pad radius
				// 2 and ball at 6 give dDone = 5, p = 0.5 and sin = 1, doubling the Y scale. Past
				// the target p > 1 makes the sine negative, and the clamp returns 0.
				p = Mathf.Sin(p * Mathf.PI * 1);
				p = Mathf.Clamp(p,0f,1f);

				// Y is rebuilt from X each frame, so the stretch never accumulates.
				float scaleXZ = meshRenderBall.transform.localScale.x;
				meshRenderBall.transform.localScale = new Vector3(scaleXZ,scaleXZ * (1f + p * 1f),scaleXZ);
			}


		}

	}

	// Value is radius, sometimes useful
	public float radius
	{
		get 
		{
			// Derived from the X scale only.
			return this.transform.localScale.x / 2f;
		}
	}

	/// <summary>
	/// Order matters here: isTouchingPad is set true and the timer restarted so Update_Health
	/// cannot fire at once, and StopAllCoroutines cancels any pending DampVelocity or IKillThis
	/// before the ball moves to the origin.
	/// </summary>
	public void Reset()
	{
		SetAlpha(1f);
		// back to zero
		rigidbody.velocity = Vector3.zero;
		// set states
		isTouchingPad = true;
		timeHealthStart = Time.time;
		// stop previous updates
		StopAllCoroutines();
		// reset position
		transform.position = Vector3.zero;
		// Hides the pickup ring and re-shows the meshes that Killbool hides.
		circlePickup.GetComponent<Renderer>().enabled = false;
		meshRenderBall.enabled = true;
		meshRenderBallMask.enabled = true;

		ResetCamera();

		if (trailRender)
			trailRender.enabled = true;
		
		// Re-enables the collider that Killbool disables; clearing isKilled lets Stop and Shoot
		// act again.
		GetComponent<Collider>().enabled = true;
		isKilled = false;

        Main.instance.SetBackgroundColor(Config.color_background);
    }

	public void ResetCamera()
	{
		// Reset Camera
		Camera.main.transform.localPosition = cameraInitialLocalPosition; 
		Camera.main.transform.localEulerAngles = cameraInitialLocalEuler; 
		Camera.main.orthographicSize = cameraInitialOrthographicSize;
	}

	public void SetNextTargetLook(Vector3 target)
	{
		targetLookAt = target;
	}

	Color color = Color.white;
	/// <summary>
	/// Stores the colour, swaps the trail material and tints the explosion particles; both trail
	/// materials are shared assets.
	/// </summary>
	public void SetColorTrail(Color color,bool useTripleTrail)
	{
		this.color = color;

		if (trailRender) 
		{
			// The triple material is kept white, and only the chunky one takes the colour.
			trailRender.sharedMaterial = (useTripleTrail) ? tripleTrailMaterial : chunkyTrailMaterial;
			
			if (!useTripleTrail)
			{
				trailRender.sharedMaterial.color = color;
			}
			else
			{
				trailRender.sharedMaterial.color = Color.white;
			}
		}
		// color particles also
        particleExplode.GetComponent<Renderer> ().sharedMaterial.SetColor ("_GlowColorMult", color);
		// The child particle system's glow is the same colour pulled 35% toward black.
		particleExplode.transform.GetChild (0).GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sharedMaterial.SetColor ("_GlowColorMult", Color.Lerp (color, Color.black, 0.35f));
	}
    /// <summary>
    /// Sets the color of the ball
    /// </summary>
    public void SetColor (Color color)
	{
        // Colours both the ball and the pickup ring.
        meshRenderBall.sharedMaterial.color = color;

		circlePickup.GetComponent<Renderer>().sharedMaterial.color = color;

    }
    public void SetColorBackground(Color color)
    {
        meshRenderBallMask.sharedMaterial.color = color;

    }

	/// <summary>
	/// Reuses the color field as scratch, so after the call it holds the ball material's colour
	/// with the new alpha.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		color = meshRenderBallMask.sharedMaterial.color;
		color.a = alpha;
		meshRenderBallMask.sharedMaterial.color = color;

		color = meshRenderBall.sharedMaterial.color;
		color.a = alpha;
		meshRenderBall.sharedMaterial.color = color;
	}

	/// <summary>
	/// Ignored once killed; otherwise it records the pad, marks the ball as touching (restarting
	/// the timer), cancels any earlier easing and starts DampVelocity.
	/// </summary>
	public void Stop(CmpPad pad)
	{
		if (!isKilled)
		{
			
			padLastTouched = pad;
			SetIsTouching(true);
			StopAllCoroutines();
			StartCoroutine(DampVelocity(pad));
		}
	}

	/// <summary>
	/// Zeroes velocity, then moves 0.1 units per frame toward the pad until within 0.1 and snaps.
	/// Example: 0.35 away goes to 0.25, 0.15, then 0.05, and then snaps.
	/// </summary>
	IEnumerator DampVelocity(CmpPad pad)
	{
		rigidbody.velocity = Vector3.zero;
		while(Vector3.Distance(pad.transform.position,rigidbody.position) > 0.1f)
		{
			rigidbody.position = Vector3.MoveTowards(rigidbody.position, pad.transform.position, 0.1f);
			yield return new WaitForEndOfFrame();
		}
		rigidbody.position = pad.transform.position;
	}

	/// <summary>
	/// Cancels coroutines, clears the clean-shot flag and logs any raycast hit, then steps the ball
	/// back 0.75 units against its travel direction.
	/// </summary>
	public void Deflect(Collider collider)
	{
		StopAllCoroutines();
		Main.ball.isShootingClean = false;
		Debug.Log("DFLECT " + collider.name);

		RaycastHit hit;
		
		if (Physics.Raycast (transform.position,rigidbody.velocity.normalized * 64f, out hit)) 
		{
			Debug.Log("Point of contact: " + hit.point);
		}
		transform.position -= rigidbody.velocity.normalized * 0.75f;

	}
	/// <summary>
	/// Aims from the ball toward the touched world point.
	/// </summary>
	public void Shoot(Vector3 touchWorld)
	{
		// Direction
		Vector3 dir = (touchWorld - transform.position).normalized;
		Shoot(dir,1f);
	}

	/// <summary>
	/// Aims along the drag from A to B.
	/// </summary>
	public void Shoot(Vector3 touchWorldA, Vector3 touchWorldB)
	{
		// Direction
		Vector3 dir = (touchWorldB - touchWorldA).normalized;
		Shoot(dir,1f);
	}
	




	// Shoot
	public void Shoot(Vector3 dir,float power)
	{
		// If frozen (end game)
		if (Main.freeze)
			return;

        // Shots are ignored during the first half second after the current GUI state is enabled.
        if (Main.guiManager.stateCurrent.timeSinceEnabled <= 0.5f)
            return;
        if (!isKilled)
		{
			// Any passed power is replaced, so the force is always dir * (80 + 1.2 * 2200) = dir *
			// 2720.
			power = 1.2f;
			
				// If touching pad, they bounce off like a wall
				if (isTouchingPad)
				{
					// Leaving the pad restarts the timer, giving the ball 0.5 s to reach another
					// pad, and notifies padLastTouched.
					SetIsTouching(false);

					// Kill tasks from before
					StopAllCoroutines();

					// No more drag
					rigidbody.velocity = Vector3.zero;
				
					// Shoot
					rigidbody.AddForce(dir * (80 + power * 2200));
					isShootingClean = true;
					Sfx.Play("sfxGameShoot");

					Main.guiManager.stateGame.OnShootToHideCTA();
				}
		}	
	}



	// Pickup pickup
	public void OnTriggerEnter(Collider other)
	{
		// Entering a pad only marks the ball as touching, and padLastTouched is left as it was. A
		// pickup restarts the ring tween from 0 to 1 over 0.6 s, the ring is hidden when the tween
		// completes, and the pickup is passed to the game state.
		CmpPad tryGetPad = other.GetComponent<CmpPad>();
		if (tryGetPad != null)
		{
			SetIsTouching(true);
			print(other.name);
		}
		// If it hits a pickup
		else if (other.GetComponent<CmpPickup>() != null)
		{
			// Get the coin component
			CmpPickup pickup = other.GetComponent<CmpPickup>();
			
			// Do a cute display!
			tweenPickupRadius = 0;

			DOTween.To(() => tweenPickupRadius, x => tweenPickupRadius = x, 1, 0.6f)
				.SetEase (Ease.OutCubic)
				.OnComplete(TweenPickup_End);

			// Add pickup
			Main.guiManager.stateGame.Pickup(pickup);
		}
	}

	/// <summary>
	/// Only leaving the last-touched pad clears the touching flag; exits from other pads are
	/// ignored.
	/// </summary>
	public void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<CmpPad>() != null)
		{
			if (padLastTouched == other.GetComponent<CmpPad>())
				SetIsTouching(false);
		}
	}

	float _tweenPickupRadius = 0f;
	/// <summary>
	/// The setter shows the ring and maps 0..1 to an outer radius of 0.7..15.2. Alpha holds at 0.5
	/// up to 0.7, then falls to 0 at 1. Example: 0.85 gives r = 13.025, alpha 0.25 and material
	/// alpha 0.375.
	/// </summary>
	float tweenPickupRadius
	{
		get
		{
			return _tweenPickupRadius;
		}
		set
		{
			if (circlePickup.GetComponent<Renderer>().enabled == false)
				circlePickup.GetComponent<Renderer>().enabled = true;
			float r1 = 0.7f;
			float r2 = 15.2f;
			float r = r1 + value * (r2 - r1);

			float splitFade = 0.7f;
			float alpha = 1f - 
				(0.5f + 
				 Mathf.Max(0f, value - splitFade) / (1f - splitFade) 
				 * 0.5f);

			_tweenPickupRadius = value;
			circlePickup.Render(r, r - alpha * 0.3f, 1f);

			Color c = circlePickup.GetComponent<Renderer>().sharedMaterial.color;
			circlePickup.GetComponent<Renderer>().sharedMaterial.color = new Color(c.r,c.g,c.b,alpha * 1.5f);
		}
	}
	/// <summary>
	/// Called by the pickup tween on completion.
	/// </summary>
	void TweenPickup_End()
	{
		circlePickup.GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Every change restarts the timer and restores full alpha; leaving also calls PlayerLeftPad on
	/// padLastTouched.
	/// </summary>
	void SetIsTouching(bool state)
	{
		isTouchingPad=state;
		
		// Reset "health" timer
		timeHealthStart = Time.time;
		
		SetAlpha(1f);
		if (!state)
			padLastTouched.PlayerLeftPad();
	}
	
	/// <summary>
	/// Off a pad, perDone is the elapsed fraction of 0.5 s; for example, 0.6 s gives 1.2, capped to
	/// 1, which is fatal. On a pad, straying more than 40 units from the last pad is fatal. In both
	/// cases "fuhuo" = 1 picks Killbool, otherwise Kill runs, and the key is then cleared.
	/// </summary>
	void Update_Health()
	{
 
		// Not touching pad
		if (!isTouchingPad)
		{
            
                float timeSinceLastTouch = Time.time - timeHealthStart;
				float perDone = Mathf.Min (1f, timeSinceLastTouch / timeHealthMax);
                if (perDone >= 1f)
                {
                    if (PlayerPrefs.GetInt("fuhuo") == 1)
                    {
                    Killbool();
                    // Restarts the timer so the next check measures a fresh 0.5 s.
                    timeHealthStart = Time.time;
                    PlayerPrefs.SetInt("fuhuo", 0);
                    }
                    else
                    {
                    Kill();
                    timeHealthStart = Time.time;
                    PlayerPrefs.SetInt("fuhuo", 0);
                    }

                }
		}
		else
		{
			
			if (Vector3.Distance(transform.position,padLastTouched.transform.position) > 40)
			{	
                if(PlayerPrefs.GetInt("fuhuo") == 1)
                 {
                Killbool();
                PlayerPrefs.SetInt("fuhuo", 0);
                }
                else
                {
                Kill();
                PlayerPrefs.SetInt("fuhuo", 0);
                }

			}
		}
		
	}

    /// <summary>
    /// Checked by Stop, Shoot and CmpCamera's follow.
    /// </summary>
    public bool isKilled = false;
	/// <summary>
	/// Acts only on the first call: it sets timeScale to 0, shows the relives panel and disables
	/// Main plus two colliders found by name. The ball itself is not hidden.
	/// </summary>
	public void Kill()
	{
        if (!isKilled)
        {
            isKilled = true;
            Time.timeScale = 0;
            Shopping.instance.relives.SetActive(true);
            GameObject.Find("Main").GetComponent<Main>().enabled = false;
            GameObject.Find("spr_safeguard_bkg").GetComponent<Collider>().enabled = false;
            GameObject.Find("spr_heart_bkg").GetComponent<Collider>().enabled = false;
            print("kill");
   
        }
        


    }
    /// <summary>
    /// Has no isKilled guard; it freezes the game, hides the ball, records death statistics, zooms
    /// in and slows time.
    /// </summary>
    public void Killbool()
    {
        print("Killbool");
        isKilled = true;
        Main.freeze = true;
		Sfx.Play("sfxGameExplosion");
		Sfx.StopMusic(0);
		Main.instance.FlashBackground(Config.color_flash_hurt,1.5f);

		// A long trail time keeps the existing trail on screen; DisableTrail restores 0.4.
		trailRender.time = 1000f;
		meshRenderBall.enabled = false;
		meshRenderBallMask.enabled = false;

		rigidbody.velocity = Vector3.zero;
		GetComponent<Collider>().enabled = false;

		Statistics.deaths++;
		Statistics.deathIdx = padLastTouched.idxStep;

		padLastTouched.CheckDeathMark();

		// Zoom in
		Vector3 relPos = Camera.main.transform.InverseTransformPoint (transform.position);
		relPos.z = -8;
		float timeTween = 0.5f;
		Camera.main.transform.DOLocalMove (relPos, timeTween);
		DOTween.To (() => Camera.main.orthographicSize, x => Camera.main.orthographicSize = x, 8.21f, timeTween)
			.SetEase(Ease.InSine)
				.SetUpdate (false);

		// timeScale is first set to 1 (Kill may have set 0), then eased to 0.001; SetUpdate(false)
		// keeps these tweens on scaled time.
		Time.timeScale = 1;
		DOTween.To (() => Time.timeScale, x => Time.timeScale = x, 0.0010f, 0.5f)
			.SetEase (Ease.InSine)
				.SetUpdate (false);
		
		// Place the particle effect where the player is at
		particleExplode.transform.parent = null;
		particleExplode.transform.position = transform.position;
		particleExplode.Play(true);
		
		// Waits in real seconds, so the near-zero timeScale does not stall it.
		StartCoroutine(IKillThis(0.45f));
		
		
		Hearttimer.instence.DecreaseHeart(false);
	}

	/// <summary>
	/// Hides the trail and restores the short trail time after Killbool lengthened it.
	/// </summary>
	public void DisableTrail()
	{
		trailRender.enabled = false;
		trailRender.time = 0.4f;
	}

	/// <summary>
	/// Plays the game-over sound, stops the particles and hands control to Main.Died.
	/// </summary>
	IEnumerator IKillThis(float waitTime)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));
		Sfx.Play("sfxGameOver");
		particleExplode.Stop();
		Main.Died();
	}





	/// <summary>
	/// Editor aid showing the line to the next target.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position, targetLookAt);
		Gizmos.DrawSphere(targetLookAt, 0.2f);
	}
}
