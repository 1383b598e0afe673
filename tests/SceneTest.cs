using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a first launch: no saved prefs, GameConstants as at start, time running.
public abstract class SceneTest
{
	static SceneTest ()
	{
		Environment.SetEnvironmentVariable ("XDG_DATA_HOME", Path.Combine (Path.GetTempPath (), "game-tests"));
		Scenes.Register ();
	}

	protected SceneTest ()
	{
		PlayerPrefs.DeleteAll ();
		typeof (GameConstants).TypeInitializer.Invoke (null, null);
		Time.timeScale = 1;
		Advertisement.nextResult = null;
	}

	// Loads the scene as the example does and runs its first frame.
	protected static T Load<T> (string scene) where T : UnityEngine.Object
	{
		Engine.LoadScene (scene);
		Engine.Frame ();
		return UnityEngine.Object.FindObjectOfType<T> ();
	}
}
