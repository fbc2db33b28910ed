// Stands in for the Unity engine: its services, assets, rendering and the player loop that runs the scene's frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Fixed at 1/30 s here; in Unity it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time; } }
	}

	public static class Screen
	{
		public static int width { get; set; } = 320;
		public static int height { get; set; } = 480;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static string openedURL;
		/// <summary>
		/// Only records the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { openedURL = url; }
	}

	public enum KeyCode { Menu }

	public static class Input
	{
		internal static Vector2 guiMouse;
		internal static bool button, buttonWas;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysWere = new HashSet<KeyCode>();
		public static string inputString { get; internal set; } = "";

		public static Vector3 mousePosition { get { return new Vector3(guiMouse.x, Screen.height - guiMouse.y, 0); } }
		/// <summary>
		/// Ignores the button name, unlike Unity, which reads the named input button.
		/// </summary>
		public static bool GetButtonDown(string name) { return button && !buttonWas; }
		public static bool GetButtonUp(string name) { return !button && buttonWas; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool anyKeyDown { get { return GetButtonDown("Fire1") || !keysWere.IsSupersetOf(keys); } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// Hits the plane y = 0 for any downward ray, with no colliders, unlike Unity, which
			// tests colliders.
			if (ray.direction.y >= 0) return false;
			hit.point = ray.origin + ray.direction * (ray.origin.y / -ray.direction.y);
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main { get; set; }
		public static Camera mainCamera { get { return main; } }
		public float orthographicSize = 1f;

		float PixelsPerUnit { get { return Screen.height * 0.5f / orthographicSize; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Assumes an orthographic camera looking straight down, ignoring its rotation, unlike
			// Unity.
			return new Vector3(Screen.width * 0.5f + (p.x - c.x) * PixelsPerUnit, Screen.height * 0.5f + (p.z - c.z) * PixelsPerUnit, c.y - p.y);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 c = transform.position;
			var origin = new Vector3(c.x + (s.x - Screen.width * 0.5f) / PixelsPerUnit, c.y, c.z + (s.y - Screen.height * 0.5f) / PixelsPerUnit);
			return new Ray { origin = origin, direction = new Vector3(0, -1, 0) };
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public Color[] colors { get; set; }
		/// <summary>
		/// Empty here; Unity computes normals.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material assigned;
		internal bool ownMaterial;

		public Material material
		{
			get {
				if (!ownMaterial && assigned != null) { assigned = new Material(assigned); ownMaterial = true; }
				return assigned;
			}
			set { assigned = value; ownMaterial = false; }
		}
	}

	public class MaterialPropertyBlock { }

	public static class Graphics
	{
		public static readonly List<(Mesh mesh, Material material)> drawn = new List<(Mesh, Material)>();

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties, bool castShadows, bool receiveShadows)
		{
			// Only records the mesh and material, ignoring the other arguments; Unity draws it.
			drawn.Add((mesh, material));
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class ParticleRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Plays no sound; isPlaying stays true until Stop, while Unity clears it when the clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// The engine's player loop, driven by the start: each frame runs Start, Update and OnGUI on the scene's behaviours.
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<(GameObject obj, float due)> destroyQueue = new List<(GameObject, float)>();

		public static IEnumerable<GameObject> Objects { get { return scene.FindAll(go => go.inScene); } }

		public static void Reset()
		{
			scene.Clear();
			destroyQueue.Clear();
			Time.time = 0;
			Camera.main = null;
			Application.openedURL = null;
			Input.guiMouse = new Vector2();
			Input.button = Input.buttonWas = false;
			Input.keys.Clear();
			Input.keysWere.Clear();
		}

		// Takes an object and its children out of the running scene, as a prefab is.
		public static void MakePrefab(GameObject prefab)
		{
			prefab.inScene = false;
			foreach (Transform child in prefab.transform.children) MakePrefab(child.gameObject);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray()) {
				if (!go.inScene || !go.active || go.destroyed) continue;
				foreach (Component c in go.components) {
					if (c is MonoBehaviour mb) list.Add(mb);
				}
			}
			return list;
		}

		// Runs one frame with the mouse at (x, y) in GUI pixels, its button held or not, the wheel turned by wheel, keys held and text typed.
		public static void Frame(float x, float y, bool button, float wheel, IEnumerable<KeyCode> keys, string typed)
		{
			Input.buttonWas = Input.button;
			Input.button = button;
			Input.guiMouse = new Vector2(x, y);
			Input.keysWere.Clear();
			Input.keysWere.UnionWith(Input.keys);
			Input.keys.Clear();
			Input.keys.UnionWith(keys);
			Input.inputString = typed;
			Graphics.drawn.Clear();
			GUI.drawn.Clear();

			List<MonoBehaviour> unstarted;
			while ((unstarted = Behaviours().FindAll(b => !b.started)).Count > 0) {
				foreach (MonoBehaviour b in unstarted) {
					if (b.started || b.destroyed) continue;
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && !b.destroyed && b.gameObject.active) b.Call("Update");
			}

			EventType type = wheel != 0 ? EventType.ScrollWheel : Input.GetButtonDown("Fire1") ? EventType.MouseDown : Input.GetButtonUp("Fire1") ? EventType.MouseUp : EventType.Repaint;
			Event.current = new Event { type = type, mousePosition = Input.guiMouse, delta = new Vector2(0, wheel) };
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started || b.destroyed || !b.gameObject.active) continue;
				GUI.enabled = true;
				GUI.color = Color.white;
				// Called once per frame with one event, unlike Unity, which also sends a layout
				// event before each.
				b.Call("OnGUI");
			}

			Time.time += Time.deltaTime;
			foreach (var (obj, due) in destroyQueue.ToArray()) {
				if (due > Time.time) continue;
				destroyQueue.Remove((obj, due));
				obj.DestroyNow();
			}
		}
	}
}

namespace UnityEngine
{
	// Unity's PlayerPrefs, kept in a file that outlives the run; the start says which.
	public static class PlayerPrefs
	{
		static string path = "burble.prefs";
		static Dictionary<string, string> values;

		public static string file
		{
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(path)) {
						foreach (string line in System.IO.File.ReadAllLines(path)) {
							string[] pair = line.Split('\t');
							if (pair.Length == 2) values[pair[0]] = pair[1];
						}
					}
				}
				return values;
			}
		}

		static readonly System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
		public static void SetInt(string key, int value) { Values[key] = value.ToString(invariant); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", invariant); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) ? int.Parse(v, invariant) : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) ? float.Parse(v, invariant) : defaultValue; }

		/// <summary>
		/// Writes only when called; Unity also saves on quit.
		/// </summary>
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
			System.IO.File.WriteAllLines(path, lines);
		}
	}
}
