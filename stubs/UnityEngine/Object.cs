// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game's scripts and the example use. The frame loop
// that calls the scripts is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool Alive => !destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);

		public static void Destroy (Object obj, float t = 0) => Engine.Destroy (obj, t);

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone (original, position, rotation);

		public static T FindObjectOfType<T> () where T : Object => Engine.Components<T> ().FirstOrDefault ();

		internal Object Copy () => (Object)MemberwiseClone ();

		public override string ToString () => name;
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal bool prefab;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeInHierarchy => !prefab && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => activeSelf = value;

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public Component GetComponent (System.Type type) => components.FirstOrDefault (type.IsInstanceOfType);

		/// <summary>
		/// Children are searched whether or not they are active, unlike Unity, whose
		/// GetComponentInChildren skips inactive objects by default.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			T own = GetComponent<T> ();
			return own != null ? own : Children ().Select (c => c.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		internal IEnumerable<GameObject> Children () => Engine.objects.Where (o => ReferenceEquals (o.transform.parent, transform)).ToList ();

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this, name = this.name };
			components.Add (component);
			return component;
		}

		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();

		/// <summary>
		/// An undefined tag gives an empty array here, and null from FindGameObjectWithTag, unlike
		/// Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.Active ().Where (o => o.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool Alive => !destroyed && !gameObject.destroyed;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Engine.Now + time));

		public void CancelInvoke () => Engine.invokes.RemoveAll (call => call.target == this);

		public void StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)Engine.Send (this, methodName));

		public void StartCoroutine (IEnumerator routine) => Engine.Step (this, routine);

		public static void print (object message) => Debug.Log (message);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform = value;
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform is null ? this : parentTransform.root;

		public Vector3 position {
			// World position ignores every parent's localScale, unlike Unity, where a scaled
			// parent stretches its children's offsets; the parent setter likewise keeps position
			// and rotation but not scale.
			get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;

		public void LookAt (Transform target) => rotation = Quaternion.LookRotation (target.position - position);

		public void Translate (Vector3 translation) => position += rotation * translation;
	}
}
