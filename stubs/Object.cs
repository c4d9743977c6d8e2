// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a destroyed object compares equal to null and is false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return Engine.Clone(original);
		}

		public static void Destroy(Object obj) {
			Engine.Destroy(obj);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
		}

		void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		public Component AddComponent(Type type) {
			// Only constructs and attaches the component; Unity runs the new script's Awake inside
			// AddComponent, and nothing here does that.
			Component component = (Component)Activator.CreateInstance(type);
			Attach(component);
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found && !component.destroyed) {
					return found;
				}
			}
			return null;
		}

		public static GameObject Find(string name) {
			// Matches the whole name only, so a path with slashes finds nothing here unless an
			// object carries that exact name, whereas Unity's Find walks such a path down the
			// hierarchy.
			return Engine.objects.Find(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that the project never defined gives null here and an empty array from
			// FindGameObjectsWithTag, unlike Unity, which throws in both cases.
			return Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}
	}

	// Rotation is kept per object and is not carried down the hierarchy.
	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 scale = parentTransform.lossyScale;
					Vector3 delta = value - parentTransform.position;
					localPosition = new Vector3(delta.x / scale.x, delta.y / scale.y, delta.z / scale.z);
				}
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value) {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}
	}
}
