// Stand-in for the game engine (UnityEngine): the engine's components as plain data, raycasts against collider bounds, animation clips and audio sources.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	/// <summary>Holds motion; nothing integrates it (the host moves things).</summary>
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float angularDrag = 0.05f, mass = 1;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			// Velocity changes at once, scaled by Time.deltaTime for the Force and Acceleration
			// modes, while Unity applies forces at its next physics step using the fixed timestep.
			float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.deltaTime : 1;
			float perMass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1 / mass : 1;
			velocity += force * step * perMass;
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) { if (t.GetComponent<Rigidbody>()) { return t.GetComponent<Rigidbody>(); } }
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 half = Vector3.Scale(transform.lossyScale, size) / 2;
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds(transform.position + r * Vector3.Scale(transform.lossyScale, center), extents * 2);
			}
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, center), Vector3.one * r * 2);
			}
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public class Collision {
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return RaycastAll(origin, direction, distance, layerMask).Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// <summary>Every enabled collider on an active object whose world bounds the ray enters, nearest first; a collider that holds the origin is skipped.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Host.objects) {
				if (!go.live || !go.activeSelf || (layerMask & (1 << go.layer)) == 0) { continue; }
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					// Only the axis-aligned bounds are tested, so a sphere or a rotated box is hit
					// at its bounding box, while Unity tests the collider's real shape.
					if (col == null || !col.enabled || col.bounds.Contains(origin)) { continue; }
					float t;
					if (Enters(origin, d, col.bounds, out t) && t <= distance) {
						hits.Add(new RaycastHit { collider = col, point = origin + d * t, distance = t });
					}
				}
			}
			// Sorting nearest first is done only here, because Unity does not promise any order
			// for RaycastAll results.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static bool Enters(Vector3 o, Vector3 d, Bounds b, out float near) {
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			near = 0;
			float far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(dir[i]) < 1e-9f) {
					if (origin[i] < min[i] || origin[i] > max[i]) { return false; }
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far;
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			shader = source.shader;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}
		/// <summary>
		/// The answer depends only on the name and never on the shader, while in Unity the result
		/// comes from the material's shader.
		/// </summary>
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }
	}

	/// <summary>Each renderer owns its material, as after the engine's first access to it.</summary>
	public class Renderer : Component {
		public bool enabled = true;
		internal Material mat;
		public Material material {
			get { return mat ?? (mat = new Material((Shader)null)); }
			set { mat = value; }
		}
	}

	public class TrailRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class Projector : Behaviour { }

	public class Camera : Behaviour {
		public TransparencySortMode transparencySortMode;
		public static Camera main {
			get {
				GameObject go = Host.objects.Find(o => o.live && o.activeSelf && o.tag == "MainCamera" && o.GetComponent<Camera>() && o.GetComponent<Camera>().enabled);
				return go ? go.GetComponent<Camera>() : null;
			}
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	/// <summary>Holds particles while it emits; once emission stops they are gone by the next frame.</summary>
	public class ParticleEmitter : Component {
		public bool emit = true;
		public int particleCount { get; private set; }
		/// <summary>
		/// The count is fixed at ten while emitting, rather than coming from emission rate and
		/// particle lifetimes as in Unity.
		/// </summary>
		internal override void Tick() { particleCount = emit ? 10 : 0; }
	}

	public class ParticleAnimator : Component {
		public Color[] colorAnimation = new Color[5];
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	/// <summary>Plays for the clip's length unless it loops; one-shots play beside the clip.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public bool loop, playOnAwake = true, ignoreListenerVolume;
		public List<AudioClip> oneShots = new List<AudioClip>();
		float vol = 1, played;
		bool playing, paused;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return playing; } }
		public void Play() {
			if (!paused) { played = 0; }
			playing = clip != null;
			paused = false;
		}
		public void Pause() {
			paused = playing;
			playing = false;
		}
		public void Stop() { playing = paused = false; }
		/// <summary>
		/// The clip is only recorded here, and volumeScale is ignored, while Unity plays it through
		/// the source.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (clip) { oneShots.Add(clip); } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}
		internal override void OnAwake() { if (playOnAwake && clip) { Play(); } }
		internal override void Tick() {
			if (playing && !loop) {
				// Playback advances by deltaTime whatever the pitch, while in Unity a higher pitch
				// plays the clip through faster.
				played += Time.deltaTime;
				if (played >= clip.length) { Stop(); }
			}
		}
	}

	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object {
		public float length;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	[Serializable]
	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		internal bool playing;
		public float length { get { return clip.length; } }
	}

	/// <summary>Plays named clips forward or backward by deltaTime * speed, sends the events passed and stops at either end.</summary>
	public class Animation : Behaviour, IEnumerable {
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();

		// The default clip plays when the component is enabled or its object becomes active.
		internal override void OnEnabled() { if (playAutomatically) { Play(); } }

		public void AddClip(AnimationClip clip, string newName) {
			states.Add(new AnimationState { name = newName, clip = clip });
			if (this.clip == null) { this.clip = clip; }
		}
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.playing); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) {
			AnimationState state = this[animation];
			if (state == null) {
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states) { other.playing = false; }
			if (state.speed >= 0 && state.time >= state.length) { state.time = 0; }
			if (state.speed < 0 && state.time <= 0) { state.time = state.length; }
			state.playing = true;
			return true;
		}
		public void Stop() {
			foreach (AnimationState s in states) {
				s.playing = false;
				s.time = 0;
			}
		}

		internal override void Tick() {
			foreach (AnimationState s in states.ToArray()) {
				if (!s.playing) { continue; }
				float from = s.time;
				s.time = Mathf.Clamp(from + Time.deltaTime * s.speed, 0, s.length);
				foreach (AnimationEvent e in s.clip.events) {
					if (s.speed > 0 ? from < e.time && e.time <= s.time : s.time <= e.time && e.time < from) {
						gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
					}
				}
				if ((s.speed > 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0)) { s.playing = false; }
			}
		}
	}
}
