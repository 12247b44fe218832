// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, with Unity's
// semantics as the game relies on them, plus Engine, the little the console host needs to play
// Unity's part (build a scene, run a frame). Nothing is drawn: what a player would see change is
// written to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>The host's scene builder; answers false for a scene it does not know.</summary>
		public static Func<string, bool> buildScene;
		public static bool quit;
		internal static bool building;
		internal static string pending;
		internal static readonly List<string> scenes = new List<string>();
		static readonly List<(MonoBehaviour who, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static float clock;

		internal static void Show(string line)
		{
			if (!building) Console.WriteLine(line);
		}

		/// <summary>Calls a message by name, public or not; an exception is logged and the frame goes on.</summary>
		public static void Send(object target, string method, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		/// <summary>Awake, then OnEnable, for each behaviour on an active object that has not woken yet.</summary>
		internal static void Wake()
		{
			foreach (Behaviour b in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToArray())
			{
				if (b.awake) continue;
				b.awake = true;
				Send(b, "Awake");
				if (b.enabled) Send(b, "OnEnable");
			}
		}

		internal static void Invoke(MonoBehaviour who, string method, float time) => invokes.Add((who, method, clock + time));

		internal static bool IsInvoking(MonoBehaviour who, string method) => invokes.Any(i => i.who == who && i.method == method);

		public static void Frame(float step)
		{
			if (pending != null)
			{
				string name = pending;
				pending = null;
				GameObject[] old = objects.ToArray();
				objects.Clear();
				building = true;
				bool built = buildScene(name);
				building = false;
				if (!built)
				{
					objects.AddRange(old);
					Console.WriteLine("Scene '" + name + "' couldn't be loaded");
				}
				else
				{
					invokes.Clear();
					if (!scenes.Contains(name)) scenes.Add(name);
					Application.loadedLevel = scenes.IndexOf(name);
					Console.WriteLine("Scene " + name + " loaded");
					Wake();
				}
			}
			Time.deltaTime = step * Time.timeScale;
			Behaviour[] all = objects.SelectMany(o => o.components).OfType<Behaviour>().ToArray();
			foreach (Behaviour b in all.Where(b => b.live && !b.started).ToArray())
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (Behaviour b in all.Where(b => b.live && b.started).ToArray()) Send(b, "Update");
			Input.key = null;
			clock += Time.deltaTime;
			foreach (var i in invokes.Where(i => i.due <= clock).OrderBy(i => i.due).ToArray())
			{
				invokes.Remove(i);
				Send(i.who, i.method);
			}
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Unlike Unity, which copies the whole object with its components and children, this
		/// returns a new empty object that takes only the name plus "(Clone)".
		/// </summary>
		public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)");

		/// <summary>Finds a component on an object active in the hierarchy, enabled or not.</summary>
		public static T FindObjectOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.Show(name + (value ? " shown" : " hidden"));
			// Hiding sends no OnDisable to the object's behaviours, unlike Unity, which sends it.
			if (value && !Engine.building) Engine.Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		public void SendMessage(string method, object value)
		{
			foreach (Component c in components.ToArray()) Engine.Send(c, method, value);
		}

		/// <summary>Finds only objects active in the hierarchy.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 angles;
		public Vector3 position;

		public Transform parent
		{
			get => up;
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>Kept between 0 and 360, as Unity reads them back.</summary>
		public Vector3 localEulerAngles
		{
			get => angles;
			set => angles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
		}

		/// <summary>Moves along the object's own axes: turned by roll (z), then pitch (x), then yaw (y).</summary>
		public void Translate(Vector3 v)
		{
			float r = MathF.PI / 180, z = angles.z * r, x = angles.x * r, y = angles.y * r;
			float x1 = v.x * MathF.Cos(z) - v.y * MathF.Sin(z), y1 = v.x * MathF.Sin(z) + v.y * MathF.Cos(z);
			float y2 = y1 * MathF.Cos(x) - v.z * MathF.Sin(x), z2 = y1 * MathF.Sin(x) + v.z * MathF.Cos(x);
			position = new Vector3(position.x + x1 * MathF.Cos(y) + z2 * MathF.Sin(y), position.y + y2, position.z - x1 * MathF.Sin(y) + z2 * MathF.Cos(y));
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awake, started;

		internal bool live => on && awake && gameObject.activeInHierarchy;

		public bool enabled
		{
			get => on;
			set
			{
				bool was = on;
				on = value;
				// Setting false sends no OnDisable, unlike Unity, which sends it when an awake
				// behaviour on an active object is disabled.
				if (value && !was && awake && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

		public static void print(object message) => Engine.Show(message.ToString());
	}

	public class AudioSource : Behaviour
	{
		public void Play() => Engine.Show("Sound " + gameObject.name);
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component { }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp(t, 0, 1);
			t = -2 * t * t * t + 3 * t * t;
			return to * t + from * (1 - t);
		}

		public static int Min(int a, int b) => a < b ? a : b;
	}

	/// <summary>Kept in a text file in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		internal const string path = "PlayerPrefs.txt";
		static SortedDictionary<string, string> saved;

		static SortedDictionary<string, string> values => saved ??= new SortedDictionary<string, string>(
			(File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]));

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0) =>
			values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

		public static void SetInt(string key, int value) => Set(key, value.ToString());

		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			values.Clear();
			File.WriteAllText(path, "");
		}

		static void Set(string key, string value)
		{
			if (values.TryGetValue(key, out string old) && old == value) return;
			values[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>The art is not shipped: a blank placeholder named after the path, not part of the scene.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Unlike Unity, which returns the asset of the given type or null when the path holds
			// none, this returns a blank GameObject for any path and type.
			GameObject placeholder = new GameObject(path);
			Engine.objects.Remove(placeholder);
			return placeholder;
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>Set by the host; true for one frame.</summary>
		public static KeyCode? key;
		public static Vector3 acceleration;

		public static bool GetKeyDown(KeyCode code) => key == code;

		/// <summary>
		/// Always 0 in this stub, unlike Unity, which reads the axis set up in its input manager.
		/// </summary>
		public static float GetAxis(string axisName) => 0;
	}

	public enum RuntimePlatform { OSXEditor, Android }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android, unlike Unity, which reports the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int loadedLevel { get; internal set; }

		/// <summary>Takes effect at the start of the next frame.</summary>
		public static void LoadLevel(string name) => Engine.pending = name;

		/// <summary>
		/// Unlike Unity, where the index is the scene's place in the build settings, here it is the
		/// scene's place in the order scenes were first loaded in this run, so an index not yet
		/// loaded throws.
		/// </summary>
		public static void LoadLevel(int index) => Engine.pending = Engine.scenes[index];

		public static void OpenURL(string url) => Engine.Show("Open " + url);

		public static void Quit()
		{
			Engine.Show("Quit");
			Engine.quit = true;
		}
	}
}
