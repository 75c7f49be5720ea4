/*
 * Plays the example's levels through Program.Command exactly as typed input would, then checks the
 * GUI entries, sounds, time scale and objects that the stub's Host recorded. Start resets the
 * statics that outlive a test (LANG, the sound and music switches, input, quit and the played
 * sounds), then loads level 0, which is built on the first typed click or run. Frame counts read
 * as game time at 60 frames a second, so a run of 60 covers one second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Each part of the game played through the example's levels, as `dotnet run --project example` plays it.
public class LevelTests {
	/// <summary>
	/// These are points on the 640×960 screen, and one point can stand for several buttons because
	/// different menus put different buttons there: for example, 400, 480 lies in the 80-wide
	/// square at (360, 440) that holds both soundOffButton and playButton.
	/// </summary>
	const string Play = "click 300 700", Pause = "click 600 50", Menu = "click 240 480", Restart = "click 320 480", Resume = "click 400 480";
	const string Options = "click 50 50", Music = Menu, Sound = Resume, Back = Pause;

	static void Start (string lang = "en_US.UTF-8") {
		Environment.SetEnvironmentVariable("LANG", lang);
		UserInterface.soundEnabled = UserInterface.musicEnabled = true;
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		Input.key = KeyCode.None;
		Host.quit = false;
		Host.played.Clear();
		Program.Start();
	}

	static void Type (params string[] commands) {
		foreach (string command in commands)
			Program.Command(command);
	}

	static Player Jumper () {
		GameObject g = GameObject.FindGameObjectWithTag("Player");
		return g == null ? null : g.GetComponent<Player>();
	}

	static bool Shows (string entry) {
		return Host.shown.Any(s => s.StartsWith(entry));
	}

	static GameObject Parachute () {
		// Finds the parachute by position: the player's first child, then that child's second
		// child, in the order Build adds them.
		return Jumper().transform.GetChild(0).GetChild(1).gameObject;
	}

	// Restart plays the level again, and after the same ending Menu goes back to the main menu.
	static void MenuAndRestartWork (params string[] toEnding) {
		Player before = Jumper();
		Type(Restart, "run 1");
		Assert.NotSame(before, Jumper());
		Assert.Equal(0, Jumper().points);
		Type(toEnding);
		Type(Menu, "run 1");
		Assert.Null(Jumper());
		Assert.True(Shows("Button PlayButtonEn"));
	}

	[Fact]
	public void MainMenuTogglesOptionsAndQuits () {
		Start();
		// The run 1 draws a frame after the clicks, so the entries show the toggled state.
		Type(Options, Music, Sound, "run 1");
		Assert.True(Shows("Button musicOffButton (200, 440, 80, 80)"));
		Assert.True(Shows("Button soundOffButton (360, 440, 80, 80)"));
		Assert.False(Camera.mainCamera.audio.enabled);
		Type(Music, "run 1");
		Assert.True(Shows("Button musicButton (200, 440, 80, 80)"));
		Assert.True(Camera.mainCamera.audio.enabled);
		Type(Back, "run 1");
		Assert.True(Shows("Button PlayButtonEn (160, 680, 320, 80)"));
		Type(Back);
		Assert.True(Host.quit);
	}

	[Fact]
	public void FlightJumpsThenGlidesSteersScoresAndIsFollowed () {
		Start();
		// At 30 frames the one-second jump still plays and the player hasn't moved; by frame 62
		// Yay2 has sounded and the player has dropped and moved forward.
		Type(Play, "run 30");
		Transform me = Jumper().transform;
		Assert.True(Jumper().an.IsPlaying("jump"));
		Assert.Equal(new Vector3(0, 20, 0), me.position);
		Assert.DoesNotContain("Yay2", Host.played);
		Type("run 32");
		Assert.Contains("Yay2", Host.played);
		Assert.True(me.position.y < 20 && me.position.z > 0);
		Type("axis Horizontal 1", "run 20", "axis Horizontal 0");
		float right = me.forward.x;
		Assert.True(right > 0);
		Type("tilt -0.5 0 0", "run 10");
		Assert.True(me.forward.x < right);
		Type("tilt 0 0 0", "axis Vertical -1", "run 60", "axis Vertical 0", "run 40");
		Assert.False(UserInterface.instance.isEndGameMenuActive);
		Assert.True(Jumper().points > 0 && Jumper().speed > 5);
		Assert.Contains("Wind", Host.played);
		Assert.True(Camera.mainCamera.transform.position.z > 0);
		// Past the edge of the ground nothing lies below: no points, and the glide goes on.
		int points = Jumper().points;
		// The ground spans x -500..500, so 5000 to the side no collider lies below.
		me.position += new Vector3(5000, 0, 0);
		Type("run 10");
		Assert.Equal(points, Jumper().points);
		Assert.True(Jumper().speed > 5);
	}

	[Fact]
	public void CrashIntoEnvEndsTheGame () {
		Start();
		Type(Play, "run 300");
		Assert.True(Shows("Box Game over\nScore: " + Jumper().points));
		Assert.Equal(0, Time.timeScale);
		Assert.Single(Host.played, "Bad1");
		Assert.DoesNotContain("Shute", Host.played);
		Vector3 at = Jumper().transform.position;
		Type("run 10");
		// At time scale 0 each frame's deltaTime is 0 and no trigger is checked, and the player
		// must stay put.
		Assert.Equal(at, Jumper().transform.position);
		MenuAndRestartWork("run 300");
	}

	static readonly string[] ToFinish = { "run 61", "axis Vertical -1", "run 60", "axis Vertical 0", "run 300" };

	[Fact]
	public void ReachingTheFinishWins () {
		Start();
		Type(Play);
		Type(ToFinish);
		Assert.True(Shows("Box You win\nScore: " + Jumper().points));
		// Unlike a crash, a win leaves time running, and steering no longer turns the player.
		Assert.Equal(1, Time.timeScale);
		Assert.Single(Host.played, "Shute");
		Assert.Single(Host.played, "Yay1");
		Assert.DoesNotContain("Bad1", Host.played);
		Assert.True(Parachute().GetComponent<Animation>().IsPlaying("para"));
		Assert.Null(Camera.mainCamera.GetComponent<SmoothFollow>().target);
		Quaternion turn = Jumper().transform.rotation;
		Type("axis Horizontal 1", "run 5");
		Assert.Equal(turn, Jumper().transform.rotation);
		MenuAndRestartWork(ToFinish);
	}

	[Fact]
	public void PauseStopsTimeUntilResumed () {
		Start();
		Type(Play, "run 70", Pause, "run 1");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("Button playButton (360, 440, 80, 80)"));
		Assert.False(Shows("Button pauseButton"));
		Vector3 at = Jumper().transform.position;
		Type("run 10");
		Assert.Equal(at, Jumper().transform.position);
		Type(Resume, "run 1");
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(at, Jumper().transform.position);
		// Resume left the game running, so Pause opens the menu again before Restart is clicked.
		Type(Pause);
		MenuAndRestartWork("run 70", Pause);
	}

	[Fact]
	public void MusicAndSoundOffCarryOverToTheFlight () {
		Start();
		Type(Options, Music, Sound, Back, Play, "run 300");
		Assert.False(Camera.mainCamera.audio.enabled);
		Assert.Null(GameObject.Find("_Audio"));
		Assert.True(Shows("Box Game over"));
		Assert.Empty(Host.played);
	}

	[Fact]
	public void RussianSystemLanguageShowsRussian () {
		Start("ru_RU.UTF-8");
		Type("run 1");
		Assert.True(Shows("Button PlayButtonRu (160, 680, 320, 80)"));
		Type(Play, "run 300");
		Assert.True(Shows("Box Игра окончена\nСчёт: "));
	}

	[Fact]
	public void KeyKRaisesTheEndMenu () {
		Start();
		Type(Play, "run 70", "key K", "run 2");
		Assert.True(UserInterface.instance.isEndGameMenuActive);
		Assert.False(Shows("Button pauseButton"));
		Assert.True(Parachute().activeSelf);
	}

	[Fact]
	public void TiltHeldAtTheStartPoseDoesNotPullBack () {
		Start();
		// The tilt is held before play begins, so the flight starts from this pose.
		Type("tilt 0 -0.5 -0.8", Play, "run 70");
		Assert.False(Jumper().an.IsPlaying("back"));
		Assert.Equal(2.5f, Camera.mainCamera.GetComponent<SmoothFollow>().distance);
	}

	[Fact]
	public void TurningRightAfterALeftTurnPlaysRight () {
		Start();
		// 62 frames get past the one-second jump.
		Type(Play, "run 62", "axis Vertical -1", "axis Horizontal -1", "run 3");
		Assert.True(Jumper().an.IsPlaying("left"));
		Type("axis Horizontal 1", "run 3");
		Assert.True(Jumper().an.IsPlaying("right"));
	}
}
