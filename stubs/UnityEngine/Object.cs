// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and the
// transform hierarchy. The frame loop that calls the behaviours' messages is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		/// <summary>A component's name is its game object's.</summary>
		public string name
		{
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Copies a game object's hierarchy into the scene, with its components and their
		/// field values; references to objects inside the original point at the copy.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			EngineHost.Enter(copy);
			return copy as T;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name, false);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components) {
				Component c = (Component)Activator.CreateInstance(component.GetType());
				c.gameObject = copy;
				copy.components.Add(c);
				map[component] = c;
			}
			foreach (Transform child in source.transform.children) {
				CopyHierarchy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>Copies what Unity would serialize: values, strings, objects and arrays.</summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(from);
					if (value is Array array) {
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++) {
							if (copy.GetValue(i) is Object o && map.ContainsKey(o)) {
								copy.SetValue(map[o], i);
							}
						}
						value = copy;
					} else if (value is Object o && map.ContainsKey(o)) {
						value = map[o];
					} else if (value != null && !(value is ValueType || value is string || value is Object)) {
						continue;
					}
					f.SetValue(to, value);
				}
			}
			if (from is Behaviour) {
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
			}
		}

		/// <summary>Destroys the object at the end of the first frame past the delay.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			EngineHost.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineHost.scene) {
				if (go.activeInHierarchy) {
					T found = go.GetComponent<T>();
					if (found != null) {
						return found;
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }
		internal List<Component> components = new List<Component>();
		internal bool isAsset;

		public GameObject(string name = "GameObject") : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			if (inScene) {
				EngineHost.scene.Add(this);
			}
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (!isAsset && component is MonoBehaviour) {
				EngineHost.Enter(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Object
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					return c as T;
				}
			}
			return null;
		}

		public bool CompareTag(string other)
		{
			return tag == other;
		}

		/// <summary>OnEnable and OnDisable run at once on awakened behaviours whose state changes.</summary>
		public void SetActive(bool value)
		{
			List<KeyValuePair<Behaviour, bool>> before = new List<KeyValuePair<Behaviour, bool>>();
			foreach (Behaviour b in transform.Behaviours()) {
				before.Add(new KeyValuePair<Behaviour, bool>(b, b.isActiveAndEnabled));
			}
			activeSelf = value;
			foreach (KeyValuePair<Behaviour, bool> pair in before) {
				if (pair.Value != pair.Key.isActiveAndEnabled) {
					EngineHost.Send(pair.Key, pair.Value ? "OnDisable" : "OnEnable");
				}
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.scene) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.scene) {
				if (go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Object
		{
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public Behaviour()
		{
			// Only scripts wait for Awake; engine components work at once.
			awoken = !(this is MonoBehaviour);
		}

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				bool was = isActiveAndEnabled;
				isEnabled = value;
				if (was != isActiveAndEnabled) {
					EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && awoken && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

		/// <summary>Runs to the first yield now; null waits a frame, WaitForSeconds its time.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			EngineHost.Resume(new EngineHost.Routine { owner = this, body = routine });
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		public bool IsInvoking(string methodName)
		{
			return invokes.Exists(i => i.Key == methodName);
		}

		public void CancelInvoke(string methodName)
		{
			invokes.RemoveAll(i => i.Key == methodName);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Position and rotation in a parent's space; no scale.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parent_; }
			set { SetParent(value); }
		}

		public void SetParent(Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parent_ != null) {
				parent_.children.Remove(this);
			}
			parent_ = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			position = p;
			rotation = r;
		}

		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
			set { localPosition = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
		}

		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string n)
		{
			return children.Find(c => c.name == n);
		}

		internal IEnumerable<Behaviour> Behaviours()
		{
			foreach (GameObject g in EngineHost.Hierarchy(gameObject)) {
				foreach (Component c in g.components.ToArray()) {
					if (c is Behaviour) {
						yield return (Behaviour)c;
					}
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
