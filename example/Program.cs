// The start: plays the host's part. `dotnet run --project example -- [SCENE] [STEP...]` loads the scene,
// runs its first frame, then the steps in order (wait:S, move:A:B, Root.path.method[:ARG],
// Root.path=VALUE, Root.path), prints the screen and quits.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.Register ();
		// With no argument the CutScene scene is loaded.
		Engine.LoadScene (args.Length > 0 ? args[0] : "CutScene");
		// One frame runs before any step, so every active script has had its Awake and Start
		// before the first step.
		Engine.Frame ();
		// With no steps the default wait:30 runs 30 / 0.02 = 1500 frames.
		foreach (string step in args.Length > 1 ? args.Skip (1) : new[] { "wait:30" })
			Run (step);
		Console.WriteLine ("Scene: " + Engine.SceneName);
		Console.WriteLine ("Active: " + string.Join (", ", Engine.Active ()));
		foreach (Text text in Engine.Active ().Select (o => o.GetComponent<Text> ()).Where (t => t != null))
			Console.WriteLine ($"Text {text.name}: {text.text}");
		Console.WriteLine ("timeScale: " + Time.timeScale);
		Engine.Quit ();
	}

	public static void Run (string step)
	{
		// The step splits into at most two parts, so in move:A:B the whole A:B stays in parts[1];
		// a method with parameters needs a :ARG part.
		string[] parts = step.Split (':', 2);
		if (parts[0] == "wait") {
			Engine.Run (float.Parse (parts[1], CultureInfo.InvariantCulture));
			return;
		}
		if (parts[0] == "move") {
			string[] names = parts[1].Split (':');
			// The first object jumps onto the second's position, so a collider overlap, and its
			// Enter message, shows up in the next frame.
			Find (names[0]).transform.position = Find (names[1]).transform.position;
			return;
		}
		int set = step.IndexOf ('=');
		string path = set >= 0 ? step.Substring (0, set) : parts[0];
		string[] members = path.Split ('.');
		// A static class gives a null target for static members, another script type gives the
		// first such component on an active object, and a name that is no type gives the scene
		// object of that name.
		Type type = typeof (GameConstants).Assembly.GetType (members[0]);
		object target = type == null ? Find (members[0]) : type.IsAbstract && type.IsSealed ? null
			: Engine.Active ().Select (o => o.GetComponent (type)).FirstOrDefault (c => c != null) ?? throw new ArgumentException ("no active " + type);
		type ??= typeof (GameObject);
		for (int i = 1; i < members.Length; i++) {
			// Only the first method with that name is taken, and a method is called only as the
			// last member; before that the name is read as a field or property.
			MethodInfo method = type.GetMethods ().FirstOrDefault (m => m.Name == members[i]);
			if (i == members.Length - 1 && method != null) {
				object[] arg = method.GetParameters ().Select (p => Convert (parts[1], p.ParameterType)).ToArray ();
				object result = method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, arg, null);
				if (method.ReturnType != typeof (void))
					Console.WriteLine ($"{path} = {result}");
				return;
			}
			MemberInfo member = type.GetMember (members[i]).FirstOrDefault () ?? throw new ArgumentException ("no member " + members[i] + " in " + type);
			if (i == members.Length - 1 && set >= 0) {
				object value = Convert (step.Substring (set + 1), Type (member));
				if (member is FieldInfo f) f.SetValue (target, value);
				else ((PropertyInfo)member).SetValue (target, value);
				return;
			}
			target = member is FieldInfo field ? field.GetValue (target) : ((PropertyInfo)member).GetValue (target);
			// The next member is looked up on the value's runtime type, or on the declared type
			// when the value is null.
			type = target?.GetType () ?? Type (member);
		}
		Console.WriteLine ($"{path} = {Show (target)}");
	}

	static Type Type (MemberInfo member) => member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;

	/// <summary>
	/// Strings are excluded so they print whole rather than char by char.
	/// </summary>
	static string Show (object value) => value is IEnumerable list && !(value is string) ? string.Join (", ", list.Cast<object> ()) : value?.ToString ();

	static object Convert (string text, Type type) =>
		type == typeof (GameObject) ? Find (text) : System.Convert.ChangeType (text, type, CultureInfo.InvariantCulture);

	/// <summary>
	/// Inactive objects count too, and the first name match wins.
	/// </summary>
	static GameObject Find (string name) => Engine.Objects ().FirstOrDefault (o => o.name == name) ?? throw new ArgumentException ("no object " + name);
}
