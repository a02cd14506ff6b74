/*
 * Attaches single game components to bare objects, builds only the parts each one needs, and
 * advances the engine host frame by frame to check what the component shows, animates or reports.
 * The frame counts are written against a 60-per-second step: 30 frames are 0.5 s, and t = 5/60 is
 * five frames. The helpers make shaderless materials, compare vectors within a tolerance, build a
 * five-sprite logo hierarchy and build moving sphere bodies. Static state such as the analytics
 * report list and randomlogo.OneOnly is reset by the tests that read it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Scene components added to plain objects, as a scene would hold them, then run frame by frame.
/// </summary>
public class ComponentTests : TestBase
{
	/// <summary>
	/// A material with a null shader is enough for these tests, which only read and write its
	/// colour and texture scale and offset.
	/// </summary>
	static Material Mat()
	{
		return new Material((Shader)null);
	}

	/// <summary>
	/// Positions and scales pass when they are within 1e-3 of the expected value. The Vector2
	/// overload below is stricter, at 1e-4, for texture scale and offset.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " got " + actual);
	}

	static void Near(Vector2 expected, Vector2 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " got " + actual);
	}

	[Fact]
	public void FpsShowsTheMeanRateInGreenAfterEachInterval()
	{
		// The component is only created here and never kept. The test reads what it draws through
		// the GUI stub's Shown list and colour.
		new GameObject("Fps").AddComponent<CmpFps>();

		// The reading appears on the 30th frame and not before, so the averaging interval is 30
		// frames, or 0.5 s. Thirty frames in 0.5 s gives the "60.00 FPS" text.
		EngineHost.RunFrames(29);
		Assert.Empty(GUI.Shown);
		EngineHost.RunFrames(1);

		Assert.Equal(new[] { "60.00 FPS" }, GUI.Shown);
		Assert.Equal(Color.green, GUI.color);
	}

	static randomlogo Logo()
	{
		// The five named children, each with a UISprite, exist before randomlogo is added, so the
		// component already finds them on its first frame.
		GameObject go = new GameObject("Logo");
		foreach (string name in LogoSprites)
		{
			new GameObject(name).AddComponent<UISprite>().transform.parent = go.transform;
		}
		return go.AddComponent<randomlogo>();
	}

	static readonly string[] LogoSprites = { "Sprite", "Sprite1", "Sprite2", "Sprite3", "Sprite4" };

	static string[] SpriteNames(randomlogo logo)
	{
		// Children are looked up by name in LogoSprites order, so index 0 is "Sprite" and the
		// array lines up with the expected LOGO, chong, chong1, su, su1 suffixes.
		return LogoSprites.Select(n => logo.transform.FindChild(n).GetComponent<UISprite>().spriteName).ToArray();
	}

	[Fact]
	public void RandomLogoPutsOneSetOnAllFiveSpritesOncePerRun()
	{
		// OneOnly is static and would otherwise carry over from an earlier test, so it is cleared
		// before the first logo runs.
		randomlogo.OneOnly = false;
		randomlogo first = Logo();
		EngineHost.RunFrames(1);

		string[] names = SpriteNames(first);
		// The set number is the first character of the first sprite name. For example, "3LOGO"
		// gives set "3", and every other sprite must then carry the same "3" prefix.
		string set = names[0].Substring(0, 1);
		Assert.InRange(int.Parse(set), 1, 4);
		Assert.Equal(new[] { set + "LOGO", set + "chong", set + "chong1", set + "su", set + "su1" }, names);

		randomlogo second = Logo();
		EngineHost.RunFrames(1);
		// After the first logo, any later logo in the same run leaves every sprite name empty.
		Assert.All(SpriteNames(second), n => Assert.Equal(string.Empty, n));
	}

	[Fact]
	public void LogoPlaysIntroThenLoopWhileFadingInItsConfigColours()
	{
		GameObject go = new GameObject("Logo3D");
		Animation animation = go.AddComponent<Animation>();
		AnimationClip intro = new AnimationClip { length = 1f };
		animation.AddClip(intro, "intro");
		animation.AddClip(new AnimationClip { length = 2f }, "loop");
		// The scene's default clip is the intro; nothing plays before Play.
		animation.clip = intro;
		CmpLogo logo = go.AddComponent<CmpLogo>();
		// The first frame runs before any material is assigned, so the component's startup must
		// cope with null materials. The animation is still stopped, because nothing has called
		// Play.
		EngineHost.RunFrames(1);
		Assert.False(animation.isPlaying);
		logo.materialBase = Mat();
		logo.materialBall = Mat();
		// One more than the wall colours, so the last one takes the first wall colour again.
		int walls = Config.color_walls.Length;
		logo.materialsColors = Enumerable.Range(0, walls + 1).Select(i => Mat()).ToArray();

		logo.Play();
		// Fade from 0 to 1 over 1 s. The alpha reads 0 straight after the call, is partway at 30
		// frames (0.5 s), and is full once the clip has switched.
		logo.Fade(0f, 1f, 1f);
		Assert.Equal(0f, logo.materialBase.color.a);
		EngineHost.RunFrames(30);
		Assert.InRange(logo.materialBall.color.a, 0.01f, 0.99f);
		// After 59 frames, just under the 1 s intro, the clip is still the intro. Two frames
		// later, past 1 s, it has become the loop clip.
		EngineHost.RunFrames(29);
		Assert.Equal("intro", animation.clip.name);
		EngineHost.RunFrames(2);

		Assert.Equal("loop", animation.clip.name);
		Assert.True(animation.isPlaying);
		Color logoColor = Config.color_logo, ballColor = Config.color_ball, wall = Config.color_walls[0];
		Assert.Equal(new Color(logoColor.r, logoColor.g, logoColor.b, 1f), logo.materialBase.color);
		Assert.Equal(new Color(ballColor.r, ballColor.g, ballColor.b, 1f), logo.materialBall.color);
		Assert.Equal(new Color(wall.r, wall.g, wall.b, 1f), logo.materialsColors[walls].color);
	}

	[Fact]
	public void CharacterAnimationStepsThroughTheSheetEveryFourTenths()
	{
		GameObject go = new GameObject("Character");
		Material material = Mat();
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		go.AddComponent<CmpCharacterAnimation>();

		// Frame 3 (t = 5/60): column 3, top row; frame 9 (t = 14/60): column 1, third row from the
		// top; t = 25/60 wraps to frame 0.
		EngineHost.RunFrames(5);
		// A scale of 0.25 on both axes means a 4 by 4 sheet. The offsets step in quarters, with y
		// 0.75 as the top row.
		Near(new Vector2(0.25f, 0.25f), material.GetTextureScale("_MainTex"));
		Near(new Vector2(0.75f, 0.75f), material.GetTextureOffset("_MainTex"));
		// The RunFrames calls add up: 5 + 9 = 14 frames and 14 + 11 = 25 frames. These match the
		// times in the comment above.
		EngineHost.RunFrames(9);
		Near(new Vector2(0.25f, 0.25f), material.GetTextureOffset("_MainTex"));
		EngineHost.RunFrames(11);
		Near(new Vector2(0f, 0.75f), material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void SpikesPulseEveryOtherSpikeAlongItsDirection()
	{
		CmpSpikesAnimated spikes = new GameObject("Spikes").AddComponent<CmpSpikesAnimated>();
		GameObject moving = new GameObject("Spike0");
		GameObject still = new GameObject("Spike1");
		still.transform.localPosition = new Vector3(5f, 5f, 5f);
		// Only the first spike of the two is expected to move. The second keeps its own (5, 5, 5)
		// position and unit scale, whatever base values it is given.
		spikes.AddSpike(moving, new Vector3(1f, 0f, 0f), Vector3.one, new Vector3(0f, 0f, 2f));
		spikes.AddSpike(still, Vector3.zero, Vector3.one, Vector3.up);

		// t = 5/60 is near the top of the 0.35 s sine: pulled back 0.25, normal height.
		EngineHost.RunFrames(5);
		Near(new Vector3(1f, 0f, -0.25f), moving.transform.localPosition);
		Near(Vector3.one, moving.transform.localScale);
		// t = 16/60 is near the bottom: back in place, 0.2 taller.
		EngineHost.RunFrames(11);
		Near(new Vector3(1f, 0f, 0f), moving.transform.localPosition);
		Near(new Vector3(1f, 1.2f, 1f), moving.transform.localScale);
		Near(new Vector3(5f, 5f, 5f), still.transform.localPosition);
		Near(Vector3.one, still.transform.localScale);
	}

	/// <summary>A moving sphere body; with a ball, the game's CmpBall (its Awake needs a camera,
	/// a trail and renderers; disabled so that its game-state Update stays out).</summary>
	static Rigidbody Body(string name, Vector3 from, Vector3 velocity, bool ball)
	{
		GameObject go = new GameObject(name);
		// The object stays inactive while its components are added, so their Awake runs only at
		// SetActive(true) at the end. By then the camera, trail, material and renderers are
		// already in place.
		go.SetActive(false);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = velocity;
		go.AddComponent<SphereCollider>();
		go.transform.position = from;
		if (ball)
		{
			GameObject cam = new GameObject("Main Camera");
			// The tag lets Camera.main find this camera.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			// The trail is a child of the ball object.
			new GameObject("Trail").AddComponent<TrailRenderer>().transform.parent = go.transform;
			CmpBall cmpBall = go.AddComponent<CmpBall>();
			cmpBall.matTint = Mat();
			cmpBall.meshRenderBall = new GameObject("BallMesh").AddComponent<MeshRenderer>();
			cmpBall.meshRenderBall.sharedMaterial = Mat();
			cmpBall.meshRenderBallMask = new GameObject("BallMask").AddComponent<MeshRenderer>();
			cmpBall.enabled = false;
		}
		go.SetActive(true);
		return body;
	}

	[Fact]
	public void TouchEffectPopsItsTargetOnABallHitAndEasesBack()
	{
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>();
		Transform target = new GameObject("Mesh").transform;
		target.parent = wall.transform;
		target.localScale = new Vector3(2f, 2f, 2f);
		wall.AddComponent<CmpTouchEffect>().SetTarget(target);

		Rigidbody plain = Body("Rock", new Vector3(-2f, 0f, 0f), new Vector3(10f, 0f, 0f), false);
		// A plain rigidbody hits the wall and stops within 30 frames, and the target's scale stays
		// at 2. Only a ball makes the effect pop.
		Assert.True(EngineHost.RunUntil(() => plain.velocity == Vector3.zero, 30));
		Assert.Equal(new Vector3(2f, 2f, 2f), target.localScale);

		Body("Ball", new Vector3(0f, 0f, -2f), new Vector3(0f, 0f, 10f), true);
		Assert.True(EngineHost.RunUntil(() => target.localScale.x != 2f, 30));
		// The pop is 1.35 times the resting scale of 2, which is 2.7. Three frames later the scale
		// is halfway back, at 2.35, and four frames after that it is exactly 2 again.
		Near(new Vector3(2.7f, 2.7f, 2.7f), target.localScale);
		EngineHost.RunFrames(3);
		Near(new Vector3(2.35f, 2.35f, 2.35f), target.localScale);
		EngineHost.RunFrames(4);
		Assert.Equal(new Vector3(2f, 2f, 2f), target.localScale);
	}

	[Fact]
	public void ExampleButtonsReportLevelStartAndFinish()
	{
		// The report list is static, so it is cleared before any component can add to it.
		Umeng.Analytics.ClearReports();
		new GameObject("Example").AddComponent<Example>();
		EngineHost.RunFrames(1);
		// Both buttons are drawn on the first frame. Each click is handled on the frame that
		// follows it, which is why a RunFrames call comes after each click.
		Assert.Equal(new[] { "StartLevel", "FinishLevel" }, GUI.Shown);

		GUI.Click("StartLevel");
		EngineHost.RunFrames(1);
		GUI.Click("FinishLevel");
		EngineHost.RunFrames(1);

		// The first two reports come from the component's own startup, before either button was
		// pressed.
		Assert.Equal(new[]
		{
			"Umeng: StartWithAppKeyAndChannelId appKey=app key, channelId=App Store",
			"Umeng: SetLogEnabled True",
			"Umeng: StartLevel your level name",
			"Umeng: FinishLevel your level name"
		}, Umeng.Analytics.Reports.ToArray());
	}

	[Fact]
	public void UmengManagerOutlivesSceneLoadsAndReportsPauseResumeAndQuit()
	{
		Umeng.Analytics.ClearReports();
		new GameObject("UmengManager").AddComponent<UmengManager>();
		// The scene builder adds nothing, so after the load only objects that survive a scene
		// change remain. The broadcasts below then reach the manager only if it outlived the load.
		EngineHost.RegisterScene("Empty", () => { });
		EngineHost.LoadScene("Empty");

		EngineHost.Broadcast("OnApplicationPause", true);
		EngineHost.Broadcast("OnApplicationPause", false);
		EngineHost.Broadcast("OnApplicationQuit");

		// Pause true, pause false and quit map, in that order, to onPause, onResume and
		// onKillProcess.
		Assert.Equal(new[] { "Umeng: onPause", "Umeng: onResume", "Umeng: onKillProcess" }, Umeng.Analytics.Reports.ToArray());
	}

	[Fact]
	public void CloseTapFiresItsAnimatorTrigger()
	{
		GameObject go = new GameObject("close");
		close button = go.AddComponent<close>();
		button.a = go.AddComponent<Animator>();

		// OnMouseDown is called directly, with no input event. The tap should set the animator's
		// "a2" trigger.
		button.OnMouseDown();
		Assert.True(button.a.IsTriggerSet("a2"));

		// Without an animator the tap does nothing, and does not throw.
		new GameObject("close2").AddComponent<close>().OnMouseDown();
	}
}
