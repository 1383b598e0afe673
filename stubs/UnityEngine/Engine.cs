// Stand-in for the Unity engine's player loop and scene loading (the host itself): it keeps the scene's
// objects, runs frames (Awake, Start, FixedUpdate, rigidbody motion and contacts, Update, OnAnimatorIK,
// Invokes, coroutines, destroys, scene loads) and calls the scripts' messages by name, as Unity does.
// The example registers a builder per scene name and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)> ();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)> ();
		static readonly List<(Object target, double due)> destroys = new List<(Object, double)> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		static string pendingScene;

		// Scaled seconds since the start: Time.time.
		internal static double Now;
		public static string SceneName { get; private set; }

		public static void AddScene (string name, Action build) => scenes[name] = build;

		// A prefab stays out of the scene until it is instantiated.
		public static void MakePrefab (GameObject root) => root.prefab = true;

		internal static void Load (string name) => pendingScene = name;

		public static void LoadScene (string name)
		{
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
			destroys.Clear ();
			contacts.Clear ();
			pendingScene = null;
			SceneName = name;
			// A name with no builder leaves an empty scene here, whereas Unity logs an error and
			// keeps the current scene.
			if (scenes.TryGetValue (name, out Action build))
				build ();
		}

		public static List<GameObject> Active () => objects.Where (o => o.activeInHierarchy).ToList ();

		// The components of the given type on active objects.
		internal static IEnumerable<T> Components<T> () => Active ().SelectMany (o => o.components).OfType<T> ();

		public static List<GameObject> Objects () => objects.Where (o => !o.transform.root.gameObject.prefab).ToList ();

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / FrameTime); i++)
				Frame ();
		}

		public static void Frame ()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Now += Time.deltaTime;
			// Awake runs at the start of the next frame for each new behaviour on an active
			// object, where Unity calls it during load or Instantiate.
			foreach (MonoBehaviour b in Behaviours ())
				if (!b.awoken) {
					b.awoken = true;
					Message (b, "Awake");
				}
			foreach (MonoBehaviour b in Behaviours ())
				if (b.enabled && !b.started) {
					b.started = true;
					Message (b, "Start");
				}
			if (Time.timeScale > 0) {
				Broadcast ("FixedUpdate");
				foreach (Rigidbody body in Components<Rigidbody> ())
					if (!body.isKinematic)
						body.transform.position += body.velocity * Time.deltaTime;
				Contacts ();
			}
			Broadcast ("Update");
			// OnAnimatorIK goes to every running script on an object with an Animator, always with
			// layer 0; Unity calls it only for layers with IK Pass set.
			foreach (MonoBehaviour b in Behaviours ())
				if (Runs (b) && b.GetComponent<Animator> () != null)
					Message (b, "OnAnimatorIK", 0);
			foreach (var call in Due (invokes, c => c.due))
				if (call.target.Alive)
					Message (call.target, call.method);
			foreach (var r in Due (routines, r => r.due))
				if (r.owner.Alive && r.owner.gameObject.activeInHierarchy)
					Step (r.owner, r.routine);
			foreach (var d in Due (destroys, d => d.due))
				Remove (d.target);
			if (pendingScene != null)
				LoadScene (pendingScene);
		}

		// Quitting: OnApplicationQuit to the scripts, then PlayerPrefs are saved.
		public static void Quit ()
		{
			Broadcast ("OnApplicationQuit");
			PlayerPrefs.Save ();
		}

		static List<T> Due<T> (List<T> list, Func<T, double> due)
		{
			List<T> ready = list.Where (x => due (x) <= Now + 1e-6).ToList ();
			list.RemoveAll (x => due (x) <= Now + 1e-6);
			return ready;
		}

		static List<MonoBehaviour> Behaviours () => Components<MonoBehaviour> ().ToList ();

		static bool Runs (MonoBehaviour b) => b.Alive && b.enabled && b.started && b.gameObject.activeInHierarchy;

		static void Broadcast (string message)
		{
			foreach (MonoBehaviour b in Behaviours ())
				if (Runs (b))
					Message (b, message);
		}

		// A message handler that returns IEnumerator runs as a coroutine.
		static void Message (MonoBehaviour target, string method, params object[] args)
		{
			if (Send (target, method, args) is IEnumerator routine)
				Step (target, routine);
		}

		internal static object Send (MonoBehaviour target, string method, params object[] args)
		{
			Type type = target.GetType ();
			if (!methods.TryGetValue ((type, method), out MethodInfo m))
				methods[(type, method)] = m = type.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : args, null);
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			// A yield of anything but WaitForSeconds is due at once, so a routine stepped before
			// the resume pass, from Start or Update, moves on again in the same frame, where Unity
			// waits for the next frame.
			if (routine.MoveNext ())
				routines.Add ((owner, routine, Now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
		}

		internal static void Destroy (Object target, float seconds) => destroys.Add ((target, Now + seconds));

		static void Remove (Object target)
		{
			target.destroyed = true;
			if (target is Component c)
				c.gameObject.components.Remove (c);
			else if (target is GameObject o) {
				foreach (GameObject child in o.Children ())
					Remove (child);
				objects.Remove (o);
			}
		}

		// Instantiate: copies the object with its children and components; references inside the copied
		// hierarchy point at the copies, as in Unity.
		internal static T Clone<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original as GameObject ?? ((Component)(Object)original).gameObject, map);
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object value && map.TryGetValue (value, out Object mapped))
							f.SetValue (c, mapped);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)map[original];
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (source.name) { tag = source.tag };
			copy.SetActive (source.activeSelf);
			copy.components.Clear ();
			map[source] = copy;
			foreach (Component c in source.components) {
				var clone = (Component)c.Copy ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.components.Add (clone);
				map[c] = clone;
			}
			foreach (GameObject child in source.Children ())
				CopyTree (child, map);
			return copy;
		}

		// Two active colliders whose spheres overlap touch: Enter, then Stay each fixed step, then Exit;
		// OnTrigger* when either is a trigger, else OnCollision*. Colliders of one hierarchy don't touch.
		static void Contacts ()
		{
			// No Rigidbody is needed for a contact here, unlike Unity, where at least one of the
			// pair must have one.
			List<Collider> colliders = Components<Collider> ().Where (c => c.enabled).ToList ();
			var touching = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].transform.root != colliders[j].transform.root && colliders[i].Touches (colliders[j].transform.position, colliders[j].radius))
						touching.Add ((colliders[i], colliders[j]));
			foreach (var pair in touching)
				Touch (pair, contacts.Contains (pair) ? "Stay" : "Enter");
			foreach (var pair in contacts)
				if (!touching.Contains (pair))
					Touch (pair, "Exit");
			contacts = touching;
		}

		static void Touch ((Collider a, Collider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			Notify (pair.a, pair.b, trigger, phase);
			Notify (pair.b, pair.a, trigger, phase);
		}

		static void Notify (Collider self, Collider other, bool trigger, string phase)
		{
			object argument = trigger ? other : new Collision (other);
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				if (b.Alive && b.enabled)
					Message (b, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
		}
	}
}
