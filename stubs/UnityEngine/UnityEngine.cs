// A plain stand-in for the Unity engine, which these machines lack and no registry serves: only what the
// game's scripts call, so that they build and run, plus the host's hooks (Host, Input's state and
// Animation.lengths). It draws and plays nothing: GUI calls and sounds are written down for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// The host's hooks: the level loader, the frame, and what a frame shows and plays.
	public static class Host {
		public static Action<int> loader;
		public static bool quit;
		public static (float x, float y)? click;
		public static List<string> shown = new List<string>();
		public static List<string> played = new List<string>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		internal static int level = -1;

		public static void Frame () {
			if (level >= 0) {
				foreach (GameObject g in objects.ToList())
					Object.Destroy(g);
				int index = level;
				level = -1;
				loader(index);
			}
			shown.Clear();
			// Unity calls Awake while AddComponent runs; this stub defers both Awake and Start to
			// the start of the next frame.
			List<MonoBehaviour> born = fresh.ToList();
			fresh.Clear();
			foreach (string message in new[] { "Awake", "Start" })
				foreach (MonoBehaviour s in born)
					if (s.gameObject.alive)
						s.Call(message, null);
			foreach (Animation a in Live<Animation>())
				a.Advance(Time.deltaTime);
			if (Time.timeScale > 0)
				foreach (CharacterController c in Live<CharacterController>())
					foreach (Collider t in Live<Collider>())
						if (t.isTrigger && t.Overlaps(c.transform.position, c.size))
							c.gameObject.Send("OnTriggerStay", t);
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
				foreach (MonoBehaviour s in Live<MonoBehaviour>())
					if (s.gameObject.alive && s.enabled)
						s.Call(message, null);
		}

		internal static List<T> Live<T> () where T : Component {
			return objects.Where(g => g.alive).SelectMany(g => g.components.OfType<T>())
				.Where(c => !(c is Behaviour b) || b.enabled).ToList();
		}

		internal static void Show (string kind, string what, Rect r) {
			shown.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:0.#}, {3:0.#}, {4:0.#}, {5:0.#})", kind, what, r.x, r.y, r.width, r.height));
		}
	}

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Unity destroys at the end of the frame and can also destroy components; this stub
		/// removes a GameObject at once and ignores any other object.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject g = obj as GameObject;
			if (g == null)
				return;
			g.destroyed = true;
			Host.objects.Remove(g);
			foreach (Transform child in g.transform.children.ToList())
				Destroy(child.gameObject);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		internal bool alive { get { return !destroyed && activeSelf; } }

		public void SetActive (bool value) {
			// Unity also deactivates the children in the hierarchy; here alive checks only the
			// object's own flag, so children stay active.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Host.fresh.Add(c as MonoBehaviour);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find (string name) {
			return Host.objects.FirstOrDefault(g => g.alive && g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			// Unity throws for a tag that is not defined; this stub accepts any string.
			return Host.objects.FirstOrDefault(g => g.alive && g.tag == tag);
		}

		internal void Send (string message, object arg) {
			foreach (MonoBehaviour s in components.OfType<MonoBehaviour>().ToList())
				if (alive && s.enabled)
					s.Call(message, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		// Messages are found by name, private ones too, as the engine does.
		internal void Call (string message, object arg) {
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : parentTransform.rotation.Inverse() * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value.Normalized() : parentTransform.rotation.Inverse() * value.Normalized(); }
		}

		// Keeps the world position and rotation, and the order in which children were added.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		// In local space.
		public void Rotate (Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// This is an exact comparison, unlike Unity's ==, which counts vectors within a tiny
		/// distance of each other as equal.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return (x, y, z).GetHashCode(); }

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Degrees about z, then x, then y, as the engine turns them.
		public static Quaternion Euler (float x, float y, float z) {
			return About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);
		}

		static Quaternion About (float ax, float ay, float az, float degrees) {
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
			return new Vector3(r.x, r.y, r.z);
		}

		internal Quaternion Inverse () {
			return new Quaternion(-x, -y, -z, w);
		}

		internal Quaternion Normalized () {
			float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return new Quaternion(x / n, y / n, z / n, w / n);
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static int Min (int a, int b) {
			return Math.Min(a, b);
		}
	}

	public static class Random {
		static System.Random source = new System.Random();

		public static float Range (float min, float max) {
			// Unity's float Range can return max; NextDouble never reaches it here.
			return min + (float)source.NextDouble() * (max - min);
		}

		// max is excluded.
		public static int Range (int min, int max) {
			return source.Next(min, max);
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum SystemLanguage { English, Russian }

	public static class Application {
		public static SystemLanguage systemLanguage {
			// The language is read from the LANG environment variable, unlike Unity, which asks
			// the operating system.
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English; }
		}

		// The level is built by the host's loader at the start of the next frame.
		public static void LoadLevel (int index) {
			Host.level = index;
		}

		public static void Quit () {
			Host.quit = true;
		}
	}

	public class Texture2D : Object {
	}

	public class GUISkin : Object {
	}

	public class GUIStyle {
	}

	public enum ScaleMode { StretchToFill }

	// Each call writes one entry of what this frame shows; a button is pressed by the host's click.
	public static class GUI {
		public static GUISkin skin;

		public static void DrawTexture (Rect position, Texture2D image) {
			Host.Show("DrawTexture", image == null ? null : image.name, position);
		}

		public static void DrawTexture (Rect position, Texture2D image, ScaleMode scaleMode) {
			DrawTexture(position, image);
		}

		public static bool Button (Rect position, Texture2D image, GUIStyle style) {
			Host.Show("Button", image == null ? null : image.name, position);
			if (Host.click == null)
				return false;
			float x = Host.click.Value.x, y = Host.click.Value.y;
			return x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}

		public static void Label (Rect position, string text) {
			Host.Show("Label", text, position);
		}

		public static void Box (Rect position, string text) {
			Host.Show("Box", text, position);
		}
	}

	public class Camera : Behaviour {
		public static Camera mainCamera {
			get {
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public bool loop;
		public AudioClip clip;

		public void Play () {
			Host.played.Add(clip.name);
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Host.played.Add(clip.name);
		}
	}

	public static class Resources {
		// One AudioClip per file in Resources/<path> beside the program.
		public static Object[] LoadAll (string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(dir))
				return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f).Select(f => (Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	public class Animation : Behaviour {
		// The host's hook: a clip given a length stops by itself after it; the others loop.
		public Dictionary<string, float> lengths = new Dictionary<string, float>();
		Dictionary<string, float> playing = new Dictionary<string, float>();

		// Plays the clip, without rewinding it if it already plays, and stops the others.
		public void Play (string name) {
			float time;
			playing.TryGetValue(name, out time);
			playing.Clear();
			playing[name] = time;
		}

		public void Blend (string name) {
			if (!playing.ContainsKey(name))
				playing[name] = 0;
		}

		public bool IsPlaying (string name) {
			return playing.ContainsKey(name);
		}

		internal void Advance (float deltaTime) {
			foreach (string clip in playing.Keys.ToList()) {
				playing[clip] += deltaTime;
				if (lengths.ContainsKey(clip) && playing[clip] >= lengths[clip])
					playing.Remove(clip);
			}
		}
	}

	// A box of the given size around its transform's position.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;

		internal bool Overlaps (Vector3 center, Vector3 extent) {
			Vector3 p = transform.position;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(p[i] - center[i]) * 2 >= size[i] + extent[i])
					return false;
			return true;
		}
	}

	public class ControllerColliderHit {
		public GameObject gameObject;
	}

	public class CharacterController : Collider {
		public bool isGrounded;

		// Moves unless that would overlap a solid collider; then it stays and tells its scripts.
		public void Move (Vector3 motion) {
			// Unity moves as far as it can and slides along the obstacle; this stub refuses the
			// whole motion.
			Vector3 to = transform.position + motion;
			isGrounded = false;
			foreach (Collider c in Host.Live<Collider>())
				if (c != this && !c.isTrigger && c.Overlaps(to, size)) {
					isGrounded = motion.y < 0;
					gameObject.Send("OnControllerColliderHit", new ControllerColliderHit { gameObject = c.gameObject });
					return;
				}
			transform.position = to;
		}
	}

	public struct RaycastHit {
		public float distance;
	}

	public static class Physics {
		// The nearest collider along the ray, leaving out those the ray starts inside.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Host.Live<Collider>()) {
				Vector3 p = c.transform.position;
				float near = 0, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float low = p[i] - c.size[i] / 2, high = p[i] + c.size[i] / 2;
					if (direction[i] == 0) {
						if (origin[i] <= low || origin[i] >= high)
							far = -1;
					} else {
						float a = (low - origin[i]) / direction[i], b = (high - origin[i]) / direction[i];
						near = Math.Max(near, Math.Min(a, b));
						far = Math.Min(far, Math.Max(a, b));
					}
				}
				if (near > 0 && near <= far && (!found || near < hitInfo.distance)) {
					hitInfo.distance = near;
					found = true;
				}
			}
			return found;
		}
	}

	public enum KeyCode { None, K }

	public static class Input {
		// The host's hooks: the device's state.
		public static Vector3 acceleration;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static KeyCode key;

		public static float GetAxis (string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetKey (KeyCode k) {
			// Only one key can be held at a time, unlike Unity's GetKey.
			return k == key;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// Game time runs at a fixed 60 frames a second, unlike Unity, which measures each real
		/// frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60; } }
	}

	// The editor's drawing and console are not part of the stand-in.
	public static class Debug {
		public static void DrawRay (Vector3 start, Vector3 dir) {
		}

		public static void Log (object message) {
		}
	}
}
