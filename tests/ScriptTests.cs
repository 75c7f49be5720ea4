/*
 * Tests single scripts in scenes built by hand, driving frames one at a time with Host.Frame.
 * Scene gives each test an empty level: its loader builds nothing, its one frame destroys what the
 * previous test left, and then the time scale and the list of sounds are reset.
 */
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {
	// An empty level, built by the stand-in's frame, for a test to fill.
	static void Scene () {
		Host.loader = level => { };
		Application.LoadLevel(0);
		Host.Frame();
		Time.timeScale = 1;
		Host.played.Clear();
	}

	[Fact]
	public void FollowingCameraStandsBehindAndAboveTheTargetOnceTheJumpEnds () {
		Scene();
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(1, 2, 3);
		GameObject letunsa = new GameObject("!letunsa");
		letunsa.transform.parent = target.transform;
		GameObject model = new GameObject("model");
		model.transform.parent = letunsa.transform;
		Animation an = model.AddComponent<Animation>();
		an.lengths["jump"] = 1;
		an.Play("jump");
		FollowingCamera cam = new GameObject("camera").AddComponent<FollowingCamera>();
		cam.target = target;
		// Advance adds 1/60 a frame, so after 30 frames the one-second jump still plays and the
		// camera hasn't moved; by frame 61 the jump has ended.
		for (int i = 0; i < 30; i++)
			Host.Frame();
		Assert.Equal(Vector3.zero, cam.transform.position);
		for (int i = 0; i < 31; i++)
			Host.Frame();
		// This is the target (1, 2, 3) moved 2 back along z and 4 up.
		Assert.Equal(new Vector3(1, 6, 1), cam.transform.position);
		target.transform.position = new Vector3(9, 9, 9);
		Host.Frame();
		// The camera doesn't follow a target that moves afterwards.
		Assert.Equal(new Vector3(1, 6, 1), cam.transform.position);
	}

	[Fact]
	public void ShakingJoltsTheCameraOnlyInsideAnEnvTrigger () {
		Scene();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject jumper = new GameObject("jumper");
		jumper.AddComponent<CharacterController>();
		jumper.AddComponent<Shaking>();
		GameObject zone = new GameObject("zone");
		zone.AddComponent<Collider>().isTrigger = true;
		bool Jolts (string tag, Vector3 at) {
			zone.tag = tag;
			zone.transform.position = at;
			bool moved = false;
			for (int i = 0; i < 20; i++) {
				Host.Frame();
				moved |= cam.transform.position != Vector3.zero;
			}
			return moved;
		}
		// At (0, 0, 5) the unit trigger misses the unit controller at the origin, because Overlaps
		// finds 5 × 2 = 10 ≥ 1 + 1.
		Assert.False(Jolts("Env", new Vector3(0, 0, 5)));
		Assert.False(Jolts("Finish", Vector3.zero));
		Assert.True(Jolts("Env", Vector3.zero));
	}

	[Fact]
	public void SoundPlayerPlaysLoadedClipsOnlyWhileSoundIsOn () {
		Scene();
		new GameObject("_Audio").AddComponent<SoundPlayer>();
		AudioSource source = new GameObject("source").AddComponent<AudioSource>();
		// This frame runs the SoundPlayer's Awake and Start, which the stub defers, before
		// PlaySound is called.
		Host.Frame();
		UserInterface.soundEnabled = true;
		SoundPlayer.PlaySound("Wind");
		UserInterface.soundEnabled = false;
		SoundPlayer.PlaySound("Bad1");
		SoundPlayer.PlaySound("Yay1", true, source.transform);
		UserInterface.soundEnabled = true;
		// PlaySound checks the sound switch at the moment of the call, so only the calls made
		// while it was on were played.
		Assert.Equal(new[] { "Wind", "Yay1" }, Host.played);
		Assert.True(source.loop);
	}
}
