// Stand-in for Unity's engine core, not Unity itself: game objects and components, the frame loop
// on a fixed step, Invoke, coroutines, messages, scene loading and saved preferences.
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
		public static readonly List<string> Output = new List<string> ();
		public static Action<int> BuildScene;
		internal static readonly List<GameObject> Live = new List<GameObject> ();
		internal static int pendingScene = -1;
		static readonly List<(float at, GameObject owner, Action act)> timers = new List<(float, GameObject, Action)> ();

		public static void Print (string line)
		{
			Output.Add (line);
		}

		public static void Reset ()
		{
			Live.Clear ();
			timers.Clear ();
			Output.Clear ();
			Time.time = 0;
		}

		public static void Frame ()
		{
			foreach (var b in Behaviours ().Where (b => !b.started))
			{
				b.started = true;
				Call (b, "Start");
			}
			// Time advances one fixed step per frame whatever Time.timeScale holds, unlike Unity,
			// where a timeScale of 0 freezes Time.time.
			Time.time += Time.fixedDeltaTime;
			foreach (var t in timers.Where (t => t.at <= Time.time + 0.001f).ToList ())
			{
				timers.Remove (t);
				if (t.owner == null || !t.owner.destroyed)
					Try (t.act);
			}
			foreach (var b in Behaviours ())
				Call (b, "FixedUpdate");
			foreach (var r in Live.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Rigidbody2D> ()).ToList ())
				r.transform.position += new Vector3 (r.velocity.x, r.velocity.y) * Time.fixedDeltaTime;
			foreach (var b in Behaviours ())
				Call (b, "Update");
			Input.buttonDown = null;
			if (pendingScene < 0)
				return;
			foreach (var g in Live.Where (g => g.transform.parent == null && !g.persistent).ToList ())
				Object.Destroy (g);
			var before = Live.ToList ();
			BuildScene (pendingScene);
			Print ("scene " + pendingScene + " loaded");
			pendingScene = -1;
			foreach (var g in Live.Except (before).Where (g => g.transform.parent == null).ToList ())
				Wake (g);
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return Live.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();
		}

		internal static void At (float delay, GameObject owner, Action act)
		{
			timers.Add ((Time.time + delay, owner, act));
		}

		public static void Try (Action act)
		{
			try { act (); }
			catch (Exception e)
			{
				if (e is TargetInvocationException) e = e.InnerException;
				Print ("exception: " + e.GetType ().Name + ": " + e.Message + " " + e.StackTrace?.Split ('\n')[0].Trim ());
			}
		}

		internal static void Call (Component target, string method, params object[] args)
		{
			var m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && !target.gameObject.destroyed)
				Try (() => m.Invoke (target, args));
		}

		internal static void Wake (GameObject go)
		{
			if (!go.activeInHierarchy || !Live.Contains (go))
				return;
			foreach (var b in go.GetComponents<MonoBehaviour> ())
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Call (b, "Awake");
				}
				Call (b, "OnEnable");
			}
			foreach (var p in go.GetComponents<ParticleSystem> ().Where (p => p.playOnAwake))
				p.Play ();
			foreach (var c in go.transform.children.ToList ())
				Wake (c.gameObject);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		static GameObject Of (Object o)
		{
			return o as GameObject ?? ((Component)o).gameObject;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var go = Of (original).Clone (null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			Engine.Wake (go);
			return go;
		}

		public static void Destroy (Object obj, float t = 0)
		{
			var go = Of (obj);
			if (t > 0)
			{
				Engine.At (t, null, () => Destroy (go));
				return;
			}
			// The object goes at once here, unlike Unity, which destroys it only after the current
			// update loop.
			go.destroyed = true;
			Engine.Live.Remove (go);
			foreach (var c in go.transform.children.ToList ())
				Destroy (c.gameObject);
		}

		public static void DestroyObject (Object obj, float t)
		{
			Destroy (obj, t);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			Of (target).persistent = true;
		}

		public static T[] FindObjectsOfType<T> ()
		{
			return Engine.Live.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool persistent;
		bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Live.Add (this);
		}

		internal GameObject Clone (Transform parent)
		{
			var go = new GameObject (name) { tag = tag, active = active };
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localEulerAngles = transform.localEulerAngles;
			foreach (var c in components.Where (c => !(c is Transform)))
				go.components.Add (c.CopyTo (go));
			foreach (var c in transform.children)
				c.gameObject.Clone (go.transform);
			return go;
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			// Deactivating calls no OnDisable here, unlike Unity.
			if (value)
				Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T[] GetComponentsInChildren<T> ()
		{
			// Includes components on inactive children, unlike Unity's default, which skips them.
			return GetComponents<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public void SendMessage (string methodName, object value)
		{
			// A component with no such method is skipped silently, unlike Unity's default, which
			// logs an error when nothing receives the message.
			foreach (var c in components.ToList ())
				Engine.Call (c, methodName, value);
		}

		public static GameObject Find (string name)
		{
			return Engine.Live.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag)
		{
			return Engine.Live.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal Component CopyTo (GameObject go)
		{
			var c = (Component)MemberwiseClone ();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time)
		{
			Engine.At (time, gameObject, () => Engine.Call (this, methodName));
		}

		public void StartCoroutine (IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
				return;
			bool more = false;
			Engine.Try (() => more = routine.MoveNext ());
			if (more)
				Engine.At ((routine.Current as WaitForSeconds)?.seconds ?? 0, gameObject, () => StartCoroutine (routine));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, localEulerAngles;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				var p = position;
				_parent?.children.Remove (this);
				_parent = value;
				_parent?.children.Add (this);
				position = p;
			}
		}

		public Vector3 position
		{
			// Adds parent positions only, ignoring parent rotation and scale, unlike Unity.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Quaternion rotation
		{
			get { return new Quaternion { eulerAngles = localEulerAngles }; }
			set { localEulerAngles = value.eulerAngles; }
		}

		public void DetachChildren ()
		{
			foreach (var c in children.ToList ())
				c.parent = null;
		}
	}

	public static class Time
	{
		public static float time, timeScale = 1, fixedDeltaTime = 0.02f;
		/// <summary>
		/// deltaTime always equals the fixed step and Update runs once per fixed step, unlike
		/// Unity, where each frame has its own measured length.
		/// </summary>
		public static float deltaTime => fixedDeltaTime;
	}

	public static class Input
	{
		public static string buttonDown;
		public static Vector3 mousePosition;

		public static bool GetButtonDown (string buttonName)
		{
			return buttonDown == buttonName;
		}
	}

	public static class Screen
	{
		public static int height = 800;
	}

	public static class PlayerPrefs
	{
		static string file;
		static readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		public static void Open (string path)
		{
			file = path;
			values.Clear ();
			if (File.Exists (path))
				foreach (var l in File.ReadAllLines (path).Select (l => l.Split ('=')))
					values[l[0]] = l[1];
		}

		static void Set (string key, string value)
		{
			values[key] = value;
			// The whole file is rewritten on every set, unlike Unity, which writes preferences to
			// disk on Save or on quitting.
			File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
		}

		public static int GetInt (string key)
		{
			return values.TryGetValue (key, out var v) && int.TryParse (v, out var i) ? i : 0;
		}

		public static float GetFloat (string key)
		{
			return values.TryGetValue (key, out var v) && float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
		}

		public static void SetInt (string key, int value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}
