/*
 * Tests what happens to the ball during a run. The tests move its rigidbody directly, place
 * pickups, walls and spikes on pads, and switch Main's static control type. They then check
 * statistics, the kill state and the shot direction. Dispose puts the control type back, because
 * it is static and would otherwise carry over into later tests.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What happens to the ball in a run: combos, pickups, walls, spikes and leaving a pad.
/// </summary>
public class PlayTests : RunTest
{
	static Rigidbody Body
	{
		get { return Main.ball.GetComponent<Rigidbody>(); }
	}

	/// <summary>
	/// Where Main's controls put a screen point: along its camera ray by the camera's height.
	/// </summary>
	static Vector3 Ground(Vector2 screen)
	{
		Ray ray = Camera.main.ScreenPointToRay(screen);
		return ray.origin + ray.direction * Camera.main.transform.position.y;
	}

	public override void Dispose()
	{
		// The control type is restored before the base cleanup runs.
		Main.controlType = Main.eControlType.autoAimTouch;
		base.Dispose();
	}

	[Fact]
	public void CleanLandingsInARowMakeACombo()
	{
		StartRun();
		Assert.True(ShootToNextPad());
		Assert.True(ShootToNextPad());

		Assert.Equal(2, Statistics.countCleanSequence);
	}

	[Fact]
	public void APickupAddsACoinAndGoes()
	{
		StartRun();
		CmpPad pad = CmpBall.padLastTouched;
		// The pickup is placed at the ball's own position, so the ball touches it within the next
		// three frames.
		pad.Setup_Pickup(pad.transform, Main.ball.transform.position, Color.white);
		CmpPickup pickup = pad.GetComponentInChildren<CmpPickup>();
		EngineHost.RunFrames(3);

		Assert.Equal(1, Statistics.pickupsCurrent);
		// The check uses == rather than Assert.Null, because a destroyed object only equals null
		// through the engine's overloaded operator.
		Assert.True(pickup == null);
		Assert.True(Shows("1"));
	}

	[Fact]
	public void HittingAWallBouncesTheBallAndCostsThePadAPoint()
	{
		StartRun();
		CmpPad pad = LevelGenerator.listPads.Find(p => p.idxStep == 2);
		int score = pad.score;
		Vector3 block = pad.GetComponentsInChildren<BoxCollider>()[0].transform.position;
		Vector3 outward = block - pad.transform.position;
		outward.y = 0f;
		outward.Normalize();
		// The ball starts 1.5 units outside the pad's first box collider and moves inward at 20
		// units/s. The direction is flattened to the horizontal plane first, so the throw stays
		// level.
		Body.position = block + outward * 1.5f;
		Body.velocity = -outward * 20f;

		EngineHost.RunUntil(() => Statistics.bounces > 0, 30);

		Assert.Equal(1, Statistics.bounces);
		Assert.Equal(score - 1, pad.score);
		Assert.True(Vector3.Dot(Body.velocity, outward) > 0f);
		// Bouncing off a wall does not change which pad the ball last touched.
		Assert.Same(pad, CmpBall.padLastTouched);
	}

	[Fact]
	public void SpikesTakeASafeguardAndKillWhenNoneIsLeft()
	{
		PlayerPrefs.SetInt("safeguard", 1);
		StartRun();
		CmpPad pad = LevelGenerator.listPads.Find(p => p.idxStep == 2);
		pad.Setup_Walls(2, 1, 1, 1, 0.5f, true, false, 3);
		EngineHost.RunFrames(1);
		// The spike is the one box collider on the pad that is a trigger.
		BoxCollider spike = System.Array.Find(pad.GetComponentsInChildren<BoxCollider>(), b => b.isTrigger);
		Vector3 away = Main.ball.transform.position;

		Body.position = spike.transform.position;
		EngineHost.RunFrames(3);
		// The first touch uses up the single safeguard, and the ball lives.
		Assert.Equal(0, PlayerPrefs.GetInt("safeguard"));
		Assert.False(Main.ball.isKilled);

		Body.position = away;
		// The ball is moved away for 0.2 s, so going back onto the spike counts as a fresh touch.
		// With no safeguard left, that touch kills the ball.
		EngineHost.RunSeconds(0.2f);
		Body.position = spike.transform.position;
		EngineHost.RunFrames(3);
		Assert.True(Main.ball.isKilled);
	}

	[Fact]
	public void ShootingOffThePadsKillsAfterHalfASecond()
	{
		StartRun();
		Main.controlType = Main.eControlType.touchForward;
		Program.Run("tap 710 300", System.IO.TextWriter.Null);
		Assert.True(Body.velocity.magnitude > 0f);

		// The shot leaves the pads, and the kill follows within 60 frames, or 1 s. The pad last
		// touched is still the starting pad at step 0.
		Assert.True(EngineHost.RunUntil(() => Main.ball.isKilled, 60));
		Assert.Equal(0, CmpBall.padLastTouched.idxStep);
	}

	[Fact]
	public void DriftingFromThePadAfterAReviveDiesWithoutASecondPrompt()
	{
		StartRun();
		// A revive has already been used in this run, so the kill does not open the revive prompt.
		PlayerPrefs.SetInt("fuhuo", 1);
		// Still touching its pad, as no trigger exit comes from a disabled collider.
		CmpBall.padLastTouched.GetComponent<Collider>().enabled = false;
		Body.position = CmpBall.padLastTouched.transform.position + Vector3.right * 50f;
		EngineHost.RunFrames(3);

		Assert.True(Main.ball.isKilled);
		Assert.False(Shopping.instance.relives.activeSelf);
	}

	[Fact]
	public void AStoppedSoundIsNotFreedAgainOnceReused()
	{
		LoadGame();
		ObjectPool<SfxInstance> pool = null;
		// The pool variable is declared first so that the factory lambda can refer to the pool the
		// new items belong to.
		pool = new ObjectPool<SfxInstance>(1, () => new SfxInstance { pool = pool });
		// A clip of 0.1 s: the first play's timer would end 0.05 s before the second one's.
		AudioClip clip = Resources.Load("musicGame") as AudioClip;
		SfxInstance sfx = pool.Get();
		sfx.Play(Vector3.zero, clip);
		sfx.Stop();
		EngineHost.RunFrames(3);
		Assert.Same(sfx, pool.Get());
		sfx.Play(Vector3.zero, clip);
		// With the 0.1 s clip this runs 0.17 s, long enough for the second play to end and hand
		// the instance back to the pool.
		EngineHost.RunSeconds(clip.length * 2f - 0.03f);

		Assert.Contains(sfx, pool.items);
	}

	[Fact]
	public void SwipeControlShootsAlongTheSwipe()
	{
		StartRun();
		Main.controlType = Main.eControlType.swipe;
		Vector2 from = new Vector2(360, 400);
		Vector2 to = new Vector2(600, 900);
		Input.Swipe(from, to);
		EngineHost.RunFrames(1);
		// The swipe has not shot the ball yet after one frame. The shot comes within the next two
		// frames.
		Assert.Equal(0f, Body.velocity.magnitude);
		EngineHost.RunFrames(2);

		Vector3 along = Ground(to) - Ground(from);
		// A dot product above 0.99 means the shot is within about 8 degrees of the swipe's
		// direction on the ground.
		Assert.True(Vector3.Dot(Body.velocity.normalized, along.normalized) > 0.99f);
	}

	[Fact]
	public void InvertedControlShootsAwayFromTheTap()
	{
		StartRun();
		Main.controlType = Main.eControlType.touchInverted;
		Vector3 ball = Main.ball.transform.position;
		Vector3 tapped = Ground(new Vector2(600, 900));
		Program.Run("tap 600 900", System.IO.TextWriter.Null);

		// A positive dot product means the shot goes away from the tapped ground point.
		Assert.True(Vector3.Dot(Body.velocity, ball - tapped) > 0f);
	}
}
