// Stand-in for the Unity engine (UnityEngine), the host that loads the game's scripts: only the members
// they call, run as Unity runs them, plus Engine.Frame and Engine.Clear, the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Clones the object with its children and components; fields pointing into its hierarchy point into the clone's.
		public static T Instantiate<T>(T original) where T : Object {
			var clones = new Dictionary<Object, Object>();
			GameObject clone = ((GameObject)(Object)original).copy(null, clones);
			foreach (KeyValuePair<Object, Object> pair in clones.Where(pair => pair.Key is Component))
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
							field.SetValue(pair.Value, map(field.GetValue(pair.Key), clones));
			if (clone.activeSelf)
				clone.notify(true);
			return (T)(Object)clone;
		}

		private static object map(object value, Dictionary<Object, Object> clones) {
			Object clone;
			Array array = value as Array;
			if (array != null) {
				array = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++)
					array.SetValue(map(array.GetValue(i), clones), i);
				return array;
			}
			return value is Object && clones.TryGetValue((Object)value, out clone) ? clone : value;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		private List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			scene.Add(this);
		}

		internal bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal GameObject copy(Transform parent, Dictionary<Object, Object> clones) {
			GameObject clone = new GameObject(name + (parent == null ? "(Clone)" : "")) { activeSelf = activeSelf };
			clones[this] = clone;
			clones[transform] = clone.transform;
			clone.transform.parent = parent;
			clone.transform.position = transform.position;
			foreach (Component component in components) {
				Component copied = (Component)Activator.CreateInstance(component.GetType(), true);
				copied.gameObject = clone;
				clone.components.Add(copied);
				clones[component] = copied;
			}
			foreach (Transform child in transform.children)
				child.gameObject.copy(clone.transform, clones);
			return clone;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy)
				component.setActive(true);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() {
			return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SetActive(bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
				notify(value);
		}

		internal IEnumerable<MonoBehaviour> behaviours {
			get { return components.OfType<MonoBehaviour>(); }
		}

		internal void notify(bool active) {
			foreach (Component component in components.ToArray())
				component.setActive(active);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.notify(active);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual void setActive(bool active) {
		}
	}

	public class MonoBehaviour : Component {
		private bool awoken;
		internal bool started;

		internal override void setActive(bool active) {
			if (active && !awoken) {
				awoken = true;
				call("Awake");
			}
			call(active ? "OnEnable" : "OnDisable");
		}

		// Unity calls its messages by name, the most derived one only.
		internal void call(string message) {
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method != null) {
					method.Invoke(this, null);
					return;
				}
			}
		}

		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext())
				Engine.coroutines.Add(Tuple.Create(this, routine));
		}
	}

	public class Transform : Component {
		private Vector3 localPosition;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Math.Max(0, Math.Min(1, t));
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + value * (max - min);
		}

		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public class AnimationCurve {
		private float timeStart, valueStart, timeEnd, valueEnd;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
		}

		public float Evaluate(float time) {
			float t = Math.Max(0, Math.Min(1, (time - timeStart) / (timeEnd - timeStart)));
			return valueStart + (valueEnd - valueStart) * t;
		}
	}

	public class Animator : Component {
		public float speed = 1;
		public bool isInitialized { get { return gameObject.activeInHierarchy; } }

		public void SetTrigger(string name) {
			Debug.Log(gameObject.name + " animator: " + name);
		}

		public void ResetTrigger(string name) {
		}
	}

	public class ParticleSystem : Component {
		public void Play() {
			Debug.Log(gameObject.name + " particles play");
		}
	}

	public class BoxCollider : Component {
		public Vector3 size, center;
	}

	public class MeshRenderer : Component {
		public bool enabled = true;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() {
			Debug.Log(gameObject.name + " plays " + clip.name);
		}
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) {
			return prefs.ContainsKey(key) ? int.Parse(prefs[key]) : defaultValue;
		}

		public static void SetInt(string key, int value) {
			prefs[key] = value.ToString();
		}

		public static string GetString(string key) {
			return prefs.ContainsKey(key) ? prefs[key] : "";
		}

		public static void SetString(string key, string value) {
			prefs[key] = value;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}

	// The host's part, not Unity's: runs one frame, or clears the scene and the saved prefs.
	public static class Engine {
		internal static List<Tuple<MonoBehaviour, IEnumerator>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator>>();

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			var waiting = coroutines.ToArray();
			MonoBehaviour[] behaviours = GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.behaviours).ToArray();
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.call("Start");
				}
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.gameObject.activeInHierarchy)
					behaviour.call("Update");
			foreach (var coroutine in waiting)
				if (coroutine.Item1.gameObject.activeInHierarchy && !coroutine.Item2.MoveNext())
					coroutines.Remove(coroutine);
		}

		public static void Clear() {
			GameObject.scene.Clear();
			coroutines.Clear();
			PlayerPrefs.prefs.Clear();
		}
	}
}
