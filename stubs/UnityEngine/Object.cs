// Stand-in for the game engine (UnityEngine): objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	/// <summary>
	/// Unlike Unity, every Object here carries a plain settable name and a destroyed flag. Both are
	/// reported through ==, which treats a destroyed object as null.
	/// </summary>
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Destroyed objects compare equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Host.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) { Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); } }
		public static void DontDestroyOnLoad(Object target) {
			// Unlike Unity, which accepts any Object, a target that is neither a GameObject nor a
			// Component throws InvalidCastException here. A child's root is kept instead of the
			// call only applying to root objects.
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, prefab, keep;
		/// <summary>
		/// Any string can be set here, while Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		internal bool live { get { return !destroyed && !transform.root.gameObject.prefab; } }

		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf != value) {
					activeSelf = value;
					foreach (Component c in components.ToArray()) { Host.Refresh(c); }
				}
			}
		}

		public void SetActiveRecursively(bool state) {
			foreach (GameObject go in Host.Tree(this)) { go.active = state; }
		}

		public static GameObject Find(string name) {
			// The name is matched whole here. Unity's Find also takes a path through the
			// hierarchy.
			return Host.objects.Find(go => go.live && go.activeSelf && go.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.FindAll(go => go.live && go.activeSelf && go.tag == tag).ToArray();
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) { if (c is T) { return (T)c; } }
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component {
			foreach (GameObject go in Host.Tree(this)) {
				T c = go.activeSelf ? go.GetComponent<T>() : null;
				if (c != null) { return c; }
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in Host.Tree(this)) {
				if (go.activeSelf || includeInactive) {
					foreach (Component c in go.components) { if (c is T) { found.Add((T)c); } }
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Exists(c => r.m_Type0.IsInstanceOfType(c))) { AddComponent(r.m_Type0); }
			}
			Component added = (Component)Activator.CreateInstance(type, true);
			added.gameObject = this;
			components.Add(added);
			Host.InspectorDefaults(added);
			Host.Refresh(added);
			return added;
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { Host.Send(this, methodName, null, false, options == SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, false, options == SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Host.Send(this, methodName, null, true, options == SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, true, options == SendMessageOptions.RequireReceiver); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object {
		internal bool awoken, onEnabled, started;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal virtual bool isEnabled { get { return true; } }
		internal virtual void OnAwake() { }
		internal virtual void OnEnabled() { }
		internal virtual void Tick() { }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
	}

	public class Behaviour : Component {
		bool enabledFlag = true;
		internal override bool isEnabled { get { return enabledFlag; } }
		public bool enabled {
			get { return enabledFlag; }
			set { if (enabledFlag != value) { enabledFlag = value; Host.Refresh(this); } }
		}
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable {
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos); }
			set {
				if (parentTransform == null) { localPos = value; return; }
				Vector3 s = parentTransform.lossyScale, p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPos = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			// Only world position and rotation are restored here. Unity's parent setter also keeps
			// the world scale, whereas localScale stays as it was.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}
		internal void SetParent(Transform value) {
			if (parentTransform != null) { parentTransform.children.Remove(this); }
			parentTransform = value;
			if (value != null) { value.children.Add(this); }
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) { rotation = Quaternion.LookRotation(d, worldUp); }
		}
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
	}
}
