// Stand-in for the Unity engine: objects, components, game objects and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Gone (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !Gone (o); }
		public static bool operator == (Object a, Object b) { return Gone (a) || Gone (b) ? Gone (a) && Gone (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		// Clones a game object with its components, placed at position and rotation.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Unity clones the whole hierarchy, with children, scale and deep copies of serialized
			// fields. This stub copies only the object's own components, as shallow member copies,
			// so reference fields stay shared with the original. It brings no children along, and
			// the copy's new transform keeps a scale of one.
			GameObject source = (GameObject)original, copy = new GameObject (source.name + "(Clone)");
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component clone = (Component)c.MemberwiseClone ();
				clone.go = copy;
				if (clone is MonoBehaviour)
					((MonoBehaviour)clone).awoken = ((MonoBehaviour)clone).started = false;
				copy.components.Add (clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Unity destroys at the end of the frame. Here the object counts as gone at once, and a
		/// component leaves its object's list at once. Destroying a game object does not mark its
		/// components or children as destroyed.
		/// </summary>
		public static void Destroy (Object obj)
		{
			obj.destroyed = true;
			if (obj is Component)
				((Component)obj).go.components.Remove ((Component)obj);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public bool active { get { return go.active; } set { go.active = value; } }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return go.GetComponentsInChildren<T> (); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public void SendMessage (string method, object value) { go.SendMessage (method, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public static void print (object message) { Debug.Log (message); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		bool self = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.go = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found) where T : Component
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.components)
				if (c is T)
					found.Add ((T)c);
			foreach (Transform child in t.children)
				Collect (child, found);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }
		public void SetActive (bool value) { self = value; }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		// Calls the named message on every behaviour of this object, as Unity's physics does.
		public void SendMessage (string method, object value)
		{
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour)
					Engine.Call ((MonoBehaviour)c, method, value);
		}

		// Active objects only: a name, or a path "A/B/C" from a root object.
		public static GameObject Find (string path)
		{
			string[] names = path.Split ('/');
			foreach (GameObject g in Engine.objects) {
				if (g.destroyed || !g.activeInHierarchy || g.name != names [0] || (names.Length > 1 && g.transform.parent != null))
					continue;
				Transform t = g.transform;
				for (int i = 1; i < names.Length && t != null; i++) {
					t = t.FindChild (names [i]);
					if (t != null && !t.gameObject.activeInHierarchy)
						t = null;
				}
				if (t != null)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Like Unity, a new parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide (s, value.lossyScale);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection (float x, float y, float z) { return TransformDirection (new Vector3 (x, y, z)); }
		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p) { return Divide (Quaternion.Inverse (rotation) * (p - position), lossyScale); }
		internal Vector3 InverseTransformVector (Vector3 v) { return Divide (Quaternion.Inverse (rotation) * v, lossyScale); }
		static Vector3 Divide (Vector3 a, Vector3 b) { return new Vector3 (a.x / b.x, a.y / b.y, a.z / b.z); }

		public Transform FindChild (string childName) { return children.Find (c => c.name == childName); }
	}
}
