// Stand-in for the Unity engine (a host, not rebuilt): the scene's objects, their components and
// messages, a player loop that runs one frame a call, touches, raycasts on box colliders, and the
// Android activity, audio, URLs and quitting printed one line each. Rotations are kept as Euler angles
// and are not carried to children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes in this stub; Unity also runs OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// The options argument is ignored and every component, not only scripts, is searched;
		/// Unity calls only MonoBehaviours and logs an error when none has the method unless
		/// DontRequireReceiver is given.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (Component component in components.ToArray()) {
				component.call(methodName, value);
			}
		}

		public static GameObject Find(string name) {
			return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			gameObject.SendMessage(methodName, value, options);
		}

		internal void call(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class MonoBehaviour : Component {
		internal int state; // 0 new, 1 awoken, 2 started
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		/// <summary>
		/// Read-only in this stub, while Unity's position can also be set.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Transform Find(string path) {
			Transform found = this;
			foreach (string name in path.Split('/')) {
				Transform parent = found;
				found = GameObject.all.Select(o => o.transform).FirstOrDefault(t => t.parent == parent && t.gameObject.name == name);
				if (found == null) break;
			}
			return found;
		}
	}

	public class BoxCollider : Component {
		public Vector3 size;
	}

	public class AudioClip {
		public string name;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;

		public void Play() {
			Console.WriteLine("play " + clip.name + (loop ? " loop" : ""));
		}

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("play " + clip.name);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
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

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Mathf {
		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}

		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		/// <summary>
		/// Always Android in this stub; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL(string url) {
			Console.WriteLine("open " + url);
		}

		public static void Quit() {
			Console.WriteLine("player quits");
			Player.quit = true;
		}
	}

	// The Android activity that UnityPlayer.currentActivity stands for: its ads and quit dialog live there.
	public class AndroidJavaObject {
		public void Call(string methodName) {
			Console.WriteLine("activity " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {
		}

		/// <summary>
		/// The field name is ignored and a new activity object comes back, where Unity reads the
		/// named static Java field.
		/// </summary>
		public T GetStatic<T>(string fieldName) {
			return (T)(object)new AndroidJavaObject();
		}
	}

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static KeyCode? keyDown;

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key) {
			return keyDown == key;
		}
	}

	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public BoxCollider collider;
	}

	// The camera maps a screen point to the same world x,y.
	public class Camera {
		public static Camera main = new Camera();

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray { origin = position };
		}
	}

	public static class Physics {
		/// <summary>
		/// Only box colliders are tested, by the x,y of the ray's origin alone; direction, z and
		/// rotation are ignored, where Unity casts along the ray against every collider type.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray) {
			return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>())
				.Where(c => holds(c, ray.origin)).Select(c => new RaycastHit { collider = c }).ToArray();
		}

		static bool holds(BoxCollider collider, Vector3 point) {
			Vector3 center = collider.transform.position, size = Vector3.Scale(collider.size, collider.transform.lossyScale);
			return Math.Abs(point.x - center.x) * 2 <= size.x && Math.Abs(point.y - center.y) * 2 <= size.y;
		}
	}

	// The player loop, the host's way in: Clear starts a new scene, Frame runs one frame.
	public static class Player {
		public static bool quit;

		public static void Clear() {
			GameObject.all.Clear();
			Input.touches = new Touch[0];
			Input.keyDown = null;
			quit = false;
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			step(0, "Awake");
			step(1, "Start");
			step(2, "Update");
		}

		static void step(int state, string method) {
			foreach (MonoBehaviour behaviour in GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray()) {
				if (behaviour.state == state && behaviour.gameObject.activeInHierarchy) {
					behaviour.state = Math.Min(state + 1, 2);
					behaviour.call(method, null);
				}
			}
		}
	}
}
