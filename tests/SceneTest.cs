using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a first launch: no saved prefs, GameConstants as at start, time running.
public abstract class SceneTest
{
	static readonly (FieldInfo field, object value)[] constants = typeof (GameConstants).GetFields ().Select (f => (f, f.GetValue (null))).ToArray ();

	static SceneTest ()
	{
		Environment.SetEnvironmentVariable ("XDG_DATA_HOME", Path.Combine (Path.GetTempPath (), "game-tests"));
		Scenes.Register ();
	}

	protected SceneTest ()
	{
		PlayerPrefs.DeleteAll ();
		foreach (var constant in constants)
			constant.field.SetValue (null, constant.value);
		Time.timeScale = 1;
		Engine.Now = 0;
		Advertisement.nextResult = null;
	}

	protected static GameObject Named (string name) => Engine.Objects ().First (o => o.name == name);

	// What the game printed while the action ran.
	protected static string Output (Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	// Loads the scene as the example does and runs its first frame.
	protected static T Load<T> (string scene) where T : UnityEngine.Object
	{
		Engine.LoadScene (scene);
		Engine.Frame ();
		return UnityEngine.Object.FindObjectOfType<T> ();
	}
}
