// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and a
// player loop that the example and the tests step by hand. Not the engine: there is no scene file,
// no rendering and no physics world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		private string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		internal Object Copy() => (Object)MemberwiseClone();

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			if (original is GameObject go) {
				return go.CloneTree(parent) as T;
			}
			// A component is copied alone: the copy keeps the original GameObject and never joins
			// its component list, unlike Unity, which clones the whole GameObject and returns the
			// copied component.
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return (T)copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.CloneTree(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Destroys at once rather than at the end of the frame.
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.transform.SetParent(null);
				go.Remove();
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else if (obj != null) {
				obj.destroyed = true;
			}
		}

		public static void DestroyImmediate(Object obj) => Destroy(obj);

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.scene.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		private static GameObject prefabHolder;
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
		}

		// Assets and prefabs live under this inactive object, so the player loop never runs them.
		internal static Transform Prefabs {
			get {
				if (!prefabHolder) {
					prefabHolder = new GameObject("Prefabs") { active = false };
				}
				return prefabHolder.transform;
			}
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			// Only Awake runs on activation; OnEnable and OnDisable, which Unity calls here, are
			// never called, and deactivating just clears the flag.
			active = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Wake();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children are included, unlike Unity's default, which skips inactive
		/// GameObjects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A component without the method is skipped silently, whereas Unity's default
				// RequireReceiver option logs an error when no component has it.
				m?.Invoke(c, new[] { value });
			}
		}

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

		// Runs Awake once on each component that is now active in the hierarchy.
		internal void Wake() {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (!c.awoken) {
					c.awoken = true;
					PlayerLoop.Call(c, "Awake");
				}
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Wake();
			}
		}

		internal void Remove() {
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Remove();
			}
			foreach (Component c in components) {
				c.destroyed = true;
			}
			destroyed = true;
			scene.Remove(this);
		}

		// Clones the hierarchy; references between its own objects and components point to the copies.
		internal GameObject CloneTree(Transform parent) {
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(map);
			copy.name = name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) {
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(c, Remap(f.GetValue(c), map));
					}
				}
			}
			copy.transform.SetParent(parent, false);
			copy.Wake();
			return copy;
		}

		private GameObject Copy(Dictionary<object, object> map) {
			var copy = new GameObject(name) { active = active };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in components.Where(c => !(c is Transform))) {
				var clone = (Component)c.Copy();
				clone.gameObject = copy;
				clone.awoken = clone.started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		private static object Remap(object value, Dictionary<object, object> map) {
			switch (value) {
				case Object o:
					return map.TryGetValue(o, out object mapped) ? mapped : o;
				case Array array when !array.GetType().GetElementType().IsPrimitive:
					var newArray = (Array)array.Clone();
					for (int i = 0; i < newArray.Length; i++) {
						newArray.SetValue(Remap(newArray.GetValue(i), map), i);
					}
					return newArray;
				case IDictionary dictionary:
					var newDictionary = (IDictionary)Activator.CreateInstance(value.GetType());
					foreach (DictionaryEntry e in dictionary) {
						newDictionary[e.Key] = e.Value;
					}
					return newDictionary;
				case IList list when !(value is Array):
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) {
						newList.Add(Remap(item, map));
					}
					return newList;
				case ValueType _ when !value.GetType().IsPrimitive && !value.GetType().IsEnum:
					foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						f.SetValue(value, Remap(f.GetValue(value), map));
					}
					return value;
			}
			return value;
		}
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent { get => parentTransform; set => SetParent(value); }

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get => parent ? parent.TransformPoint(localPosition) : localPosition;
			set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 scale = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}
	}

	// Stand-in for the engine's player loop: one call is one fixed step, in which every active
	// component gets Start once, then FixedUpdate, Update and LateUpdate. Time.deltaTime is the step.
	public static class PlayerLoop {
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Step() {
			Time.time += Time.fixedDeltaTime;
			Time.timeSinceLevelLoad += Time.fixedDeltaTime;
			Behaviour[] live = Object.FindObjectsOfType<Behaviour>();
			foreach (string phase in new[] { "Start", "FixedUpdate", "Update", "LateUpdate" }) {
				foreach (Behaviour b in live.Where(b => b && b.enabled && b.gameObject.activeInHierarchy)) {
					if (phase != "Start") {
						Call(b, phase);
					} else if (!b.started) {
						b.started = true;
						Call(b, phase);
					}
				}
			}
		}

		internal static void Call(Component c, string method) {
			if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m)) {
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(c.GetType(), method)] = m;
			}
			try {
				m?.Invoke(c, null);
			} catch (TargetInvocationException e) {
				// The exception ends the step at once and reaches the caller, unlike Unity, which
				// logs it and goes on with the other components.
				throw e.InnerException;
			}
		}
	}

	// The stand-in's trace: effects, sounds, attacks and state changes, one line each, kept and printed.
	public static class Trace {
		public static readonly List<string> lines = new List<string>();

		public static void Line(string text) {
			text = $"[{Time.time:F2}] {text}";
			lines.Add(text);
			Console.WriteLine(text);
		}
	}
}
