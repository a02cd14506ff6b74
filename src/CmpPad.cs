/*
 * Builds and runs one pad of the course. Setup creates the stacked circles, the sphere trigger and
 * the dotted line back to the previous pad; Setup_Walls then adds spinning rings of wall segments
 * with box colliders, optional spikes and at most one pickup. In the game state, Update turns the
 * distance lines to face the camera, runs the pad timer and the wave, and spins the rings. On the
 * first touch, InitTouch starts the timer circle, flashes and wobbles the pad, strips its
 * colliders, fades its walls, recolours the ball trail and scores. Static counters carry wall and
 * trail colour cycling from one pad to the next.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsável pela lógica do pad e os anéis obstáculos.
/// </summary>
public class CmpPad: MonoBehaviour {
	static float				radiusWave = 6.5f;

	/// <summary>
	/// Shared by every pad and incremented once per ring built, so ring colours keep cycling
	/// through Config.color_walls across pads.
	/// </summary>
	private static	int			step_colors = 0;
	/// <summary>
	/// Incremented once per first touch of any pad, so the ball trail steps through the wall
	/// colours pad by pad.
	/// </summary>
	private static	int			stepColorBallTrail = 0;

	const float					waveDuration = 0.7f;
	/// <summary>
	/// Set by TriggerWave; Update_Wave measures waveDuration from here.
	/// </summary>
	float						waveStartTime = 0;
	bool						isWave = false;

	void	Start() {

	}

	/// <summary>
	/// Must run before Setup_Walls, which reads `radius` set at the end. `radius` is used as a
	/// diameter, so every circle is built with radius / 2. The y offsets stack the layers from
	/// bottom to top: background -0.4, outline -0.3, centre -0.2, timer +0.1.
	/// </summary>
	public void Setup(bool isCheckpoint, float radius, Vector3 posPrevious) {
		//circle bkg
		this.circleBkgInactive = CmpRenderCircle.Create(this.transform, 0, radius / 2, 1, new Material(matTint));
		this.circleBkgInactive.name = "circleBkgInactive";
		this.circleBkgInactive.transform.localPosition = Vector3.up * -0.4f;
		this.circleBkgInactive.GetComponent<Renderer>().sharedMaterial.color = Config.color_pads;

		//circle center
		this.circleWaveCenter = CmpRenderCircle.Create(this.transform, 0, radius / 2 - Config.game_wall_thickness, 1, new Material(matTint));
		this.circleWaveCenter.name = "circleWaveCenter";
		this.circleWaveCenter.transform.localPosition = Vector3.up * -0.2f;
		this.circleWaveCenter.GetComponent<Renderer>().sharedMaterial.color = Config.color_background;

		//circle time
		this.circleTime = CmpRenderCircle.Create(this.transform, 0, radius / 2, 1, new Material(matTint));
		this.circleTime.name = "circleTime";
		this.circleTime.transform.localPosition = Vector3.up * 0.1f;
		this.circleTime.transform.localEulerAngles = Vector3.up * 90;
		// Update_Time and SetGamePausedHelperTime keep this (-1,1,1) sign when they shrink the
		// timer circle, so its mirrored orientation is kept.
		this.circleTime.transform.localScale = new Vector3(-1,1,1);
		this.circleTime.GetComponent<Renderer>().sharedMaterial.color = Config.color_pads;
		//circle time outline
		this.circleTimeOutline = CmpRenderCircle.Create(this.transform, 0, radius * 0.5f, 1, new Material(matTint));
		this.circleTimeOutline.name = "circleTimeOutline";
		this.circleTimeOutline.transform.localPosition = Vector3.up * -0.3f;
		this.circleTimeOutline.cmpColorTween = this.circleTimeOutline.gameObject.AddComponent<CmpColorTween>();
		// The outline is the pad colour at 0.2 alpha.
		this.circleTimeOutline.GetComponent<Renderer>().sharedMaterial.color = new Color(Config.color_pads.r, Config.color_pads.g, Config.color_pads.b, 0.2f);

		//line died
		if(this.trLineDied) {
			this.trLineDied.gameObject.GetComponent<MeshRenderer>().sharedMaterial = new Material(this.matTint);
			this.trLineDied.gameObject.GetComponent<MeshRenderer>().sharedMaterial.color = Config.color_pads;
		}
		//dotted line between pads
		if(this.idxLevel != 0 || this.idxStep != 0) {
			CmpRenderDottedLine dl = CmpRenderDottedLine.Create(this.transform, (this.transform.position - posPrevious).normalized, Vector3.Distance(this.transform.position, posPrevious), new Material(Main.instance.tint));
			dl.transform.position = posPrevious + Vector3.up * -2;
		}

		// These objects stay hidden until InitTouch turns them on.
		this.listActiveObjects = new List<GameObject>();
		this.listActiveObjects.Add(this.circleTimeOutline.gameObject);
		this.listActiveObjects.Add(this.circleTime.gameObject);
		foreach(GameObject o in listActiveObjects) {
			o.SetActive(false);
		}

		// Until the pad is touched, the trigger only covers the inner area, for example radius 10
		// and thickness 1 give 5 - 1 - 0.4 = 3.6. InitTouch later widens it to radius / 2.
		this.GetComponent<SphereCollider>().radius = radius / 2 - Config.game_wall_thickness - 0.4f;
		this.radius = radius;
	}

	/// <summary>
	/// Ring i is built at radius / 2 + i * thickness. Every ring gets the same seed, so rings with
	/// the same side count get the same segment sizes, while the side count itself comes from
	/// UnityEngine.Random.
	/// </summary>
	public void Setup_Walls(int seed, int rings, int sidesA, int sidesB, float volume, bool isSpikes, bool isPickup, int score) {
		float radius = this.radius / 2;
		float thickness = Config.game_wall_thickness;
		this.score = score;

		//spikes only for last ring
		if(isSpikes) {
			// Spikes force a single ring.
			rings = 1;
		}

		//a generator for randomness
		System.Random r = new System.Random(seed);
		this.goWalls = new GameObject[rings];
		for(int i = 0; i < rings; i++) {
			// For example, radius 10 and thickness 1 put ring 0's outer edge at 5 and ring 1's at
			// 6.
			this.goWalls[i] = this.Setup_Wall(seed, radius + i * thickness, thickness, sidesA, sidesB, volume, i, isSpikes, isPickup);
		}
	}

	/// <summary>
	/// Splits one ring into `sides` equal slots and puts one randomly sized segment at the start of
	/// each. For example, radius 5 gives a circumference of about 31.4; with 4 sides and a ball
	/// radius of 0.5, sizePerSide is 1.6, perc_walls is about 0.051 and perc_open_volume is (7.85 -
	/// 1.6) / 31.4, about 0.199.
	/// </summary>
	GameObject Setup_Wall(int seed, float radius, float thickness, int sidesA, int sidesB, float volume, int idxRing, bool isSpikes, bool isPickup) {
		int side;

		//select sides
		int sides = sidesA;
		if(UnityEngine.Random.value <= 0.5f) {
			sides = sidesB;
		}

		//circumference
		float circum = Mathf.PI * (radius * 2);
		//size of each wall
		float sizePerSide = (Main.ball.radius + 0.3f) * 2;
		//empty space between walls = perc of volume not in use by walls
		float perc_open_volume = (circum / sides - sizePerSide) / circum;
		//min perc of walls == 1 segment
		float perc_walls = sizePerSide / circum;

		//create parent go
		GameObject goWall = new GameObject("Wall Spinning");
		goWall.transform.parent = this.transform;
		goWall.transform.localPosition = Vector3.zero + Vector3.up * 1.3f;
		goWall.layer = Main.padLayer;

		//a generator for randomness
		System.Random r = new System.Random(seed);

		Color color = Config.color_walls[step_colors++ % Config.color_walls.Length];

		//start making segments
		for(side = 0; side < sides; side++) {
			//segment size
			float perc = (perc_walls) + (float)r.NextDouble() * (volume * perc_open_volume - perc_walls);
			// This is the slot's start angle in degrees, for example 0, 90, 180 and 270 for 4
			// sides.
			float dir = side * (360f / sides);

			//define parent transform
			Transform tr_parent = this.transform;

			//pickup goes on top
			if(isPickup && !this.hasPickup) {
				//cmp pickup
				float perc_mid = perc_open_volume - perc;
				// The pickup sits halfway between the segment's end and perc_open_volume of the
				// turn. For example, perc 0.1 and perc_open_volume 0.2 give dir + 0.15 * 360 = dir
				// + 54 degrees.
				float dir_mid = dir + (perc + perc_mid / 2) * 360;
				float dir_rad = dir_mid * Mathf.Deg2Rad;
				// Using sin(-angle) for z matches Unity's rotation about y, so this position lines
				// up with segments rotated by eulerAngles.y = dir.
				Vector3 pos = goWall.transform.position + (new Vector3(Mathf.Cos(dir_rad), 0, Mathf.Sin(-dir_rad))) * (radius - thickness / 2);
				this.hasPickup = true;
				this.Setup_Pickup(goWall.transform, pos, Config.color_ball);
			}

			//wall = render
			CmpColorTween cmpColor = null;
			if(isSpikes) {
				//mesh
				GameObject goRender1 = new GameObject("strips");
				goRender1.transform.position = goWall.transform.position;
				goRender1.transform.parent = goWall.transform;
				goRender1.layer = Main.padLayer;

				CmpRenderCircle cm1 = CmpRenderCircle.Create(goRender1.transform, radius - thickness, radius, perc, new Material(Main.instance.tint));
				cm1.material.color = color;
				cm1.transform.eulerAngles = Vector3.up * dir;
				cm1.isSpikes = isSpikes;
				cmpColor = cm1.gameObject.AddComponent<CmpColorTween>();
				cm1.cmpColorTween = cmpColor;

				//cover with spikes
				cm1.cmpPad = this;
				float spikewidth = 0.9f;
				float deg_per_spike = (spikewidth / circum) * 360;
				// Spike count is the segment's arc length divided by 0.9, rounded down; the loop
				// below centres the leftover angle.
				int spikes = Mathf.FloorToInt((perc * circum) / spikewidth);
				for(int s = 0; s < spikes; s++) {
					// Worked example: perc 0.1 on a circumference of 31.4 gives an arc of 3.14, so
					// 3 spikes of about 10.3 degrees each inside a 36-degree segment. That leaves
					// about 5.06 degrees, and half of it, 2.53, shifts every spike.
					float perc_no_spike = (perc * 360) - spikes * deg_per_spike;
					float deg_to_start = dir + s * deg_per_spike;
					float deg_to_center = deg_to_start + (deg_per_spike / 2);
					deg_to_center += (perc_no_spike / 2);
					float rad = deg_to_center * Mathf.Deg2Rad;

					GameObject goSpike = this.CreateTriangle();
					goSpike.transform.parent = goRender1.transform;
					goSpike.layer = Main.padLayer;
					goSpike.transform.localScale = new Vector3(0.6f, 0.33f, 1);
					goSpike.transform.position = goRender1.transform.position + new Vector3(Mathf.Cos(rad), 0, Mathf.Sin(-rad)) * (radius - 0.05f);
					// The x of 90 lays the triangle flat, and the y turns it to match the angle it
					// was placed at.
					goSpike.transform.eulerAngles = new Vector3(90, rad * Mathf.Rad2Deg + 90, 0);
					// Spikes share the segment's material, so any colour or alpha tween on the
					// segment also shows on its spikes.
					goSpike.GetComponent<Renderer>().sharedMaterial = cm1.GetComponent<Renderer>().sharedMaterial;
				}

				//define parent transform
				tr_parent = cm1.transform;

				//if first ring, move spikes so they appear over the main circle
				if(idxRing == 0) {
					// Only ring 0's spikes are raised by 1, so they are drawn above the pad's main
					// circle.
					goRender1.transform.localPosition += Vector3.up * 1;
				}
			} else {
				//render circle
				CmpRenderCircle cm1 = CmpRenderCircle.Create(goWall.transform, radius - thickness, radius, perc, new Material(Main.instance.tint));
				cm1.material.color = color;
				cm1.transform.eulerAngles = Vector3.up * dir;
				cm1.isSpikes = isSpikes;
				cmpColor = cm1.gameObject.AddComponent<CmpColorTween>();
				cm1.cmpColorTween = cmpColor;
				cm1.cmpPad = this;

				//define parent transform
				tr_parent = cm1.transform;
			}

			//colliders
			float wallThickness = 0.4f;
			float wallHeight = 0.05f;
			// Blocks are 0.4 wide, rounded up to cover the arc: an arc of 3.14 gives 8 blocks,
			// each centred at (i + 0.5) / 8 of the segment's angle.
			int walls = Mathf.CeilToInt((perc * circum) / wallThickness);
			for(int i = 0; i < walls; i++) {
				float rad = ((dir * Mathf.Deg2Rad) + ((i + 0.5f) * (perc * (2 * Mathf.PI))) / walls);
				GameObject goBlock = new GameObject("block");
				goBlock.transform.parent = tr_parent;
				goBlock.layer = Main.padLayer;

				BoxCollider bc = goBlock.AddComponent<BoxCollider>();
				// Spike blocks are triggers, while plain wall blocks stay solid and use
				// matPhysWall.
				if(isSpikes) {
					bc.isTrigger = true;
				}
				// Spike colliders are only 0.05 of the wall thickness deep, while plain walls use
				// the full thickness.
				float height = isSpikes ? wallHeight * thickness : 1f * thickness;
				bc.size = new Vector3(wallThickness, 8, height);
				bc.transform.position = tr_parent.position + new Vector3(Mathf.Cos(rad), 0, Mathf.Sin(-rad)) * (radius - height / 2);
				bc.transform.localEulerAngles = new Vector3(0, rad * Mathf.Rad2Deg + 90, 0);
				bc.material = this.matPhysWall;
			}

			// Init runs after the blocks exist; they have no renderer, so it picks up only the
			// segment's material.
			if(cmpColor != null) {
				cmpColor.color = color;
				cmpColor.Init();
			}
		}

		return goWall;
	}

	/// <summary>
	/// The triangle is 1 wide at the base with its tip at y 1.5. The caller assigns its material.
	/// </summary>
	GameObject	CreateTriangle() {
		GameObject	go = new GameObject("Triangle");
		MeshFilter	mf = go.AddComponent<MeshFilter>();
		MeshRenderer mr = go.AddComponent<MeshRenderer>();
		Mesh mesh = mf.mesh;
		mesh.Clear();
		mesh.vertices = new Vector3[] { new Vector3(-0.5f,0,0), new Vector3(0,1.5f), new Vector3(0.5f,0,0) };
		mesh.uv = new Vector2[] { new Vector2(0,0), new Vector2(0,1), new Vector2(1,1) };
		mesh.triangles = new int[] { 0, 1, 2 };
		return go;
	}

	/// <summary>
	/// The renderer's material is replaced with a copy before it is tinted, so the new colour does
	/// not change the prefab's material.
	/// </summary>
	public	void	Setup_Pickup(Transform trParent, Vector3 position, Color color) {
		//	Instantiate Pickup
		CmpPickup pickup = Instantiate(Main.instance.pickuprefab);
		//	Setup its color and position
		MeshRenderer mr = pickup.gameObject.GetComponentInChildren<MeshRenderer>();
		mr.sharedMaterial = new Material(mr.sharedMaterial);
		mr.sharedMaterial.color = color;
		pickup.transform.position = position;
		pickup.transform.parent = trParent;
		var cmpCol = pickup.gameObject.AddComponent<CmpColorTween>();
		cmpCol.color = color;
	}

	/// <summary>
	/// Only this pad's death line is shown; any other pad's active line is hidden. The line is
	/// always placed at the same fixed height.
	/// </summary>
	public void ShowDeathMark(Vector3 position) {
		position.y = -3.339159f;

		foreach(CmpPad cp in LevelGenerator.listPads) {
			if(cp) {
				if(cp == this) {
					cp.trLineDied.transform.position = position;
					cp.trLineDied.gameObject.SetActive(true);
				} else {
					if(cp.trLineDied.gameObject.activeSelf) {
						cp.trLineDied.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Nothing runs outside the game state. During freeze, only the camera-facing lines update.
	/// Rings alternate direction and rings after the first turn 1.3 times faster: turnSpeed 70
	/// gives 70, -91, 91 degrees per second.
	/// </summary>
	void Update() {
		if(Main.guiManager.stateCurrent == Main.guiManager.stateGame) {
			//trLineDistance
			this.trLineDistance.eulerAngles = Main.camera.transform.eulerAngles;
			//trLineDistance
			if(this.trLineDied.gameObject.activeSelf) {
				this.trLineDied.eulerAngles = Main.camera.transform.eulerAngles;
			}

			//update circle time
			if(Main.freeze) {
				return;
			}
			this.Update_Time();
			this.Update_Wave();
			//walls
			if(!Main.freeze) {
				if(this.goWalls.Length > 0) {
					for(int i = 0; i < this.goWalls.Length; i++) {
						if(this.goWalls[i]) {
							float speed = this.turnSpeed * (i % 2 == 0 ? 1 : -1);
							if(i > 0) {
								speed *= 1.3f;
							}
							this.goWalls[i].transform.Rotate(Vector3.up * Time.deltaTime * speed);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The guarded block runs only on the first touch while the ball is alive. Every call still
	/// checks the death mark, restarts the countdown from zero and triggers the wave.
	/// </summary>
	public void InitTouch() {
		if(!this.isTouchedByBall && !Main.ball.isKilled) {
			this.isTouchedByBall = true;
			// This widens the trigger from the inner area set in Setup to the whole pad.
			this.GetComponent<SphereCollider>().radius = this.radius / 2;

			//	Activate objects
			foreach(var obj in this.listActiveObjects)
				obj.SetActive(true);
			this.circleWaveCenter.gameObject.SetActive(false);

			//flash it
			var cmp_circlePad = this.circleTime.gameObject.AddComponent<CmpColorTween>();
			// The flash is limited to the timer circle's own material.
			cmp_circlePad.materials = new List<Material>() {this.circleTime.GetComponent<Renderer>().sharedMaterial};
			cmp_circlePad.color = Config.color_pads;
			cmp_circlePad.color.a = 1;
			cmp_circlePad.FlashColor(Color.Lerp(Config.color_pads, Config.color_ball, 0.5f), 1);

			this.WobbleEffect();

			//fade out bkg
			this.circleBkgInactive.GetComponent<Renderer>().enabled = false;

			//hide all pad colliders
			BoxCollider [] padColliders = this.GetComponentsInChildren<BoxCollider>();
			for(int i = 0; i < padColliders.Length; i++) {
				UnityEngine.Object.Destroy(padColliders[i]);
			}

			//fade out walls
			if(this.idxStep == 0) {
				this.RemoveAllWalls();
			} else {
				//walls
				var childs_all = this.GetComponentsInChildren<CmpColorTween>();
				for(int i = 0; i < childs_all.Length; i++) {
					if(childs_all[i].name.Contains("circle")) {
					} else {
						childs_all[i].FadeToAlpha(0, 0.25f, this.RemoveAllWalls);
					}
				}
			}

			//set the player color
			DBTypes.Levels level = DB.levels[this.idxLevel];
			// The second argument is true only when the first colour set in DB matches the current
			// ball and background colours.
			Main.ball.SetColorTrail(Config.color_walls[stepColorBallTrail++ % Config.color_walls.Length], DB.colors[0].ball == Config.color_ball && DB.colors[0].bkg == Config.color_background);

			//game gets faster
			if(this.idxLevel != Main.idxLastCheckPoint || this.idxStep != 0) {
				Main.guiManager.stateGame.Score(this.score, this);
			}
		}
		//check if it's a Death Mark pad
		this.CheckDeathMark();

		this._isCountingDown = true;
		this._padTimeCountdown = 0;

		//Trigger the wave
		this.TriggerWave();
	}

	/// <summary>
	/// The `this == null` test uses Unity's destroyed-object comparison, so a destroyed pad does
	/// nothing.
	/// </summary>
	public void CheckDeathMark() {
		if(this == null) {
			return;
		}

		//check if it's a Death Mark pad
		if(Statistics.deathIdx == this.idxStep) {
			this.ShowDeathMark(this.transform.position);
		} else {
			this.trLineDied.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Wall renderers are hidden, not destroyed. Clearing goWalls stops Update from spinning them
	/// and makes later calls skip straight to the pickup check.
	/// </summary>
	void RemoveAllWalls() {
		foreach(GameObject g in this.goWalls) {
			if(g) {
				MeshRenderer[] mrs = g.GetComponentsInChildren<MeshRenderer>();
				for(int i = 0; i < mrs.Length; i++) {
					mrs[i].enabled = false;
				}
			}
		}
		this.goWalls = new GameObject[0];

		//a pickup might be included
		if(this != null) {
			CmpPickup pickup = this.GetComponentInChildren<CmpPickup>();
			if(pickup) {
				pickup.DestroyPickup();
			}
		}
	}

	/// <summary>
	/// Reading MeshFilter.mesh gives a per-object instance, so each one is destroyed here to free
	/// it along with the pad.
	/// </summary>
	void OnDestroy() {
		MeshFilter[] childs_filter= this.GetComponentsInChildren<MeshFilter>();
		for(int i = 0; i < childs_filter.Length; i++) {
			UnityEngine.Object.Destroy(childs_filter[i].mesh);
			childs_filter[i].mesh = null;
		}
	}

	/// <summary>
	/// From step 1 on, the timeout sound starts. The previously touched pad's sound is stopped
	/// through its OnTriggerExit, and both pulse fields are set back to -1 so Update_Time restarts
	/// the ball alpha pulse.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		if(Main.guiManager.stateCurrent == Main.guiManager.stateGame) {
			if(other.gameObject.GetComponent<CmpBall>() != null) {
				if(this.idxStep >= 1) {
					this.sfxPad = Sfx.Play("sfxGameTimeout");
				}
				if(CmpBall.padLastTouched != this) {
					CmpBall.padLastTouched.OnTriggerExit(other);
				}
				this._lerpTime = this._lerpTimer = -1;
				Main.ReachedPad(this);
			}
		}
	}

	public void OnTriggerExit(Collider other) {
		if(Main.guiManager.stateCurrent == Main.guiManager.stateGame) {
			if(other.gameObject.GetComponent<CmpBall>() != null) {
				if(this.sfxPad != null) {
					this.sfxPad.Stop();
				}
			}
		}
	}

	public void PlayerLeftPad() {
		this._isCountingDown = false;
	}

	private void TriggerWave() {
		this.isWave = true;
		this.waveStartTime = Time.time;
	}

	/// <summary>
	/// When 0.7 s have passed since TriggerWave, the wave ends and trLineDistance is stretched to
	/// 200 on x.
	/// </summary>
	private void Update_Wave() {
		if(this.isWave) {
			var percentage = Mathf.Min(1f, (Time.time - waveStartTime) / waveDuration);
			if(percentage >= 1)
			{
				isWave = false;
				var distScale = this.trLineDistance.localScale;
				this.trLineDistance.localScale = new Vector3(200, distScale.y, distScale.z);
			}
		}
	}

	/// <summary>
	/// Tweens the wobble value from 0 to 1 over 0.3 s with a bounce ease. The property setter turns
	/// that value into the pad's scale.
	/// </summary>
	private void WobbleEffect() {
		if(this.circleTime) {
			this.tweenWobblePad = 0;

			DOTween.To(() => {
				return this.tweenWobblePad;
			}, x => {
				this.tweenWobblePad =x;
			}, 1, 0.3f).SetEase(Ease.OutBounce).OnComplete(this.tweenWobblePad_End);
		}
	}

	float	_tweenWobblePad;
	float	tweenWobblePad {
		get {
			return this._tweenWobblePad;
		}
		set {
			//value goes from 0 to 1
			float wMin = 1.3f;
			float wMax = 1f;
			// Value 0 gives scale 1.3, 0.5 gives 1.15 and 1 gives 1, so the pad shrinks back to
			// normal size.
			float wScale = wMin + value * (wMax - wMin);

			// This guards against the pad being destroyed while the tween is still running.
			if(this) {
				this.transform.localScale = Vector3.one * wScale;
			}

			this._tweenWobblePad = value;
		}
	}
	void	tweenWobblePad_End() {
	}

	/// <summary>
	/// Returns the part of timeStayAlive that has passed. A timeStayAlive of 0 means the pad never
	/// times out. When time runs out while the ball last touched this pad, the "fuhuo" pref chooses
	/// Killbool (if 1) or Kill and is reset to 0 either way.
	/// </summary>
	private float Update_Time() {
		//pause with freeze
		if(Main.freeze) {
			return 1;
		}

		//for pure safe pads
		if(this.timeStayAlive == 0) {
			return 0;
		}

		if(this._isCountingDown) {
			this._padTimeCountdown += Time.deltaTime;
			var percentage = Mathf.Min(1f, (this._padTimeCountdown / this.timeStayAlive));
			// For example, timeStayAlive 4 and 1 s counted give 0.25, so the circle scales to
			// (-0.75, 0.75, 0.75).
			this.circleTime.transform.localScale = new Vector3(-1,1,1) * (1f - percentage);
			if(percentage >= 1) {
				if(CmpBall.padLastTouched == this) {
                    if (PlayerPrefs.GetInt("fuhuo") == 1)
                    {
                        Main.ball.Killbool();
                        PlayerPrefs.SetInt("fuhuo", 0);
                    }
                    else
                    {
                        Main.ball.Kill();
                        PlayerPrefs.SetInt("fuhuo", 0);
                    }
                    
                }
				this._isCountingDown = false;
			} else {
				// After OnTriggerEnter sets both fields to -1, the first frame starts a 0.9 s
				// interval. Each time the timer passes -0.15, the interval is cut to a quarter
				// (0.9, 0.225, 0.056...), so the pulses speed up. The ball's alpha is 1 while the
				// timer is at or above 0, then drops to 0.7 at -0.05 and 0.4 at -0.1.
				if(this._lerpTimer <= -0.15f) {
					if(this._lerpTime == -1) {
						this._lerpTime = this._lerpTimer = 0.9f;
						return percentage;
					}
					this._lerpTime *= 0.25f;
					this._lerpTimer = this._lerpTime;
				}
				this._lerpTimer -= Time.deltaTime;
				Main.ball.SetAlpha(Mathf.Lerp(1, 0.4f, Mathf.Clamp01(-this._lerpTimer * 10f)));
			}
			return percentage;
		}
		return 1;
	}

	/// <summary>
	/// Gives back 0.25 s of the countdown, never going below zero, and redraws the timer circle
	/// right away.
	/// </summary>
	public void SetGamePausedHelperTime() {
		if(this._isCountingDown && this.timeStayAlive > 0) {
			this._padTimeCountdown -= 0.25f;
			if(this._padTimeCountdown < 0f) {
				this._padTimeCountdown = 0f;
			}
			this.circleTime.transform.localScale = new Vector3(-1,1,1) * (1f - Mathf.Min(1f, (this._padTimeCountdown / this.timeStayAlive)));
		}
	}

	bool			_isCountingDown = false;
	float			_padTimeCountdown = 0;

	/// <summary>
	/// A value of -1 in both fields marks a pulse that has not started; OnTriggerEnter sets this.
	/// </summary>
	float			_lerpTimer = -1;
	float			_lerpTime = -1;

	[HideInInspector]
	public int		idxLevel = 0;
	[HideInInspector]
	public int		idxStep = 0;
	[HideInInspector]
	public Vector3	posPath = Vector3.zero;
	[HideInInspector]
	public Vector3	dirPath = Vector3.zero;
	[HideInInspector]
	public float	dampingFactor = 1;
	[HideInInspector]
	public float	turnSpeed = 70;
	/// <summary>
	/// A value of 0 means the pad never times out in Update_Time.
	/// </summary>
	[HideInInspector]
	public float	timeStayAlive = 0;
	/// <summary>
	/// This stays empty until Setup_Walls fills it, and RemoveAllWalls empties it again.
	/// </summary>
	GameObject		[]goWalls = new GameObject[0];
	[HideInInspector]
	public float	radius;
	[HideInInspector]
	public int		score = 3;
	[HideInInspector]
	public SfxInstance	sfxPad;

	public Transform	trWall;
	public Transform	trLineDistance;
	public Transform	trLineDied;
	public PhysicMaterial matPhysWall;

	[HideInInspector]
	public bool			isTouchedByBall = false;

	CmpRenderCircle		circleTime;
	CmpRenderCircle		circleTimeOutline;
	CmpRenderCircle		circleBkgInactive;
	CmpRenderCircle		circleWaveCenter;

	List<GameObject>		listActiveObjects;

	/// <summary>
	/// Each circle in Setup gets its own new Material made from this, so tinting one circle does
	/// not change the others.
	/// </summary>
	Material	matTint {
		get {
			return Main.instance.GetTint;
		}
	}

	bool	hasPickup = false;
}
