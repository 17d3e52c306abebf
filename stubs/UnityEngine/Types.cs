// Stand-in for Unity's value types, its static services (time, input, screen, random, log,
// resources, saved prefs) and the plain components the game sets: sprites, renderers, text
// meshes and a falling 2D body. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) {
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator * (Vector2 a, float k) {
			return new Vector2 (a.x * k, a.y * k);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Rect {
		public float width, height;

		public Vector2 size {
			get { return new Vector2 (width, height); }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Pow (float f, float p) {
			return (float)Math.Pow (f, p);
		}

		public static float Min (float a, float b) {
			return Math.Min (a, b);
		}

		public static float Clamp01 (float value) {
			return value < 0 ? 0 : value > 1 ? 1 : value;
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static float value {
			get { return (float)random.NextDouble (); }
		}

		public static float Range (float min, float max) {
			return min + value * (max - min);
		}
	}

	// The engine's frame clock: every frame is one fixed time step.
	public static class Time {
		public static float time;
		public static float deltaTime = 0.02f;
	}

	public static class Input {
		internal static bool mouseDown;

		public static bool GetMouseButtonDown (int button) {
			// Unlike Unity, which reports a press of any mouse button, only button 0 can read as
			// pressed in this stub.
			return button == 0 && mouseDown;
		}
	}

	// A portrait phone screen.
	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			// Writes to the console just as Log does, unlike Unity, which logs this as an error.
			Console.WriteLine (message);
		}
	}

	// Resources/<path>.json beside the program; null when there is none.
	public static class Resources {
		public static T Load<T> (string path) where T : Object {
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists (file) ? JsonSerializer.Deserialize<T> (File.ReadAllText (file), new JsonSerializerOptions { IncludeFields = true }) : null;
		}
	}

	// Keeps its keys in a file beside the program, written by Save (and at quit).
	public static class PlayerPrefs {
		static string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.json");
		static Dictionary<string, string> keys = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();

		public static string GetString (string key, string defaultValue) {
			return keys.ContainsKey (key) ? keys [key] : defaultValue;
		}

		public static int GetInt (string key, int defaultValue) {
			// A stored value that is not an integer throws here, unlike Unity, which returns the
			// default for a key of another type.
			return int.Parse (GetString (key, defaultValue.ToString ()));
		}

		public static float GetFloat (string key, float defaultValue) {
			return float.Parse (GetString (key, defaultValue.ToString ()));
		}

		public static void SetString (string key, string value) {
			keys [key] = value;
		}

		public static void SetInt (string key, int value) {
			keys [key] = value.ToString ();
		}

		public static void SetFloat (string key, float value) {
			keys [key] = value.ToString ();
		}

		public static void Save () {
			File.WriteAllText (file, JsonSerializer.Serialize (keys));
		}

		public static void DeleteAll () {
			keys.Clear ();
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class ScriptableObject : Object {
	}

	public class Texture2D : Object {
	}

	public class Sprite : Object {
		public Texture2D texture;
	}

	public class AudioClip : Object {
	}

	public class Material : Object {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
	}

	public class MeshRenderer : Component {
		public Material material = new Material ();
	}

	public class TextMesh : Component {
		public string text;
	}

	// Falls under gravity; a force acts for one time step on a mass of 1, as ForceMode2D.Force.
	public class Rigidbody2D : MonoBehaviour {
		public Vector2 velocity;

		public void AddForceAtPosition (Vector2 force, Vector2 position) {
			// The position is ignored, so no spin results, unlike Unity, which also turns the body
			// when the force is off its centre.
			velocity = velocity + force * Time.deltaTime;
		}

		void Update () {
			velocity.y -= 9.81f * Time.deltaTime;
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3 (p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
		}
	}
}
