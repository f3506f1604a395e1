// Stands in for the Unity engine's physics, camera, cursor, screen, player prefs, renderer and sound: plain, nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class HideInInspector : Attribute {
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(int, int)> ignored = new();

		public static void IgnoreLayerCollision(int a, int b) {
			ignored.Add((Math.Min(a, b), Math.Max(a, b)));
		}

		public static bool GetIgnoreLayerCollision(int a, int b) => ignored.Contains((Math.Min(a, b), Math.Max(a, b)));
	}

	// The level's floor is the plane y = 0.
	public class CharacterController : Component {
		public bool isGrounded;

		public void Move(Vector3 motion) {
			var p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) {
				p.y = 0;
			}
			transform.position = p;
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component {
		public bool isKinematic;
		public RigidbodyConstraints constraints;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		/// <summary>
		/// A disabled camera is still returned here, unlike Unity, which takes the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the run, unlike Unity, which writes them to disk to keep
		/// between runs.
		/// </summary>
		static readonly Dictionary<string, float> values = new();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) ? v : 0;
		public static void SetFloat(string key, float value) {
			values[key] = value;
		}
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	// What was drawn in the current frame, for the host to show.
	public static class GUI {
		public static readonly List<(Rect position, Texture2D image)> labels = new();
		public static void Label(Rect position, Texture2D image) {
			labels.Add((position, image));
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1, volume = 1;
	}

	public static class AudioListener {
		public static float volume = 1;
	}
}
