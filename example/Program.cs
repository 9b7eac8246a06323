// The host program: builds the first scene, then reads the player's input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Start();
		string line;
		// Runs each input line in turn, stopping once the host asks to quit or input ends and
		// ReadLine returns null.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	/// <summary>Runs one command; an input command applies to the next frame and runs it.</summary>
	public static void Run(string line) {
		// Splitting drops empty entries, so repeated spaces never shift argument positions and a
		// blank line gives no words.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		// rest rejoins the words after the command with single spaces, so 'click Play  Game' names
		// 'Play Game'.
		string rest = string.Join(" ", w.Skip(1));
		// framed marks commands that already ran their own frame, and loaded keeps that frame's
		// result for the check after the switch.
		bool framed = false, loaded = false;
		try {
			switch (w[0]) {
				case "frame":
					// The loop runs one frame fewer than asked because the common step after the
					// switch runs the last one: 'frame 3' runs two here and one below, and a bare
					// 'frame' runs none here.
					for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 1 && !Host.QuitRequested; i--) {
						Host.Frame();
					}
					break;
				case "click":
					// The click name is set for this one frame only and cleared straight after, so
					// later frames see no click.
					Host.Click = rest;
					loaded = Host.Frame();
					framed = true;
					Host.Click = null;
					// Host.ClickUsed is read after the frame, so a name that nothing took is
					// reported.
					if (!Host.ClickUsed) {
						Console.WriteLine("Nothing to click named " + rest);
					}
					break;
				case "slide":
					Host.SlideIndex = int.Parse(w[1]);
					Host.SlideValue = Number(w[2]);
					loaded = Host.Frame();
					framed = true;
					// An index still at zero or above after the frame is reported as unused;
					// resetting it to -1 keeps later frames from seeing a pending slide.
					if (Host.SlideIndex >= 0) {
						Console.WriteLine("No slider " + w[1] + " to move");
					}
					Host.SlideIndex = -1;
					break;
				case "key":
					// Key names parse case-insensitively against KeyCode, so 'key space' and 'key
					// Space' both match; the frame after the switch then applies the press.
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					break;
				case "mouse":
					// 'mouse up' releases the button; any other form needs x and y words and holds
					// the button down there.
					if (w[1] == "up") {
						Input.ReleaseMouse();
					} else {
						Input.HoldMouse(Number(w[1]), Number(w[2]));
					}
					break;
				case "touch":
					// 'touch up' ends the touches; otherwise x and y begin a touch at that point.
					if (w[1] == "up") {
						Input.EndTouches();
					} else {
						Input.BeginTouch(Number(w[1]), Number(w[2]));
					}
					break;
				case "tilt":
					Input.acceleration = Vector(w, 1);
					break;
				case "move":
					Find(w[1]).transform.position = Vector(w, 2);
					break;
				case "push":
					Find(w[1]).rigidbody.velocity = Vector(w, 2);
					break;
				case "contact":
					Contact(w[1], Find(w[2]), Find(w[3]));
					break;
				case "send":
					// A fourth word becomes the message argument, typed by Argument; without one,
					// null is passed.
					Find(w[1]).SendMessage(w[2], w.Length > 3 ? Argument(w[3]) : null, SendMessageOptions.RequireReceiver);
					break;
				// set, screen and look return instead of breaking, so they edit or inspect without
				// running a frame.
				case "set":
					Set(w[1], string.Join(" ", w.Skip(2)));
					return;
				case "screen":
					Host.Screen.ForEach(d => Console.WriteLine(d));
					return;
				case "look":
					Look(Find(rest));
					return;
				default:
					Console.WriteLine("Unknown command: " + w[0]);
					return;
			}
			// After a level load, the new scene's first frame too, so that it is on the screen.
			if (framed ? loaded : Host.Frame()) {
				Host.Frame();
			}
		} catch (Exception e) {
			// Any failure, such as a missing argument word or a number that won't parse, is
			// printed with the line and leaves the input loop running.
			Console.WriteLine("Can't do '" + line + "': " + e.Message);
		}
	}

	/// <summary>An object of the scene, active or not; '_' may stand for a space in its name.</summary>
	public static GameObject Find(string name) {
		// The exact name is tried first, then with each '_' as a space: 'Main_Camera' finds 'Main
		// Camera'.
		GameObject go = Host.Find(name) ?? Host.Find(name.Replace('_', ' '));
		if (go == null) {
			throw new ArgumentException("no object named " + name);
		}
		return go;
	}

	static float Number(string s) {
		// Invariant culture makes '0.5' parse the same whatever the machine's locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Vector3 Vector(string[] w, int first) {
		// Three numbers are read from word first on: 'move Ball 1 0 2' with first 2 gives (1, 0,
		// 2).
		return new Vector3(Number(w[first]), Number(w[first + 1]), Number(w[first + 2]));
	}

	static object Argument(string s) {
		int i;
		float f;
		// An int is tried before a float, so '3' reaches the receiver as int 3, '3.5' as float 3.5
		// and anything else as the string itself.
		if (int.TryParse(s, out i)) {
			return i;
		}
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : s;
	}

	// Both objects hear of the contact: as a trigger where either collider is one, else as a collision.
	static void Contact(string phase, GameObject a, GameObject b) {
		if (!a.collider.enabled || !b.collider.enabled) {
			Console.WriteLine("No contact: a collider is disabled");
			return;
		}
		// Capitalises the phase word: 'enter' becomes 'Enter', giving OnTriggerEnter or
		// OnCollisionEnter; the phase is never empty, because the split drops empty words.
		string suffix = char.ToUpper(phase[0]) + phase.Substring(1);
		bool trigger = a.collider.isTrigger || b.collider.isTrigger;
		// Runs twice, so each object receives the message about the other.
		foreach (GameObject[] pair in new[] { new[] { a, b }, new[] { b, a } }) {
			Collider other = pair[1].collider;
			// A trigger gets the other's Collider; a collision gets a Collision whose relative
			// velocity is the other's velocity minus the receiver's, zero for an object without a
			// rigidbody.
			object arg = trigger ? (object)other : new Collision {
				collider = other, rigidbody = other.attachedRigidbody, relativeVelocity = Velocity(pair[1]) - Velocity(pair[0])
			};
			// DontRequireReceiver lets an object with no handler for the message pass it by.
			pair[0].SendMessage((trigger ? "OnTrigger" : "OnCollision") + suffix, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	static Vector3 Velocity(GameObject go) {
		Rigidbody body = go.collider.attachedRigidbody;
		return body ? body.velocity : Vector3.zero;
	}

	// An inspector edit: OBJ.Component.member VALUE, through nested fields where the path goes on; each
	// changed value is written back along the path, so a field inside a struct (a vector) keeps it.
	static void Set(string path, string value) {
		string[] p = path.Split('.');
		GameObject go = Find(p[0]);
		object[] along = new object[p.Length];
		FieldInfo[] steps = new FieldInfo[p.Length];
		// Only components on the object itself count, inactive ones included; the gameObject check
		// filters out the children's.
		object target = along[1] = go.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.gameObject == go && c.GetType().Name == p[1]);
		// Walks the middle names as fields, keeping each value in along so that it can be written
		// back afterwards.
		for (int i = 2; i < p.Length - 1 && target != null; i++) {
			steps[i] = target.GetType().GetField(p[i]);
			target = along[i] = steps[i] == null ? null : steps[i].GetValue(target);
		}
		FieldInfo field = target == null ? null : target.GetType().GetField(p[p.Length - 1]);
		PropertyInfo property = target == null ? null : target.GetType().GetProperty(p[p.Length - 1]);
		if (field == null && property == null) {
			throw new MissingMemberException("nothing named " + path);
		}
		Type type = field != null ? field.FieldType : property.PropertyType;
		// Enum values are given by name; others convert from the text in invariant culture, so
		// 'Level.GravityController.maxTilt 20' sets the float 20.
		object v = type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		// A field wins over a property of the same name.
		if (field != null) {
			field.SetValue(target, v);
		} else {
			property.SetValue(target, v);
		}
		// Writes back from the innermost value outward: with 'X.C.a.b 5', b is set on the copy of
		// a held in along[2], which is then stored into C.
		for (int i = p.Length - 2; i >= 2; i--) {
			steps[i].SetValue(along[i - 1], along[i]);
		}
	}

	static void Look(GameObject go) {
		Console.WriteLine(go.name + (go.active ? " active" : " inactive") + " at " + go.transform.position + " turned " + go.transform.eulerAngles);
		// Lists the object's own components, without its Transform, one per line.
		foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go && !(c is Transform))) {
			string line = "  " + c.GetType().Name;
			// The disabled mark is only checked for behaviours, renderers and colliders.
			if ((c is Behaviour && !((Behaviour)c).enabled) || (c is Renderer && !((Renderer)c).enabled) || (c is Collider && !((Collider)c).enabled)) {
				line += " (disabled)";
			}
			if (c is Rigidbody) {
				line += " velocity " + ((Rigidbody)c).velocity + (((Rigidbody)c).isKinematic ? " kinematic" : "");
			}
			if (c is Renderer) {
				Material m = ((Renderer)c).material;
				line += " colour " + m.color + (m.mainTexture ? " texture " + m.mainTexture.name : "") + " offset " + m.mainTextureOffset;
			}
			if (c is ParticleSystem) {
				line += ((ParticleSystem)c).isPlaying ? " playing" : " stopped";
			}
			if (c is Camera) {
				line += " sort mode " + ((Camera)c).transparencySortMode;
			}
			if (c is AudioSource && ((AudioSource)c).isPlaying) {
				line += " playing " + ((AudioSource)c).clip.name + " at volume " + ((AudioSource)c).volume;
			}
			if (c is AudioSource && ((AudioSource)c).oneShots.Count > 0) {
				line += " one-shots " + string.Join(", ", ((AudioSource)c).oneShots.Select(s => s.name));
			}
			if (c is Animation) {
				line += ((Animation)c).isPlaying ? " playing" : " stopped";
				foreach (AnimationState s in (Animation)c) {
					line += " " + s.name + "@" + s.time.ToString("0.00", CultureInfo.InvariantCulture);
				}
			}
			if (c is TextMesh) {
				line += " '" + ((TextMesh)c).text + "'";
			}
			Console.WriteLine(line);
		}
	}
}
