// Stand-in for the Unity engine's modules that the scripts use: scene management
// (UnityEngine.SceneManagement), UI (UnityEngine.UI) and navigation (UnityEngine.AI). They keep their
// values; scene loads go through the engine stand-in.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene (string sceneName) => Engine.Load (sceneName);
		public static Scene GetActiveScene () => new Scene { name = Engine.SceneName };
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		float fill = 1;

		public float fillAmount { get => fill; set => fill = System.Math.Clamp (value, 0, 1); }
	}

	public class Slider : Behaviour
	{
		float current;
		public float minValue = 0;
		public float maxValue = 1;

		public float value { get => current; set => current = System.Math.Clamp (value, minValue, maxValue); }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;
		public bool isStopped;

		public void Stop () => isStopped = true;
	}
}
