// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): live objects are the scene that Engine runs; prefabs made with Engine.Prefab sit
// outside it until instantiated. Transforms keep world positions; moving a parent moves its children.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null) || a.destroyed || b.destroyed) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Copies a GameObject, or a component's GameObject, with its children; returns the copy of what it was given.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Copy(source, position - source.transform.position);
			copy.name = source.name + "(Clone)";
			copy.transform.rotation = rotation;
			Awake(copy);
			return original is Component ? copy.components[source.components.IndexOf((Component)original)] : copy;
		}

		static GameObject Copy(GameObject source, Vector3 offset) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.position = source.transform.position + offset;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component n = copy.Attach(c.GetType());
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					object value = f.GetValue(c);
					if (value is Material) value = new Material { color = ((Material)value).color };
					f.SetValue(n, value);
				}
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, offset).transform.parent = copy.transform;
			return copy;
		}

		static void Awake(GameObject o) {
			foreach (Component c in o.components.ToArray()) Engine.Send(c, "Awake");
			foreach (Transform child in o.transform.children.ToArray()) Awake(child.gameObject);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static T[] FindObjectsOfType<T>() where T : Component { return Engine.Live<T>().ToArray(); }

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject ?? ((Component)target).gameObject).keep = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool prefab;
		internal bool keep;

		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components) {
			this.name = name;
			prefab = Engine.makingPrefab;
			if (!prefab) Engine.objects.Add(this);
			transform = (Transform)Attach(typeof(Transform));
			foreach (Type t in components) AddComponent(t);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }

		internal Component Attach(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.name = name;
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>Adds what [RequireComponent] names first; Awake runs at once on a live object.</summary>
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			Component c = Attach(type);
			if (!prefab) Engine.Send(c, "Awake");
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				foreach (Type t in a.GetTypes()) {
					if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
				}
			}
			throw new ArgumentException("No component named " + className);
		}

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T) found.Add((T)c);
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
		}
	}

	public class Transform : Component {
		Vector3 worldPosition;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return worldPosition; }
			set {
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children) child.position += delta;
			}
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
			}
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}
}
