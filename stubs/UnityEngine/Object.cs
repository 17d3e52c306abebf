// Stand-in for Unity's object model (UnityEngine): GameObjects in a scene with parents and
// children, components by type, transforms and behaviours. Engine.cs runs their lifecycle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool dead (Object o) {
			return ReferenceEquals (o, null) || o.destroyed;
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator == (Object a, Object b) {
			return dead (a) ? dead (b) : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		// Copies the object with its children and components (field by field) to the scene root.
		public static T Instantiate<T> (T original) where T : Object {
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			GameObject copy = clone (source, null);
			copy.name = source.name + "(Clone)";
			return original is Component ? (T)(Object)copy.components [source.components.IndexOf ((Component)(Object)original)] : (T)(Object)copy;
		}

		static GameObject clone (GameObject source, Transform parent) {
			GameObject copy = new GameObject (source.name);
			copy.activeSelf = source.activeSelf;
			copy.components.Clear ();
			foreach (Component c in source.components) {
				// Every field is copied as it stands, references and private ones included, where
				// Unity copies serialized fields only.
				Component part = (Component)c.MemberwiseClone ();
				part.gameObject = copy;
				copy.components.Add (part);
				if (part is Behaviour b) {
					b.started = false;
				}
				if (part is Transform t) {
					copy.transform = t;
					t.parentT = null;
					t.children = new List<Transform> ();
					t.parent = parent;
				}
			}
			foreach (Transform child in source.transform.children) {
				clone (child.gameObject, copy.transform);
			}
			// Awake runs on every copied component even when the copy is inactive, unlike Unity,
			// which waits until the object becomes active.
			foreach (Component c in copy.components.ToArray ()) {
				Engine.awake (c);
			}
			return copy;
		}

		/// <summary>
		/// The object is marked destroyed and leaves the scene at once, unlike Unity, which delays
		/// destruction until after the current Update loop.
		/// </summary>
		public static void Destroy (Object o) {
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray ()) {
					Destroy (child.gameObject);
				}
				g.transform.parent = null;
				foreach (Component c in g.components) {
					c.destroyed = true;
				}
				Engine.objects.Remove (g);
			}
			o.destroyed = true;
		}

		// The components of type T on active objects.
		public static T[] FindObjectsOfType<T> () where T : Component {
			List<T> found = new List<T> ();
			foreach (GameObject g in Engine.objects) {
				if (g.activeInHierarchy) {
					found.AddRange (g.GetComponents<T> ());
				}
			}
			return found.ToArray ();
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			// Only the flag changes here: no OnEnable or OnDisable is called, unlike Unity.
			activeSelf = value;
		}

		// Awake runs at once. A RectTransform takes the place of the plain Transform.
		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			Engine.awake (c);
			return c;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return null;
		}

		internal List<T> GetComponents<T> () where T : class {
			List<T> found = new List<T> ();
			foreach (Component c in components) {
				if (c is T t) {
					found.Add (t);
				}
			}
			return found;
		}

		/// <summary>
		/// Inactive children are searched too, unlike Unity, whose default skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T> () where T : class {
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				found = found ?? child.gameObject.GetComponentInChildren<T> ();
			}
			return found;
		}

		public void SendMessage (string methodName, object value) {
			foreach (Component c in components.ToArray ()) {
				Engine.call (c, methodName, value);
			}
		}

		// An active object by name, or by a path of names from a parent down.
		public static GameObject Find (string name) {
			string[] path = name.Split (new[] { '/' }, 2);
			foreach (GameObject g in Engine.objects) {
				Transform t = g.name != path [0] ? null : path.Length == 1 ? g.transform : g.transform.Find (path [1]);
				if (t != null && t.gameObject.activeInHierarchy) {
					return t.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : class {
			return gameObject.GetComponentInChildren<T> ();
		}
	}

	// Positions go through the parent chain; there is no rotation or scale maths.
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentT; }
			set {
				parentT?.children.Remove (this);
				parentT = value;
				value?.children.Add (this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
		}

		public Vector3 TransformPoint (Vector3 point) {
			return position + point;
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			return point - position;
		}

		// A child by name or by path, active or not.
		public Transform Find (string path) {
			Transform found = this;
			foreach (string part in path.Split ('/')) {
				found = found?.children.Find (c => c.gameObject.name == part);
			}
			return found;
		}

		public IEnumerator GetEnumerator () {
			return children.GetEnumerator ();
		}
	}

	public class RectTransform : Transform {
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Rect rect;
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) {
			Engine.startCoroutine (this, routine, false);
		}

		public void StopCoroutine (IEnumerator routine) {
			Engine.routines.RemoveAll (r => r.body == routine);
		}

		public void Invoke (string methodName, float time) {
			Engine.startCoroutine (this, Engine.invoke (this, methodName, time, -1), true);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.startCoroutine (this, Engine.invoke (this, methodName, time, repeatRate), true);
		}

		public void CancelInvoke () {
			Engine.routines.RemoveAll (r => r.owner == this && r.invoke);
		}
	}
}
