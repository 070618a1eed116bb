// Stand-in for the Unity engine's object model and player loop (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, coroutines and scene loading). Nothing is rendered and no physics is simulated:
// it keeps the state that the game's scripts and the host read, and runs the frames as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// Unity's null: a destroyed object equals null.
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(b, null)) return !Alive(a);
			if (ReferenceEquals(a, null)) return !Alive(b);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, source.transform.localPosition, source.transform.rotation);
		}

		// Copies the object with its children: fresh components, public serialized fields copied, references
		// into the copied hierarchy pointing at the copy; then Awake runs.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			// Only public fields that are neither readonly nor marked NonSerialized are copied
			// here, unlike Unity, which also copies private fields marked SerializeField.
			Engine.deferAwake++;
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
						if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly) field.SetValue(pair.Value, MapValue(field.GetValue(pair.Key), map));
					}
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.deferAwake--;
			foreach (var made in map.Values.OfType<GameObject>().ToList()) Engine.Wake(made);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localEuler = source.transform.localEuler;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
			}
			for (int i = 0; i < source.transform.childCount; i++) {
				GameObject child = CloneTree(source.transform.GetChild(i).gameObject, map);
				child.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static object MapValue(object value, Dictionary<Object, Object> map) {
			Object mapped;
			if (value is Object o && map.TryGetValue(o, out mapped)) return mapped;
			if (value is Array array) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			if (Alive(obj)) Engine.destroyQueue.Add(obj);
		}

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			activeSelf = true;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			if (inScene) Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			// No OnEnable or OnDisable message is sent here, unlike Unity, which sends them when
			// an object is activated or deactivated. Activating only runs Awake on behaviours not
			// yet awoken.
			if (value) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) {
				if (inScene) Engine.behaviours.Add(mb);
				Engine.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		// Includes the object itself, as Unity does; inactive children are left out.
		public T[] GetComponentsInChildren<T>() {
			var found = new List<T>(components.OfType<T>());
			for (int i = 0; i < transform.childCount; i++) {
				GameObject child = transform.GetChild(i).gameObject;
				if (child.activeSelf) found.AddRange(child.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		// Active scene objects only, never prefab templates.
		public static GameObject Find(string name) {
			// A name containing "/" is matched here as a plain name, unlike Unity, whose
			// GameObject.Find follows such a name down the hierarchy as a path.
			return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			var coroutine = new Coroutine { owner = this, routine = routine };
			if (Engine.Step(coroutine)) Engine.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
	}

	public class WaitForEndOfFrame { }

	public class AsyncOperation {
		internal string scene;
		public bool allowSceneActivation = true;
		public float progress;
	}

	/// <summary>The player loop: the host and the tests run the frames through it.</summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string pendingScene;
		internal static int deferAwake;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Scene name to scene data file; a scene not named here loads empty.</summary>
		public static Dictionary<string, string> Scenes = new Dictionary<string, string>();
		/// <summary>Where PlayerPrefs and screenshots are written.</summary>
		public static string DataDir = ".";
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		public static bool paused;
		public static bool quitRequested;

		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Runs one frame of the given length; physics, if given, runs where Unity's physics and UI events do.</summary>
		public static void Frame(float seconds, Action physics = null) {
			Time.deltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			if (!paused) {
				if (physics != null) Guard(physics);
				bool more = true;
				while (more) {
					more = false;
					foreach (MonoBehaviour mb in behaviours.ToList()) {
						if (!mb.started && mb.awoken && Running(mb)) {
							mb.started = true;
							more = true;
							Call(mb, "Start");
						}
					}
				}
				// Only Start and Update run each frame here. FixedUpdate and LateUpdate are never
				// called, unlike in Unity.
				foreach (MonoBehaviour mb in behaviours.ToList()) {
					if (mb.started && Running(mb)) Call(mb, "Update");
				}
				foreach (Coroutine coroutine in coroutines.ToList()) {
					// The value a coroutine yields is never looked at here: each coroutine resumes
					// once a frame after Update, unlike Unity, where WaitForSeconds, for example,
					// holds it back for that time. A coroutine stops here only when its owner is
					// destroyed, not when its object is deactivated as in Unity.
					if (!coroutine.owner || !Step(coroutine)) coroutines.Remove(coroutine);
				}
			}
			foreach (AsyncOperation load in loads.ToList()) {
				// A load reaches 0.9 in its first frame here and, when activation is allowed,
				// switches scene at the end of that same frame, whereas Unity loads over several
				// frames.
				load.progress = 0.9f;
				if (load.allowSceneActivation) {
					load.progress = 1f;
					pendingScene = load.scene;
				}
			}
			foreach (Object obj in destroyQueue.ToList()) DestroyNow(obj);
			destroyQueue.Clear();
			if (pendingScene != null) LoadScene();
			mouseDown = false;
			keyDown = KeyCode.None;
		}

		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static bool Step(Coroutine coroutine) {
			try {
				return coroutine.routine.MoveNext();
			} catch (Exception e) {
				Print(e);
				return false;
			}
		}

		// Every object of the old scene is destroyed before the new scene's objects wake.
		static void LoadScene() {
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToList()) {
				if (go.transform.parent == null) DestroyNow(go);
			}
			destroyQueue.Clear();
			coroutines.Clear();
			loads.Clear();
			string file;
			if (Scenes.TryGetValue(scene, out file)) {
				PrefabFile.Read(file, true);
			} else {
				Debug.Log("Scene '" + scene + "' is not in the build: an empty scene is loaded.");
			}
		}

		/// <summary>Loads a scene at once, as the player does with its first scene.</summary>
		public static void LoadLevel(string scene) {
			pendingScene = scene;
			LoadScene();
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
			foreach (Component c in go.components) {
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParent(null, false);
			objects.Remove(go);
			behaviours.RemoveAll(mb => mb.go == go);
		}

		internal static void Wake(GameObject go) {
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb) {
			if (deferAwake == 0 && !mb.awoken && mb.go.inScene && mb.go.activeInHierarchy) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
		}

		/// <summary>Sends a message to every behaviour of the object, as Unity's SendMessage does.</summary>
		public static void Send(GameObject go, string message, params object[] args) {
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Call(mb, message, args);
		}

		/// <summary>OnApplicationPause reaches every behaviour; while paused no frame runs the scripts.</summary>
		public static void Pause(bool pause) {
			paused = pause;
			Broadcast("OnApplicationPause", pause);
		}

		public static void Quit() {
			Broadcast("OnApplicationQuit");
		}

		static void Broadcast(string message, params object[] args) {
			foreach (MonoBehaviour mb in behaviours.ToList()) {
				if (!mb.destroyed && mb.awoken) Call(mb, message, args);
			}
		}

		/// <summary>Empties the scene and the clock, for a fresh start in the same process.</summary>
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			loads.Clear();
			pendingScene = null;
			paused = quitRequested = mouseDown = false;
			keyDown = KeyCode.None;
			Time.realtimeSinceStartup = 0;
			DialogManager.Reset();
		}

		// An exception thrown by a script is printed and the frame goes on.
		internal static void Call(MonoBehaviour mb, string name, params object[] args) {
			MethodInfo method;
			string key = mb.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out method)) {
				method = mb.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				methods[key] = method;
			}
			if (method == null) return;
			object[] given = method.GetParameters().Length == 0 ? null : args;
			Guard(() => method.Invoke(mb, given));
		}

		internal static void Guard(Action action) {
			try {
				action();
			} catch (Exception e) {
				Print(e);
			}
		}

		static void Print(Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var frame = new System.Diagnostics.StackTrace(e).GetFrames().FirstOrDefault(f => f.GetMethod() != null);
			string at = frame == null ? "" : " (at " + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name + ")";
			Console.WriteLine(e.GetType().Name + ": " + e.Message + at);
		}
	}
}
