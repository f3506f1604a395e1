// Stands in for the Unity engine: the object tree, the scenes and the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var g = (GameObject)original;
			var copy = new GameObject(g.name + "(Clone)") { tag = g.tag };
			// Only the original's own components are copied, each shallowly; its children are not,
			// unlike Unity, which clones the whole hierarchy.
			foreach (var c in g.components) {
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) {
			Engine.destroys.Add((obj, Time.time + t));
		}
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// The transform is kept out of the component list, so GetComponent&lt;Transform&gt;()
		/// gives null here, unlike Unity, which returns the transform.
		/// </summary>
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get;
			set { field?.children.Remove(this); field = value; field?.children.Add(this); }
		}

		public Vector3 position {
			// Position ignores every localScale, unlike Unity, where a parent's scale stretches
			// its children's offsets.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles {
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public void Rotate(float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		// A path of child names, through inactive objects too.
		public Transform FindChild(string path) {
			Transform t = this;
			foreach (var name in path.Split('/')) {
				t = t?.children.FirstOrDefault(c => c.gameObject.name == name);
			}
			return t;
		}
	}

	// The host's side: the scenes in build order, the loaded scene's objects and the frame loop.
	public static class Engine {
		public static readonly List<(string name, Action build)> scenes = new();
		public static readonly List<GameObject> objects = new();
		internal static readonly List<(Object obj, float time)> destroys = new();
		internal static int pending = -1;
		public static bool quit;

		public static void Load(int index) {
			objects.Clear();
			destroys.Clear();
			Application.loadedLevel = index;
			scenes[index].build();
			Call("Awake");
			Call("Start");
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			Input.NewFrame();
			GUI.labels.Clear();
			Call("Update");
			Call("OnGUI");
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) {
				destroys.Remove(d);
				// Destroying a component removes nothing here, since only game objects leave the
				// list, unlike Unity, which removes the component.
				objects.Remove(d.obj as GameObject);
			}
			if (pending >= 0) {
				int index = pending;
				pending = -1;
				Load(index);
			}
		}

		static void Call(string method) {
			foreach (var g in objects.ToList()) {
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) {
					if (b.enabled && g.activeInHierarchy && objects.Contains(g)) {
						b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
					}
				}
			}
		}
	}

	public static class Application {
		public static int loadedLevel;

		// The scene is replaced once the current frame is over.
		public static void LoadLevel(int index) {
			Engine.pending = index;
		}

		public static void LoadLevel(string name) {
			LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
		}

		public static void Quit() {
			Engine.quit = true;
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts a fixed 0.02 s here, while Unity measures each frame.
		/// </summary>
		public static float time, deltaTime = 0.02f;
	}

	// Set by the host; a button is down only in the first frame it is held.
	public static class Input {
		public static readonly Dictionary<string, float> axes = new();
		public static readonly HashSet<string> held = new();
		static HashSet<string> last = new(), down = new();

		internal static void NewFrame() {
			down = new(held);
			down.ExceptWith(last);
			last = new(held);
		}

		public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => down.Contains(name);
	}
}
