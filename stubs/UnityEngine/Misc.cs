// Stand-in for the rest of the Unity engine that the scripts use (Time, Debug, Application,
// PlayerPrefs, Screen, Animator, audio, particles, renderers): each keeps its values and does its plain
// work; there is nothing to draw or play here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.Now;
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
	}

	public static class Application
	{
		public static void LoadLevel (string name) => Engine.Load (name);
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine ("OpenURL: " + url);
	}

	// Kept in a file in the user's local application data folder, so a later start sees what was saved.
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "GameScripts", "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => Values.TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) => Values[key] = value;
		public static void DeleteAll () => Values.Clear ();

		public static void Save ()
		{
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllLines (file, Values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen
	{
		public static ScreenOrientation orientation;
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		readonly Dictionary<AvatarIKGoal, (Vector3 position, float weight)> goals = new Dictionary<AvatarIKGoal, (Vector3, float)> ();

		public void SetBool (string name, bool value) => bools[name] = value;
		public bool GetBool (string name) => bools.TryGetValue (name, out bool value) && value;
		public void SetIKPosition (AvatarIKGoal goal, Vector3 position) => goals[goal] = (position, GetIKPositionWeight (goal));
		public Vector3 GetIKPosition (AvatarIKGoal goal) => goals.TryGetValue (goal, out var g) ? g.position : Vector3.zero;
		public void SetIKPositionWeight (AvatarIKGoal goal, float weight) => goals[goal] = (GetIKPosition (goal), weight);
		public float GetIKPositionWeight (AvatarIKGoal goal) => goals.TryGetValue (goal, out var g) ? g.weight : 0;
	}

	public class AudioClip : Object { }

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;
		/// <summary>
		/// The delay is ignored and isPlaying turns true at once, unlike Unity, which starts the
		/// sound after the delay.
		/// </summary>
		public void PlayDelayed (float delay) => isPlaying = true;
		public void Stop () => isPlaying = false;
		/// <summary>
		/// Does nothing here, unlike Unity, which plays the clip from a temporary source at the
		/// position.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public class Material : Object { }

	public class MeshRenderer : Component
	{
		public Material[] materials;
	}
}
