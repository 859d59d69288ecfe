// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, and the
// frame loop and scene loading that the start program drives. Physics, rendering and audio are not
// rebuilt; contacts are reported by the start program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape }

	public class Object
	{
		public string name { get; set; }
		public static void DontDestroyOnLoad(Object target) { ((target as GameObject) ?? ((Component)target).gameObject).kept = true; }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }
		/// <summary>
		/// Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake and OnEnable at once when a component is added to an active
			// object; here neither is ever called, and Start waits for the next Frame.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>The first active object of that name, or at that path from a root when it holds a "/".</summary>
		public static GameObject Find(string name) { return Engine.Find(name, true); }

		/// <summary>Calls the named method on each of the object's behaviours.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				received |= behaviour.Call(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Calls the named method with the value, or without it where it takes none.</summary>
		internal bool Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
			{
				return false;
			}
			ParameterInfo[] parameters = method.GetParameters();
			Type type = parameters.Length == 0 ? null : parameters[0].ParameterType;
			method.Invoke(this, type == null ? null : new[] { type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) });
			return true;
		}
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Engine.coroutines.Add(Tuple.Create(this, routine));
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain field, not combined with the parent's. Moving a parent leaves its children where
		/// they are, unlike Unity, where position is the world position derived through the
		/// parents.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Angle(Vector3 from, Vector3 to)
		{
			return (float)Math.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * 180f / Mathf.PI;
		}
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0)
			{
				float s = Mathf.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z)
			{
				float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (cos < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				cos = -cos;
			}
			float wa = 1 - t, wb = t;
			if (cos < 0.9995f)
			{
				float angle = (float)Math.Acos(cos), sin = (float)Math.Sin(angle);
				wa = (float)Math.Sin(wa * angle) / sin;
				wb = (float)Math.Sin(wb * angle) / sin;
			}
			return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float PingPong(float t, float length)
		{
			float r = t % (2 * length);
			return length - Math.Abs(r - length);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in the file at path, read and written on each call.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, int> Load()
		{
			return File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
		}
		public static int GetInt(string key)
		{
			int value;
			Load().TryGetValue(key, out value);
			return value;
		}
		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Load();
			values[key] = value;
			// Each SetInt rewrites the file at once; Unity keeps values in memory and writes them
			// on quit or PlayerPrefs.Save.
			File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application
	{
		public static bool quit;
		internal static string levelToLoad;
		public static void LoadLevel(string name) { levelToLoad = name; }
		/// <summary>
		/// Only prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL " + url); }
		/// <summary>
		/// Prints and sets a flag, and the run goes on until Main reads it; Unity ends the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("Quit"); quit = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Checks only the tag and the active state; Unity also requires the Camera component to be
		/// enabled.
		/// </summary>
		public static Camera main { get { GameObject camera = GameObject.all.FirstOrDefault(obj => obj.tag == "MainCamera" && obj.activeInHierarchy); return camera?.GetComponent<Camera>(); } }
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Texture : Object { }

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		/// <summary>
		/// propertyName is ignored, so any name sets mainTexture; in Unity only the main texture
		/// property does.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
		public override string ToString() { return color + " " + mainTexture?.name; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only stored: no physics moves the object by it, whereas Unity's physics moves the body
		/// by its velocity each step.
		/// </summary>
		public Vector3 velocity;
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void CrossFade(string animation) { playing = animation; }
	}

	/// <summary>
	/// Unity's own part: the registered scenes, the frame loop, the keys down in this frame and the
	/// running coroutines.
	/// </summary>
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static List<Tuple<MonoBehaviour, IEnumerator>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator>>();

		public static void Reset()
		{
			GameObject.all.Clear();
			coroutines.Clear();
			keysDown.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application.levelToLoad = null;
			Application.quit = false;
		}

		public static GameObject Find(string name, bool activeOnly)
		{
			return GameObject.all.FirstOrDefault(obj => (!activeOnly || obj.activeInHierarchy) && (name.Contains("/") ? obj.path == name : obj.name == name));
		}

		/// <summary>Destroys every object that is not kept, then builds the named scene.</summary>
		public static void Load(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			GameObject.all.RemoveAll(obj => !Root(obj).kept);
			coroutines.RemoveAll(routine => !GameObject.all.Contains(routine.Item1.gameObject));
			Console.WriteLine("Scene " + name);
			scenes[name]();
		}
		static GameObject Root(GameObject obj) { return obj.transform.parent == null ? obj : Root(obj.transform.parent.gameObject); }

		/// <summary>Start on new behaviours, Update on each active one, due coroutines, then a pending load.</summary>
		public static void Frame()
		{
			// deltaTime is a fixed 0.02 s times timeScale, not the measured frame time as in
			// Unity. No FixedUpdate, LateUpdate, Awake or OnEnable is ever called.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = GameObject.all.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.Call("Update");
				}
			}
			foreach (Tuple<MonoBehaviour, IEnumerator> routine in coroutines.ToList())
			{
				WaitForSeconds wait = routine.Item2.Current as WaitForSeconds;
				if ((wait == null || Time.time >= wait.until) && !routine.Item2.MoveNext())
				{
					coroutines.Remove(routine);
				}
			}
			keysDown.Clear();
			if (Application.levelToLoad != null)
			{
				string name = Application.levelToLoad;
				Application.levelToLoad = null;
				Load(name);
			}
		}
	}
}
