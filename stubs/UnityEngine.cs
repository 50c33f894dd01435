// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI and the Android Java bridge), which
// can't be had here. It holds only the members that src/ calls, plus Engine: the scene list, frame
// loop, input and record that a host (example/) and the tests drive. Nothing is rendered or played:
// what is drawn, opened, shown or handed to Android is printed and kept in Engine.Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: scenes in build order, frames, input and output.</summary>
	public static class Engine
	{
		public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)> ();
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly List<string> Log = new List<string> ();
		/// <summary>What the last OnGUI pass drew: kind, rect, style and text.</summary>
		public static readonly List<string> Drawn = new List<string> ();
		public static readonly SortedDictionary<string, int> Prefs = new SortedDictionary<string, int> ();
		public static bool quit;

		internal static string key;
		internal static (float x, float y)? tap;
		internal static int? pending;
		/// <summary>True while a component is being constructed (its field initializers run).</summary>
		internal static bool constructing;
		internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static float time;
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float until;
			public int frame;
		}

		/// <summary>Starts the game afresh, as a device launch does: nothing stored, scene 0 loaded.</summary>
		public static void Start ()
		{
			Objects.Clear ();
			routines.Clear ();
			fresh.Clear ();
			Log.Clear ();
			Prefs.Clear ();
			AdNetworks.Ready.Clear ();
			Time.timeScale = 1f;
			time = 0f;
			quit = false;
			key = null;
			tap = null;
			Load (0);
		}

		/// <summary>The key (as Input names it) is down in the next frame.</summary>
		public static void Press (string name) => key = name;

		/// <summary>A touch at a GUI point, seen by the next OnGUI pass.</summary>
		public static void Tap (float x, float y) => tap = (x, y);

		/// <summary>One frame: Start where due, Update, coroutines, OnGUI, then a requested load.</summary>
		public static void Frame (float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			foreach (var b in Live ().Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			foreach (var b in Live ())
				Send (b, "Update");
			key = null;
			foreach (var r in routines.ToArray ())
				if (r.frame < frame && time >= r.until && routines.Contains (r))
					Step (r);
			Drawn.Clear ();
			foreach (var b in Live ())
				Send (b, "OnGUI");
			tap = null;
			if (pending != null)
				Load (pending.Value);
		}

		public static void Print (string line)
		{
			Console.WriteLine (line);
			Log.Add (line);
		}

		static List<MonoBehaviour> Live () => Objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		static void Load (int level)
		{
			pending = null;
			foreach (var o in Objects.ToArray ())
				if (!o.kept)
					Object.Destroy (o);
			Application.loadedLevel = level;
			Application.loadedLevelName = Scenes [level].name;
			Scenes [level].build ();
			foreach (var b in fresh.ToArray ())
				Send (b, "Awake");
			fresh.Clear ();
		}

		/// <summary>Calls a message by name, private ones too, unless the object is destroyed.</summary>
		internal static object Send (Component c, string method, params object[] args)
		{
			if (c.gameObject.destroyed)
				return null;
			var m = c.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == args.Length);
			return m?.Invoke (c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Run (MonoBehaviour owner, string name, IEnumerator body)
		{
			var r = new Routine { owner = owner, name = name, body = body };
			routines.Add (r);
			Step (r);
		}

		internal static void Stop (MonoBehaviour owner, string name) => routines.RemoveAll (r => r.owner == owner && r.name == name);

		static void Step (Routine r)
		{
			r.frame = frame;
			if (r.owner.gameObject.destroyed || !r.body.MoveNext ())
				routines.Remove (r);
			else
				r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0f;
		}

		internal static void Draw (string kind, Rect r, string text, GUIStyle style) =>
			Drawn.Add ($"{kind} ({r.x:0}, {r.y:0}, {r.width:0}, {r.height:0}) {style?.name} {text}");
	}

	public class Object
	{
		public string name;

		public static void Destroy (Object obj)
		{
			var o = (GameObject)obj;
			o.destroyed = true;
			Engine.Objects.Remove (o);
		}

		public static void DontDestroyOnLoad (Object target) => ((GameObject)target).kept = true;

		public static T[] FindObjectsOfType<T> () where T : Object =>
			Engine.Objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToArray ();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept, destroyed;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		public GameObject gameObject => this;

		public void SetActive (bool value) => activeSelf = value;

		/// <summary>Awake runs once the scene that adds it has been built.</summary>
		public T AddComponent<T> () where T : Component, new()
		{
			Engine.constructing = true;
			var c = new T { gameObject = this };
			Engine.constructing = false;
			components.Add (c);
			if (c is MonoBehaviour b)
				Engine.fresh.Add (b);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public void SendMessage (string methodName, object value)
		{
			foreach (var c in components.ToArray ())
				Engine.Send (c, methodName, value);
		}

		public static GameObject Find (string name) => Engine.Objects.FirstOrDefault (o => o.activeSelf && o.name == name);

		public static GameObject FindWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.Objects.Where (o => o.activeSelf && o.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print (object message) => Debug.Log (message);

		public void StartCoroutine (IEnumerator routine) => Engine.Run (this, null, routine);

		public void StartCoroutine (string methodName, object value) =>
			Engine.Run (this, methodName, (IEnumerator)Engine.Send (this, methodName, value));

		public void StopCoroutine (string methodName) => Engine.Stop (this, methodName);
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f, deltaTime;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Application
	{
		public static string productName, bundleIdentifier;

		public static int loadedLevel { get; internal set; }

		public static string loadedLevelName { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel (int index) => Engine.pending = index;

		public static void LoadLevel (string name) => LoadLevel (Engine.Scenes.FindIndex (s => s.name == name));

		public static void OpenURL (string url) => Engine.Print ("OpenURL " + url);

		public static void Quit ()
		{
			Engine.Print ("Quit");
			Engine.quit = true;
		}
	}

	/// <summary>As in the engine, the size can't be read while a component is being constructed.</summary>
	public static class Screen
	{
		static int w, h;

		public static int width { get => Checked (w); set => w = value; }

		public static int height { get => Checked (h); set => h = value; }

		static int Checked (int size) => Engine.constructing
			? throw new InvalidOperationException ("the screen size is not allowed in a MonoBehaviour constructor or field initializer; read it in Awake or Start")
			: size;
	}

	public static class PlayerPrefs
	{
		public static int GetInt (string key) => Engine.Prefs.TryGetValue (key, out var value) ? value : 0;

		public static void SetInt (string key, int value) => Engine.Prefs [key] = value;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown (string name) => Engine.key == name;

		public static bool GetKeyDown (KeyCode key) => GetKeyDown (key.ToString ().ToLowerInvariant ());
	}

	public static class Debug
	{
		public static void Log (object message) => Engine.Print ("" + message);
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	public static class GUI
	{
		public static void Box (Rect position, string text, GUIStyle style) => Engine.Draw ("Box", position, text, style);

		public static void Label (Rect position, string text, GUIStyle style) => Engine.Draw ("Label", position, text, style);

		/// <summary>True when this frame's tap falls inside it; the first such button takes the tap.</summary>
		public static bool Button (Rect r, string text, GUIStyle style)
		{
			Engine.Draw ("Button", r, text, style);
			if (Engine.tap is not (float x, float y) || x < r.x || y < r.y || x > r.x + r.width || y > r.y + r.height)
				return false;
			Engine.tap = null;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collision
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void Pause ()
		{
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) => Engine.Print ($"{gameObject.name} plays {clip?.name}");
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public enum AndroidActivityIndicatorStyle { Large }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle (AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator () => Engine.Print ("activity indicator started");
	}

	/// <summary>The Android bridge: each call is printed with its class, method and arguments.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject (string className) => this.className = className;

		public void Call (string methodName, params object[] args) =>
			Engine.Print ($"{className}.{methodName}({string.Join (", ", args)})");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}

		/// <summary>Answers with an object of this class, as a plugin's instance() does.</summary>
		public T CallStatic<T> (string methodName, params object[] args)
		{
			Call (methodName, args);
			return (T)(object)new AndroidJavaObject (className);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		/// <summary>What the button is wired to in its scene.</summary>
		public Action onClick;
	}

	public class Image : Behaviour
	{
	}

	public class Shadow : Behaviour
	{
	}
}
