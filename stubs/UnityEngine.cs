// Stand-in for the Unity engine, which can't be had here: only the members that the game, the
// example and the tests call. No renderer and no physics; Engine (not Unity's) is the frame
// loop that the example drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<Transform> roots = new List<Transform> ();
		static List<(Object o, float at)> pending = new List<(Object, float)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		// Calls a message by name, public or private, with or without its argument.
		internal static bool Send (object target, string name, object arg = null)
		{
			MethodInfo m;
			if (!methods.TryGetValue ((target.GetType (), name), out m)) {
				m = methods [(target.GetType (), name)] = target.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m != null) {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new [] { arg });
			}
			return m != null;
		}

		// The objects under t, depth first; only active ones unless all is set.
		public static IEnumerable<GameObject> Tree (Transform t, bool all = false)
		{
			if (all || t.gameObject.live) {
				yield return t.gameObject;
				foreach (Transform c in t.children.ToArray ()) {
					foreach (GameObject g in Tree (c, all)) {
						yield return g;
					}
				}
			}
		}

		public static IEnumerable<GameObject> Objects (bool all = false)
		{
			return roots.ToArray ().SelectMany (r => Tree (r, all));
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return Objects ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static void Destroy (Object o, float delay)
		{
			pending.Add ((o, Time.time + delay));
		}

		public static void Frame ()
		{
			Time.frameCount++;
			// Game time moves a fixed 1/64 s per frame, unlike Unity, where Time.time follows the
			// real length of each frame.
			Time.time = Time.frameCount * Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.started && b.gameObject.live) {
					b.started = true;
					Send (b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started && b.gameObject.live) {
					Send (b, "Update");
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) {
				b.Resume ();
			}
			var due = pending.FindAll (d => d.at <= Time.time);
			pending.RemoveAll (d => d.at <= Time.time);
			foreach (var d in due) {
				d.o.Remove ();
			}
		}

		public static void Advance (float seconds)
		{
			for (float end = Time.time + seconds; Time.time < end;) {
				Frame ();
			}
		}

		// Empties the scene and restarts the clock (for tests).
		public static void Clear ()
		{
			roots.Clear ();
			pending.Clear ();
			Time.time = 0;
			Time.frameCount = 0;
			AudioListener.pause = false;
		}
	}

	public class Object
	{
		public string name;

		internal virtual void Remove ()
		{
		}

		// Clones the hierarchy; fields that point into it point at the clone.
		public static Object Instantiate (Object original)
		{
			var map = new Dictionary<object, object> ();
			// Only a GameObject can be cloned here; Unity's Instantiate also accepts a component.
			GameObject copy = ((GameObject)original).Copy (map);
			foreach (var pair in map) {
				// Only public fields reach the clone, and private fields keep a fresh instance's
				// defaults; Unity also copies private fields marked for serialization.
				foreach (FieldInfo f in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					object v = f.GetValue (pair.Key);
					f.SetValue (pair.Value, v != null && map.ContainsKey (v) ? map [v] : v);
				}
			}
			copy.name += "(Clone)";
			copy.Refresh ();
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here; Unity applies it to the clone.
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy (Object o, float delay = 0)
		{
			Engine.Destroy (o, delay);
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			return Engine.Objects ().SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();
		internal bool live = true;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			Engine.roots.Add (transform);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public void SetActive (bool value)
		{
			active = value;
			Refresh ();
		}

		// Sends Awake (the first time), OnEnable and OnDisable when the object's activity in the
		// hierarchy changes.
		internal void Refresh ()
		{
			bool now = active && (transform.parent == null || transform.parent.gameObject.live);
			if (now != live) {
				live = now;
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) {
					b.Live (now);
				}
				foreach (Transform c in transform.children.ToArray ()) {
					c.gameObject.Refresh ();
				}
			}
		}

		internal GameObject Copy (Dictionary<object, object> map)
		{
			GameObject c = new GameObject (name);
			c.active = active;
			c.live = false;
			map [this] = c;
			map [transform] = c.transform;
			foreach (Component k in components) {
				Component n = (Component)Activator.CreateInstance (k.GetType (), true);
				n.gameObject = c;
				c.components.Add (n);
				map [k] = n;
			}
			foreach (Transform t in transform.children) {
				Transform n = t.gameObject.Copy (map).transform;
				Engine.roots.Remove (n);
				n.up = c.transform;
				c.transform.children.Add (n);
			}
			return c;
		}

		internal override void Remove ()
		{
			active = false;
			Refresh ();
			(transform.parent == null ? Engine.roots : transform.parent.children).Remove (transform);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			return Engine.Tree (transform).SelectMany (g => g.components.OfType<T> ()).FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (live && c is MonoBehaviour) {
				(c as MonoBehaviour).Live (true);
			}
			return c;
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) {
				found |= Engine.Send (b, methodName, value);
			}
			if (!found && options == SendMessageOptions.RequireReceiver) {
				Console.WriteLine ("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find (string name)
		{
			return Engine.Objects ().FirstOrDefault (g => g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		// What the example's show command prints for this component, if anything.
		public virtual string Describe ()
		{
			return null;
		}

		internal override void Remove ()
		{
			// Destroying a component only drops it from the list, with no OnDisable or OnDestroy,
			// unlike Unity.
			gameObject.components.Remove (this);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;
		internal List<Transform> children = new List<Transform> ();
		internal Transform up;

		public Vector3 position {
			// World position is only the sum of local positions up the chain; Unity also applies
			// each parent's rotation and scale.
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		// Keeps the world position, as the engine does.
		public Transform parent {
			get { return up; }
			set {
				Vector3 p = position;
				(up == null ? Engine.roots : up.children).Remove (this);
				up = value;
				(up == null ? Engine.roots : up.children).Add (this);
				position = p;
				gameObject.Refresh ();
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;
		List<Routine> routines = new List<Routine> ();

		class Routine
		{
			public IEnumerator e;
			public int frame;
			public float until;
		}

		internal void Live (bool on)
		{
			if (on) {
				if (!awake) {
					awake = true;
					Engine.Send (this, "Awake");
				}
				Engine.Send (this, "OnEnable");
			} else {
				Engine.Send (this, "OnDisable");
				routines.Clear ();
			}
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine { e = routine };
			routines.Add (r);
			Step (r);
		}

		public void StartCoroutine (string methodName)
		{
			StartCoroutine ((IEnumerator)GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null));
		}

		public void StopAllCoroutines ()
		{
			routines.Clear ();
		}

		// Runs the routine to its next yield: null or a number waits a frame, WaitForSeconds
		// waits game time.
		void Step (Routine r)
		{
			if (!r.e.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			WaitForSeconds w = r.e.Current as WaitForSeconds;
			r.until = w == null ? 0 : Time.time + w.seconds;
			r.frame = Time.frameCount;
		}

		internal void Resume ()
		{
			foreach (Routine r in routines.ToArray ()) {
				if (routines.Contains (r) && Time.frameCount > r.frame && Time.time >= r.until) {
					Step (r);
				}
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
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

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x + 0f, y + 0f, z + 0f);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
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

	public class Texture2D : Object
	{
		public Texture2D (int width, int height)
		{
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// These are settable fields here; in Unity both sizes are read-only and come from the
		/// screen.
		/// </summary>
		public int pixelWidth, pixelHeight;
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public override string Describe ()
		{
			return enabled ? null : "hidden";
		}
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public Rigidbody rigidbody;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public override string Describe ()
		{
			return "velocity " + velocity;
		}
	}

	public class FixedJoint : Component
	{
		public float breakForce = float.PositiveInfinity;

		public override string Describe ()
		{
			return "breakForce " + breakForce;
		}
	}

	public class AudioClip : Object
	{
	}

	// Prints each sound that starts or stops.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play ()
		{
			// isPlaying stays true until Stop; in Unity it turns false once the clip ends.
			isPlaying = true;
			Console.WriteLine ("play " + clip.name);
		}

		public void Stop ()
		{
			if (isPlaying) {
				Console.WriteLine ("stop " + clip.name);
			}
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip)
		{
			Console.WriteLine ("play " + clip.name);
		}

		public override string Describe ()
		{
			return isPlaying ? "playing " + clip.name : null;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Time
	{
		public static float time;
		public static int frameCount;
		// A power of two, so game time stays exact.
		public const float deltaTime = 1f / 64;
	}

	// Kept in a text file in the working folder, one key=value a line.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs ()
		{
			if (prefs == null) {
				prefs = new Dictionary<string, int> ();
				foreach (string line in File.Exists (file) ? File.ReadAllLines (file) : new string[0]) {
					string[] kv = line.Split ('=');
					prefs [kv [0]] = int.Parse (kv [1]);
				}
			}
			return prefs;
		}

		public static int GetInt (string key)
		{
			int value;
			Prefs ().TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value)
		{
			Prefs () [key] = value;
			// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory
			// until PlayerPrefs.Save or the application quits.
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll ()
		{
			Prefs ().Clear ();
			File.Delete (file);
		}
	}

	public static class Resources
	{
		// The child of that name of the inactive "Resources" object.
		public static Object Load (string path)
		{
			Transform res = Engine.roots.First (r => r.gameObject.name == "Resources");
			return res.children.Select (c => c.gameObject).FirstOrDefault (g => g.name == path);
		}
	}
}
