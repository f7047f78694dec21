// Stand-in for the Unity engine: its object model, its frame loop (Engine) and the members that the
// game's scripts call. No physics, rendering or sound: what would be heard or seen is only recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		//A destroyed object compares equal to null, as in the engine
		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o && this == o;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		/// <summary>
		/// Marks the object and all its descendants destroyed at once and sends only OnDisable.
		/// Unity delays destruction until after the current Update loop and also calls OnDestroy.
		/// </summary>
		public static void Destroy(GameObject obj) {
			obj.destroyed = true;
			foreach (Transform child in obj.transform.children.ToArray())
				Destroy(child.gameObject);
			foreach (Behaviour b in obj.components.OfType<Behaviour>())
				Engine.Enable(b, false);
		}

		public static void DontDestroyOnLoad(GameObject target) {
			target.keep = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		//Calls the method of that name on each component that has one
		public void SendMessage(string methodName, object value = null) {
			// A message that no component handles does nothing here, whereas Unity's SendMessage
			// by default logs an error when it finds no receiver.
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag) {
			return gameObject.CompareTag(tag);
		}
	}

	public class Behaviour : Component {
		internal bool awoken, started, enabledCalled;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		}
	}

	//Positions follow the parent's position; turning is kept only about the up axis
	public class Transform : Component {
		Transform parentTransform;
		Vector3 localPosition, angles;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Vector3 forward {
			get {
				double yaw = angles.y * Math.PI / 180;
				return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));
			}
		}

		public void Rotate(Vector3 axis, float angle) {
			angles += axis * angle;
		}

		public void DetachChildren() {
			foreach (Transform child in children.ToArray())
				child.parent = null;
		}

		//Finds inactive children too
		public Transform Find(string path) {
			Transform found = this;
			foreach (string name in path.Split('/'))
				found = found?.children.Find(c => c.gameObject.name == name);
			return found;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject { get; }

		public Collision(GameObject other) {
			gameObject = other;
		}
	}

	public class Canvas : Behaviour { }

	public class Animator : Behaviour {
		public readonly List<string> triggers = new List<string>();

		/// <summary>
		/// Only records the trigger for tests to read; Unity's Animator would consume it to start a
		/// transition.
		/// </summary>
		public void SetTrigger(string name) {
			triggers.Add(name);
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Nothing plays, so isPlaying stays true once set, while Unity's turns false when the clip
		/// ends.
		/// </summary>
		public void Play() {
			isPlaying = true;
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	//Kept as key=value lines in a plain text file
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		static PlayerPrefs() {
			path = "PlayerPrefs.txt";
		}

		//Setting the path reads the values saved there
		public static string path {
			get { return file; }
			set {
				file = value;
				values.Clear();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
						values[line.Remove(line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
			}
		}

		public static int GetInt(string key) {
			int value;
			return values.TryGetValue(key, out string text) && int.TryParse(text, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			values[key] = value.ToString();
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		/// <summary>
		/// Set calls change only memory until Save. Unity also writes the prefs out when the
		/// application quits, which never happens here.
		/// </summary>
		public static void Save() {
			File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { Return, Escape }

	public enum TouchPhase { Began }

	public struct Touch {
		public int fingerId;
		public TouchPhase phase;
	}

	//What goes down is held for the next frame only; there is no touch screen
	public static class Input {
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool mouseDown;

		public static int touchCount { get { return 0; } }

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static Touch GetTouch(int index) {
			throw new ArgumentOutOfRangeException(nameof(index));
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Application {
		public static bool quitRequested;

		/// <summary>
		/// Only sets the flag that the example's command loop reads; Unity's Quit shuts the player
		/// down.
		/// </summary>
		public static void Quit() {
			quitRequested = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	//The frame loop that the start drives, and the scenes it registers
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		//Destroys everything, kept objects too, and builds the scene
		public static void Boot(string scene) {
			foreach (GameObject o in objects.ToArray())
				Object.Destroy(o);
			routines.Clear();
			Time.timeScale = 1;
			Time.time = Time.realtimeSinceStartup = 0;
			Application.quitRequested = false;
			Load(scene);
		}

		public static void Frame(float step) {
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			// Awake and OnEnable wait for the first frame that finds the object active. In Unity,
			// Awake runs as soon as an active object's component is added or the object is
			// activated.
			foreach (Behaviour b in Live()) {
				if (!b.awoken && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					Call(b, "Awake");
				}
				Enable(b, b.gameObject.activeInHierarchy);
			}
			foreach (Behaviour b in Live())
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (Behaviour b in Live())
				if (b.gameObject.activeInHierarchy)
					Call(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (!r.owner.gameObject.destroyed && Time.time >= r.resumeAt)
					Resume(r);
			Input.keysDown.Clear();
			Input.mouseDown = false;
			if (SceneManager.pending != null)
				Load(SceneManager.pending);
		}

		static void Load(string scene) {
			foreach (GameObject o in objects.ToArray())
				if (!o.transform.root.gameObject.keep)
					Object.Destroy(o);
			objects.RemoveAll(o => o.destroyed);
			routines.RemoveAll(r => r.owner.gameObject.destroyed);
			SceneManager.active = scene;
			SceneManager.pending = null;
			scenes[scene]();
		}

		static Behaviour[] Live() {
			return objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<Behaviour>().ToArray();
		}

		internal static void Enable(Behaviour b, bool on) {
			if (b.enabledCalled != on) {
				b.enabledCalled = on;
				Call(b, on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Resume(Routine r) {
			routines.Remove(r);
			if (r.steps.MoveNext()) {
				r.resumeAt = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
				routines.Add(r);
			}
		}

		internal static void Call(Component c, string method, object value = null) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		internal static string active, pending;

		public static Scene GetActiveScene() {
			return new Scene { name = active };
		}

		//Takes effect at the end of the frame
		public static void LoadScene(string sceneName) {
			pending = sceneName;
		}
	}
}

namespace UnityEngine.EventSystems {

	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem {
		public static readonly EventSystem current = new EventSystem();
		public bool pointerOverUI;

		/// <summary>
		/// Both overloads return the flag the example set, for any pointer id; Unity checks whether
		/// that pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject() {
			return pointerOverUI;
		}

		public bool IsPointerOverGameObject(int pointerId) {
			return pointerOverUI;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : EventSystems.UIBehaviour {
		public string text;
	}

	public class Image : EventSystems.UIBehaviour { }

	public class Slider : EventSystems.UIBehaviour {
		/// <summary>
		/// Not clamped here; Unity's Slider keeps value between its minValue and maxValue.
		/// </summary>
		public float value;
	}

	public class Button : EventSystems.UIBehaviour { }
}
