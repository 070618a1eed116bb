// Stand-in for Unity's value types, clock, input, application, settings, audio, renderers and 2D physics.
// Renderers draw nothing, audio plays nothing and no body moves: each keeps the state that the scripts set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	/// <summary>Holds its Euler angles as they are set; no rotation maths.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles { get; set; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		/// <summary>
		/// Black, red and white print by name here, unlike Unity, whose Color.ToString always
		/// prints RGBA values.
		/// </summary>
		public override string ToString() {
			foreach (var named in new[] { ("black", black), ("red", red), ("white", white) }) {
				if (named.Item2.r == r && named.Item2.g == g && named.Item2.b == b && named.Item2.a == a) return named.Item1;
			}
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public static class Mathf {
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.01745329f;
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	/// <summary>Follows the frames that Engine.Frame runs.</summary>
	public static class Time {
		public static float deltaTime;
		public static float realtimeSinceStartup;
	}

	public enum KeyCode { None, Return, Escape }

	public static class Input {
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && Engine.keyDown == key; }
	}

	public enum SystemLanguage { English, Japanese }

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	/// <summary>systemLanguage and platform are set by the host's options.</summary>
	public static class Application {
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static AsyncOperation LoadLevelAsync(string name) {
			var load = new AsyncOperation { scene = name };
			Engine.loads.Add(load);
			return load;
		}

		/// <summary>
		/// Quit only sets a flag here, and the host ends the program after the current command,
		/// whereas Unity's player quits by itself.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }

		// Nothing is rendered: the named file is written as a blank placeholder.
		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(Path.Combine(Engine.DataDir, filename), new byte[0]);
		}
	}

	/// <summary>Kept in the file PlayerPrefs.txt of Engine.DataDir, one key and value a line.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.DataDir, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(loadedFrom)) {
						foreach (string line in File.ReadAllLines(loadedFrom)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { string value; return Values.TryGetValue(key, out value) ? value : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "\t" + pair.Value)); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>A blank clip: it has only its name.</summary>
	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>The last clip given to PlayOneShot, for the host's show.</summary>
		public AudioClip lastOneShot { get; private set; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public enum ForceMode2D { Force }

	/// <summary>Forces add up in velocity (over one 0.02 s physics step); nothing moves or turns.</summary>
	public class Rigidbody2D : Component {
		public float gravityScale = 1;
		public Vector2 velocity { get; private set; }
		public void AddForce(Vector2 force) { velocity += force * 0.02f; }
		public void AddTorque(float torque) { }
		public void AddTorque(float torque, ForceMode2D mode) { }
	}

	public class Collider2D : Behaviour {
	}

	/// <summary>A box of the given size centred on the object.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics2D {
		/// <summary>
		/// Only BoxCollider2D boxes are tested here, axis-aligned and ignoring rotation and offset,
		/// unlike Unity, which tests every 2D collider shape as placed.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point) {
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>()) {
					Vector3 centre = go.transform.position;
					if (box.enabled && Math.Abs(point.x - centre.x) <= box.size.x / 2 && Math.Abs(point.y - centre.y) <= box.size.y / 2) return box;
				}
			}
			return null;
		}
	}

	/// <summary>A 720 x 1280 screen at 64 pixels a world unit, centred on the camera.</summary>
	public class Camera : Behaviour {
		public static Camera main {
			// The first enabled camera on an active object is taken here, unlike Unity, which
			// looks for a camera tagged MainCamera.
			get { return Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return transform.position + new Vector3((position.x - 360) / 64f, (position.y - 640) / 64f, position.z);
		}
	}
}
