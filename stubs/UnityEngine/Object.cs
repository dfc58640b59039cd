// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): plain objects that the frame loop in Engine.cs drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool gone { get { return destroyed; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// This clone is a new, empty GameObject that only takes the position and rotation.
			// Unity instead copies the original with all its components and children.
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj) {
			// The object counts as gone at once. Unity waits until the current frame's updates
			// have finished.
			obj.destroyed = true;
		}

		public static void Destroy(Object obj, float t) {
			Engine.At(Time.time + t, () => obj.destroyed = true);
		}

		/// <summary>The active components of that type, in the order their objects were made.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component {
			// Only the first matching component of each object is returned. Unity returns every
			// one.
			return Engine.objects.Where(o => !o.gone && o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.gone;
			bool bNull = ReferenceEquals(b, null) || b.gone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Object other && this == other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal override bool gone {
			get { return destroyed || (transform.parent != null && transform.parent.gameObject.gone); }
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.Find(c => c is T) as T;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the public or private method of that name on each component, as NGUI clicks, tween
		/// events and ad callbacks do.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo method = Engine.Method(c.GetType(), methodName);
				if (method != null) {
					received = true;
					method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
			if (!received) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && !o.gone && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public Animation animation { get { return gameObject.animation; } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool gone { get { return destroyed || gameObject.gone; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag) {
			return gameObject.tag == tag;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Resume(this, routine);
		}

		public void Invoke(string methodName, float time) {
			Engine.At(Time.time + time, () => {
				if (!gone) Engine.Method(GetType(), methodName).Invoke(this, null);
			});
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}
}
