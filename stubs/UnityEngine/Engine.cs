// A plain stand-in of the Unity engine, not Unity itself: the objects, components, frame loop,
// coroutines, scenes and sphere-only physics that the scripts in src/ call, and the host's part
// (Engine) with which example/ and tests/ build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.components.Clear();
			foreach (var c in original.components) copy.components.Add(c.CopyTo(copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in copy.components.ToList()) Engine.Call(c, "Awake");
			return copy;
		}

		public static void Destroy(Object obj) => Engine.doomed.Add(obj);

		/// <summary>
		/// Only a GameObject may be passed here: a component throws InvalidCastException in this
		/// stub, while Unity keeps the component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => !o.gone).SelectMany(o => o.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live, kept, gone;
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			this.live = live;
			components.Add(new Transform { gameObject = this });
			if (live) Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (live) Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Any tag is accepted and one that matches nothing gives null, while Unity throws for a
		/// tag that isn't defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => !o.gone && o.tag == tag);
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localPosition { get => position; set => position = value; }
		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) =>
			rotation = relativeTo == Space.Self ? rotation * Quaternion.Euler(eulers) : Quaternion.Euler(eulers) * rotation;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitUntil
	{
		internal readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public static class Time
	{
		public static float deltaTime => Engine.delta;
		public static float time => (float)Engine.time;
	}

	public static class Input
	{
		/// <summary>
		/// An axis that isn't in Engine.Axes reads 0 here, while Unity throws for an axis name that
		/// isn't set up.
		/// </summary>
		public static float GetAxis(string axisName) => Engine.Axes.TryGetValue(axisName, out var value) ? value : 0;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message);
	}

	public static class Application
	{
		/// <summary>
		/// Only sets QuitCalled, and frames go on until the host checks it, while a Unity player
		/// quits.
		/// </summary>
		public static void Quit() => Engine.QuitCalled = true;
	}

	/// <summary>The host's part, not Unity's API: scenes, input, frames, and a reset between runs that also fixes the random seed.</summary>
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public Func<bool> ready;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static string scene, next;
		internal static double time;
		internal static float delta;
		static int frame;

		/// <summary>The input axes as they are held now; an axis that is missing reads 0.</summary>
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		public static bool QuitCalled { get; internal set; }

		public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

		/// <summary>An object kept out of the scene, as a prefab is: it gets no calls until instantiated.</summary>
		public static GameObject Template(string name) => new GameObject(name, false);

		public static void Reset()
		{
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			contacts.Clear();
			Axes.Clear();
			scene = next = null;
			time = frame = 0;
			QuitCalled = false;
			Random.numbers = new System.Random(1);
		}

		/// <summary>Ends every object that is not kept across loads and builds the named scene.</summary>
		public static void Load(string sceneName)
		{
			foreach (var o in objects) o.gone |= !o.kept;
			objects.RemoveAll(o => o.gone);
			scene = sceneName;
			scenes[sceneName]();
		}

		public static void Frame(float seconds)
		{
			frame++;
			time += seconds;
			delta = seconds;
			for (var fresh = Behaviours(false); fresh.Count > 0; fresh = Behaviours(false))
				foreach (var b in fresh)
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate runs once per frame with that frame's delta, while Unity runs it on a
			// fixed timestep, zero or more times a frame.
			foreach (var b in Behaviours(true)) Call(b, "FixedUpdate");
			Physics(seconds);
			foreach (var b in Behaviours(true)) Call(b, "Update");
			foreach (var r in routines.ToList()) Step(r);
			foreach (var o in doomed)
				if (o is GameObject g) g.gone = true;
				else ((Component)o).gameObject.components.Remove((Component)o);
			doomed.Clear();
			objects.RemoveAll(o => o.gone);
			var load = next;
			next = null;
			if (load != null) Load(load);
		}

		static List<MonoBehaviour> Behaviours(bool started) =>
			Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.started == started).ToList();

		internal static object Call(object target, string method, params object[] args)
		{
			try
			{
				return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Throw(e.InnerException);
				return null;
			}
		}

		internal static void Print(object message) => Console.WriteLine(FormattableString.Invariant($"[{time:0.00}] {message}"));

		internal static void Start(MonoBehaviour owner, IEnumerator steps)
		{
			var r = new Routine { owner = owner, steps = steps, frame = -1 };
			routines.Add(r);
			Step(r);
		}

		// Runs a coroutine on to its next yield once what it waits for has come, at most once a frame.
		static void Step(Routine r)
		{
			if (r.owner.gameObject.gone)
			{
				routines.Remove(r);
				return;
			}
			if (r.frame == frame || r.ready != null && !r.ready()) return;
			r.frame = frame;
			if (!r.steps.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			var end = r.steps.Current is WaitForSeconds w ? time + w.seconds - 1e-5 : 0;
			r.ready = r.steps.Current is WaitUntil u ? u.predicate : () => time >= end;
		}

		// The physics step: bodies move by their velocities, and colliders that come to overlap are told.
		static void Physics(float seconds)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.Step(seconds);
			var all = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			// Overlaps are tested as spheres and reported only on the frame they begin. Bodies
			// aren't pushed apart and no Stay or Exit message is sent, unlike Unity.
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (Vector3.Distance(all[i].transform.position, all[j].transform.position) < all[i].radius + all[j].radius
						&& now.Add((all[i], all[j])) && !contacts.Contains((all[i], all[j])))
					{
						Touch(all[i], all[j]);
						Touch(all[j], all[i]);
					}
			contacts = now;
		}

		static void Touch(Collider self, Collider other)
		{
			foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (self.isTrigger || other.isTrigger) Call(b, "OnTriggerEnter", other);
				else Call(b, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.scene };

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName) => Engine.next = sceneName;
	}
}
