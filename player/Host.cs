// The host: it does the Unity player's part. It loads the "Start" scene, runs the frames and hands the
// player's typed taps, clicks and keys to the game, one command a line on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Every frame the host runs lasts this long, so Time advances by a thirtieth of a second for
	/// each command that runs a frame.
	/// </summary>
	public const float FrameTime = 1f / 30;

	static int Main(string[] args) {
		// Options come in name and value pairs. An unknown name is skipped, and a last name with
		// no value is ignored. Enum.Parse ignores case but throws on an unknown value.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--lang") Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
			else if (args[i] == "--platform") Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true);
		}
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) {
		}
		// At the end of input, OnApplicationQuit is broadcast here. When Run returned false, it
		// had already broadcast it.
		if (line == null) Engine.Quit();
		return 0;
	}

	/// <summary>Loads "Start" and runs its first frame.</summary>
	public static void Start() {
		string scenes = Path.Combine(AppContext.BaseDirectory, "Scenes");
		Engine.Scenes["Start"] = Path.Combine(scenes, "Start.txt");
		Engine.Scenes["Main"] = Path.Combine(scenes, "Main.txt");
		Engine.LoadLevel("Start");
		Engine.Frame(FrameTime);
	}

	/// <summary>Runs one command; false once the program ends.</summary>
	public static bool Run(string line) {
		// Only the first space splits the line, so everything after the command word, spaces
		// included, stays in rest.
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "":
			break;
		case "tap":
			// With no coordinates, the tap lands at (360, 640), the centre of the stub camera's
			// 720 by 1280 screen. Frame clears mouseDown, so the press lasts exactly one frame.
			float[] xy = rest.Length == 0 ? new[] { 360f, 640f } : rest.Split(' ').Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
			Engine.mouseDown = true;
			Engine.mousePosition = new Vector3(xy[0], xy[1], 0);
			Engine.Frame(FrameTime);
			break;
		case "key":
			Engine.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
			Engine.Frame(FrameTime);
			break;
		case "click":
			GameObject target = Find(rest);
			Button button = target ? target.GetComponent<Button>() : null;
			if (button == null) Console.WriteLine("no button " + rest);
			else if (!button.interactable) Console.WriteLine(rest + " is not interactable");
			else Engine.Frame(FrameTime, button.Press);
			break;
		case "wait":
			// Seconds become whole frames: for example, wait 0.5 gives 0.5 / (1/30) = 15 frames.
			// The loop stops early once the game asks to quit.
			int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / FrameTime);
			for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Frame(FrameTime);
			break;
		case "enter":
		case "stay":
		case "exit":
			// For example, enter becomes OnTriggerEnter2D.
			Trigger("OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1) + "2D", rest);
			break;
		case "pause":
		case "resume":
			Engine.Pause(words[0] == "pause");
			break;
		case "yes":
		case "no":
			// The answer runs inside a frame, so anything its callback starts or destroys is
			// handled in that same frame.
			Engine.Frame(FrameTime, () => {
				if (!DialogManager.Instance.Answer(words[0] == "yes")) Console.WriteLine("no dialog is open");
			});
			break;
		case "show":
			GameObject shown = Find(rest);
			if (rest.Length == 0) {
				foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Show(go, 0);
			} else if (shown) {
				Show(shown, 0);
			} else {
				Console.WriteLine("no object " + rest);
			}
			break;
		case "quit":
			Engine.Quit();
			return false;
		default:
			Console.WriteLine("commands: tap [x y], key NAME, click PATH, wait SECONDS, enter|stay|exit AREA OBJECT, pause, resume, yes, no, show [PATH], quit");
			break;
		}
		// This is checked after every command, so an Application.Quit from any script ends the
		// session after the command that caused it.
		if (Engine.quitRequested) {
			Engine.Quit();
			return false;
		}
		return true;
	}

	/// <summary>An object name, or names joined by "/" from an active scene object down its children.</summary>
	public static GameObject Find(string path) {
		string[] names = path.Split('/');
		// Only the first name is looked up among active scene objects. Each later name must be a
		// direct child, and a missing step makes the rest of the path null.
		GameObject go = GameObject.Find(names[0]);
		foreach (string name in names.Skip(1)) {
			Transform child = go ? go.transform.FindChild(name) : null;
			go = child ? child.gameObject : null;
		}
		return go;
	}

	// Both objects get the trigger message with the other's collider; the names are split where both are found.
	static void Trigger(string message, string names) {
		// Each space is tried from the left as the split between area and object, so names that
		// hold spaces still work. For example, Goal Area Ball tries Goal with Area Ball, then Goal
		// Area with Ball.
		for (int i = names.IndexOf(' '); i > 0; i = names.IndexOf(' ', i + 1)) {
			GameObject area = Find(names.Substring(0, i));
			GameObject other = Find(names.Substring(i + 1));
			if (area && other) {
				Engine.Frame(FrameTime, () => {
					Engine.Send(area, message, other.GetComponent<Collider2D>());
					Engine.Send(other, message, area.GetComponent<Collider2D>());
				});
				return;
			}
		}
		Console.WriteLine("no objects " + names);
	}

	static void Show(GameObject go, int depth) {
		string line = new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)");
		Transform t = go.transform;
		// A zero local position is left out, and the Vector2 cast drops z.
		if (t.localPosition.x != 0 || t.localPosition.y != 0) line += " at " + (Vector2)t.localPosition;
		if (t.eulerAngles.z != 0) line += " rotation " + t.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture);
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is Text text) line += " | Text \"" + text.text + "\" " + text.color + (text.enabled ? "" : " disabled");
			else if (c is Button button) line += " | Button" + (button.interactable ? "" : " locked");
			else if (c is Image image) line += " | Image" + (image.enabled ? "" : " hidden");
			else if (c is LineRenderer lineRenderer) line += " | Line length " + ((Vector2)(lineRenderer.positions[1] - lineRenderer.positions[0])).magnitude.ToString("0.##", CultureInfo.InvariantCulture);
			else if (c is SpriteRenderer sprite) line += " | Sprite" + (sprite.enabled ? "" : " hidden") + " alpha " + sprite.color.a.ToString("0.##", CultureInfo.InvariantCulture);
			else if (c is AudioSource audio && audio.clip != null) line += " | Audio " + audio.clip.name;
		}
		Console.WriteLine(line);
		// Children are listed depth first, two spaces deeper each level, inactive ones included.
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i).gameObject, depth + 1);
	}
}
