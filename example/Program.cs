// The start: builds levels 0 and 1 in code, with what an inspector would give them, and drives frames
// of the engine's stand-in from typed commands.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main () {
		// Makes the concatenated Time.timeScale in Print and the int.Parse in Command use
		// invariant formatting on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		string line;
		// Print follows every command, so after axis, tilt or key, which run no frame, it prints
		// the last frame's entries again.
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			Command(line);
			Print();
		}
	}

	public static void Start () {
		// LoadLevel only records the index; Build runs at the start of the next frame, which comes
		// with the first click or run.
		Host.loader = Build;
		Application.LoadLevel(0);
	}

	// click X Y, run N, axis NAME V, tilt X Y Z, key K | key None
	public static void Command (string line) {
		// A blank line leaves w empty and falls through to the default case.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length == 0 ? "" : w[0]) {
		case "click":
			// The click lasts one frame, so only that frame's GUI.Button calls can see it, and
			// later frames press nothing.
			Host.click = (Number(w[1]), Number(w[2]));
			Host.Frame();
			Host.click = null;
			break;
		case "run":
			for (int i = 0; i < int.Parse(w[1]) && !Host.quit; i++)
				Host.Frame();
			break;
		case "axis":
			// Axis values persist, so a stick set by "axis" acts on every later frame until it is
			// set again.
			Input.axes[w[1]] = Number(w[2]);
			break;
		case "tilt":
			Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
			break;
		case "key":
			Input.key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	static float Number (string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Print () {
		foreach (string entry in Host.shown)
			Console.WriteLine(entry.Replace("\n", " / "));
		if (Host.played.Count > 0)
			Console.WriteLine("sounds: " + string.Join(", ", Host.played));
		Host.played.Clear();
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			Console.WriteLine("player " + player.transform.position + " camera " + Camera.mainCamera.transform.position + " time scale " + Time.timeScale);
	}

	public static void Build (int level) {
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		if (level == 0) {
			Textures(new GameObject("Main Menu").AddComponent<MainMenu>());
			return;
		}
		// With the player at (0, 20, 0) facing +z, this is where SmoothFollow aims: (0, 20, 0)
		// minus 2.5 forward plus 5 up gives (0, 25, -2.5).
		cam.transform.position = new Vector3(0, 25, -2.5f);
		SmoothFollow follow = cam.AddComponent<SmoothFollow>();
		follow.distance = 2.5f;
		new GameObject("_Audio").AddComponent<SoundPlayer>();
		UserInterface ui = new GameObject("User Interface").AddComponent<UserInterface>();
		Textures(ui);
		ui.scoreEn = "Score";
		ui.scoreRu = "Счёт";
		ui.gameOverEn = "Game over";
		ui.gameOverRu = "Игра окончена";
		ui.youWinEn = "You win";
		ui.youWinRu = "Вы победили";

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 20, 0);
		player.AddComponent<CharacterController>();
		Player pl = player.AddComponent<Player>();
		pl.scoreEn = "Score";
		pl.scoreRu = "Счёт";
		player.AddComponent<Shaking>();
		follow.target = player.transform;
		// The order of creation matters: tests reach the parachute as the player's child 0, then
		// that child's child 1.
		GameObject letunsa = Child("!letunsa", player);
		// A length of 1 stops the jump after 60 frames at time scale 1, because each frame
		// advances clips by 1/60.
		Child("model", letunsa).AddComponent<Animation>().lengths["jump"] = 1;
		GameObject parachute = Child("parachute", letunsa);
		parachute.AddComponent<Animation>();
		// An inactive object gets no messages, and its animations don't advance until
		// SetActive(true).
		parachute.SetActive(false);

		// Ground spans y -2..0 and x and z -500..500; Finish covers x -20..20, y 0..2, z 20..60;
		// the Clouds trigger covers x -10..10, y 8..16, z 6..14.
		Box("Ground", "Env", new Vector3(0, -1, 0), new Vector3(1000, 2, 1000), false);
		Box("Finish", "Finish", new Vector3(0, 1, 40), new Vector3(40, 2, 40), false);
		Box("Clouds", "Env", new Vector3(0, 12, 10), new Vector3(20, 8, 8), true);
	}

	static GameObject Child (string name, GameObject parent) {
		GameObject child = new GameObject(name);
		// Copying the position first gives the child a zero offset, because setting parent keeps
		// the world position.
		child.transform.position = parent.transform.position;
		child.transform.parent = parent.transform;
		return child;
	}

	static void Box (string name, string tag, Vector3 position, Vector3 size, bool trigger) {
		GameObject box = new GameObject(name);
		box.tag = tag;
		box.transform.position = position;
		Collider collider = box.AddComponent<Collider>();
		collider.size = size;
		collider.isTrigger = trigger;
	}

	// Every texture is named after the field it fills.
	static void Textures (MonoBehaviour script) {
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(Texture2D))
				f.SetValue(script, new Texture2D { name = f.Name });
	}
}
