// Stand-in for the game engine (UnityEngine): the frame loop, messages, level loading and the host's side (scenes, input, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The host program's handle on the engine: it registers one scene builder per level name, keeps prefabs
	/// out of the scene, sets the input for the next frame and runs frames.
	/// </summary>
	public static class Host {
		public class Invocation {
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static List<string> Log = new List<string>();
		public static List<string> Errors = new List<string>();
		public static bool QuitRequested;
		// A click by button style name or text, and a slide of the N-th slider (from 0), for the next frame.
		public static string Click;
		public static bool ClickUsed;
		public static int SlideIndex = -1;
		public static float SlideValue;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		static bool building;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void Report(string line) {
			Console.WriteLine(line);
			Log.Add(line);
		}

		/// <summary>Keeps an object (and its children) out of the scene, so that only its copies live.</summary>
		public static GameObject Prefab(GameObject go) {
			go.prefab = true;
			return go;
		}

		/// <summary>The objects of the scene by name, active or not.</summary>
		public static List<GameObject> FindAll(string name) {
			return objects.FindAll(go => go.live && go.name == name);
		}
		public static GameObject Find(string name) {
			return FindAll(name).FirstOrDefault();
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) { DestroyNow(go); }
			}
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			Log.Clear();
			Errors.Clear();
			pendingLevel = Click = null;
			SlideIndex = -1;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			UnityEngine.Screen.dpi = 0;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			AudioListener.volume = 1;
			Application.loadedLevelName = "";
			Random.generator = new System.Random(1);
		}

		/// <summary>Runs one frame; true when a level was loaded at its end.</summary>
		public static bool Frame() {
			Time.Advance();
			// Behaviours enabled by another's Start start in the same frame.
			for (List<MonoBehaviour> fresh; (fresh = Behaviours(true).FindAll(b => !b.started)).Count > 0;) {
				foreach (MonoBehaviour b in fresh) {
					if (!b.started && b.onEnabled) {
						b.started = true;
						Call(b, "Start");
					}
				}
			}
			// FixedUpdate runs exactly once per frame here, even when timeScale is 0; Unity calls
			// it as often as fixed timesteps fit into the elapsed game time, so not at all while
			// time is stopped.
			Phase("FixedUpdate");
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList()) {
				if (i.repeat > 0) { i.due += i.repeat; } else { invokes.Remove(i); }
				if (i.target) { Call(i.target, i.method); }
			}
			Phase("Update");
			Phase("LateUpdate");
			foreach (GameObject go in objects.Where(o => o.live && o.activeSelf).ToList()) {
				foreach (Component c in go.components.ToArray()) {
					if (c.isEnabled) { c.Tick(); }
				}
			}
			ClickUsed = false;
			GUILayoutUtility.slider = 0;
			GUILayoutUtility.drawn.Clear();
			Event.current.type = EventType.Repaint;
			foreach (MonoBehaviour b in Behaviours(false)) {
				if (b.onEnabled) {
					GUI.BeginCall();
					Call(b, "OnGUI");
				}
			}
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList()) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
				return true;
			}
			return false;
		}

		/// <summary>What the GUI drew in the last frame.</summary>
		public static List<GUILayoutUtility.Drawn> Screen { get { return GUILayoutUtility.drawn; } }

		/// <summary>Loads a level now: every object not kept across loads goes, then the level's builder runs.</summary>
		public static void Load(string level) {
			Action build;
			if (!Scenes.TryGetValue(level, out build)) {
				Debug.LogError("Level '" + level + "' couldn't be loaded because it is not registered");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.live && go.transform.parent == null && !go.keep) { DestroyNow(go); }
			}
			Application.loadedLevelName = level;
			Application.loadedLevel = Scenes.Keys.ToList().IndexOf(level);
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) { Refresh(c); }
			}
			Report("Level loaded: " + level);
			foreach (MonoBehaviour b in Behaviours(true)) { Invoke(b, "OnLevelWasLoaded", Application.loadedLevel, true); }
		}

		static List<MonoBehaviour> Behaviours(bool includeNotStarted) {
			return objects.Where(go => go.live && go.activeSelf).SelectMany(go => go.components).OfType<MonoBehaviour>()
				.Where(b => b.onEnabled && (b.started || includeNotStarted)).ToList();
		}

		static void Phase(string message) {
			foreach (MonoBehaviour b in Behaviours(false)) {
				if (b.onEnabled) { Call(b, message); }
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject root) {
			yield return root;
			foreach (Transform child in root.transform.children.ToArray()) {
				foreach (GameObject go in Tree(child.gameObject)) { yield return go; }
			}
		}

		/// <summary>Brings a component's Awake, OnEnable and OnDisable in line with its object's state.</summary>
		internal static void Refresh(Component c) {
			GameObject go = c.gameObject;
			bool running = go.live && go.activeSelf && !c.destroyed;
			if (!c.awoken) {
				if (!running || building) { return; }
				c.awoken = true;
				Call(c, "Awake");
				c.OnAwake();
			}
			bool wanted = running && go.activeSelf && c.isEnabled && !c.destroyed;
			if (c.onEnabled != wanted) {
				c.onEnabled = wanted;
				Call(c, wanted ? "OnEnable" : "OnDisable");
				if (wanted) { c.OnEnabled(); }
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) { return; }
			GameObject target = obj as GameObject;
			if (target == null) {
				Component c = (Component)obj;
				c.destroyed = true;
				Refresh(c);
				if (c.awoken) { Call(c, "OnDestroy"); }
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> tree = Tree(target).ToList();
			foreach (GameObject go in tree) {
				foreach (Component c in go.components.ToArray()) {
					c.destroyed = true;
					Refresh(c);
				}
			}
			foreach (GameObject go in tree) {
				foreach (Component c in go.components) {
					if (c.awoken) { Call(c, "OnDestroy"); }
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			target.transform.SetParent(null);
			invokes.RemoveAll(i => i.target.destroyed);
		}

		internal static void Call(Component c, string method) { Invoke(c, method, null, false); }

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a method by name, public or private, with no argument or with the one given.
		static bool Invoke(Component c, string method, object arg, bool hasArg) {
			string key = c.GetType().FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = c.GetType(); m == null && t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType) {
					m = t.GetMethods(Members).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				}
				methods[key] = m;
			}
			if (m == null) { return false; }
			try {
				ParameterInfo[] p = m.GetParameters();
				object value = arg == null && p.Length == 1 && p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : arg;
				m.Invoke(c, p.Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				string line = inner.GetType().Name + " in " + c.GetType().Name + "." + method + ": " + inner.Message;
				Errors.Add(line + "\n" + inner.StackTrace);
				Report(line);
			}
			return true;
		}

		internal static void Send(GameObject go, string method, object arg, bool broadcast, bool require) {
			bool received = false;
			foreach (GameObject target in broadcast ? Tree(go).ToList() : new List<GameObject> { go }) {
				if (!target.activeSelf) { continue; }
				foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray()) {
					received |= Invoke(b, method, arg, true);
				}
			}
			if (!received && require) { Debug.LogError("SendMessage " + method + " has no receiver!"); }
		}

		static bool Serialized(FieldInfo f) {
			return !f.IsStatic && f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly;
		}

		/// <summary>What the inspector gives a new component's public fields that are null.</summary>
		internal static void InspectorDefaults(Component c) {
			for (Type t = c.GetType(); t.Assembly != typeof(Host).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Members).Where(Serialized)) {
					if (f.GetValue(c) != null) { continue; }
					Type ft = f.FieldType;
					if (ft == typeof(string)) {
						f.SetValue(c, "");
					} else if (ft.IsArray) {
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					} else if (ft == typeof(GUIStyle)) {
						f.SetValue(c, new GUIStyle { name = f.Name });
					} else if ((ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) || (ft.IsSerializable && !ft.IsSubclassOf(typeof(Object)))) {
						f.SetValue(c, Activator.CreateInstance(ft));
					}
				}
			}
		}

		/// <summary>Clones an object's whole hierarchy, the copy named "NAME(Clone)"; references into the hierarchy point to the clones.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			foreach (GameObject go in Tree(source)) {
				GameObject copy = new GameObject(go == source ? go.name + "(Clone)" : go.name) { tag = go.tag, layer = go.layer, activeSelf = go.activeSelf };
				map[go] = copy;
				map[go.transform] = copy.transform;
				copy.transform.localPosition = go.transform.localPosition;
				copy.transform.localRotation = go.transform.localRotation;
				copy.transform.localScale = go.transform.localScale;
				if (go != source) { copy.transform.SetParent((Transform)map[go.transform.parent]); }
				foreach (Component c in go.components) {
					if (c is Transform) { continue; }
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.gameObject = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (!(pair.Key is Component) || pair.Key is Transform) { continue; }
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					bool engine = t.Assembly == typeof(Host).Assembly;
					foreach (FieldInfo f in t.GetFields(Members).Where(f => !f.IsStatic && (engine || Serialized(f)))) {
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
					}
				}
				Renderer r = pair.Value as Renderer;
				if (r != null && r.mat != null) { r.mat = new Material(r.mat); }
			}
			GameObject root = (GameObject)map[source];
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
			foreach (GameObject go in Tree(root).ToList()) {
				foreach (Component c in go.components.ToArray()) { Refresh(c); }
			}
			return map[original];
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if (value == null || value is string || value.GetType().IsValueType) { return value; }
			Object o = value as Object;
			if (o != null) { return map.ContainsKey(o) ? map[o] : o; }
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) { copy.SetValue(CopyValue(array.GetValue(i), map), i); }
				return copy;
			}
			IList list = value as IList;
			if (list != null) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) { copy.Add(CopyValue(item, map)); }
				return copy;
			}
			if (!value.GetType().IsSerializable) { return value; }
			object clone = Activator.CreateInstance(value.GetType(), true);
			foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				f.SetValue(clone, CopyValue(f.GetValue(value), map));
			}
			return clone;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time, realtimeSinceStartup;
		/// <summary>
		/// deltaTime is a fixed 0.02 seconds scaled by timeScale, while Unity measures how long
		/// each frame actually took.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
		internal static void Advance() {
			time += deltaTime;
			// realtimeSinceStartup gains a fixed 0.02 per frame here, whatever timeScale is,
			// whereas Unity reads it from the real clock.
			realtimeSinceStartup += 0.02f;
		}
		internal static void Reset() {
			timeScale = 1;
			time = realtimeSinceStartup = 0;
		}
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		/// <summary>
		/// OpenURL only logs the address here; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Host.Report("Application.OpenURL: " + url); }
		/// <summary>
		/// Quit here only logs and raises the host's QuitRequested flag; a Unity player shuts down.
		/// </summary>
		public static void Quit() {
			Host.Report("Application.Quit");
			Host.QuitRequested = true;
		}
	}

	public static class Handheld {
		/// <summary>
		/// Vibrate only logs here; Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { Host.Report("Handheld.Vibrate"); }
	}

	public static class Debug {
		public static void Log(object message) { Host.Report(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) {
			Host.Errors.Add(message.ToString());
			Host.Report("Error: " + message);
		}
	}

	public static class Screen {
		/// <summary>
		/// Width and height are fixed at 1024 by 768 here; Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static float dpi;
		public static bool lockCursor;
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input as the host set it for the current frame.</summary>
	public static class Input {
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown;
		static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0, 0, -1);

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool anyKey { get { return keysDown.Count > 0 || mouseHeld; } }
		/// <summary>
		/// Only button 0 is ever reported held or pressed here; Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// The host's side.
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void HoldMouse(float x, float y) {
			mouseDown = !mouseHeld;
			mouseHeld = true;
			mousePosition = new Vector3(x, y, 0);
		}
		public static void ReleaseMouse() { mouseHeld = mouseDown = false; }
		public static void BeginTouch(float x, float y) { touches.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began }); }
		public static void EndTouches() { touches.Clear(); }

		internal static void EndFrame() {
			keysDown.Clear();
			mouseDown = false;
			for (int i = 0; i < touches.Count; i++) { touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary }; }
		}
		internal static void Reset() {
			EndFrame();
			ReleaseMouse();
			EndTouches();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0, 0, -1);
		}
	}
}
