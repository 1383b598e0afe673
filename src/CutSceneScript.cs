/*
 * Plays a one-time intro. The first launch sets entryCheck and runs a timed chain: meteor sounds
 * at 0, 1 and 2 seconds, then fade at 7, second, and fade2 after 15 more seconds, which loads the
 * main menu. Later launches skip straight to the main menu.
 */
using UnityEngine;

public class CutSceneScript : MonoBehaviour {
	public GameObject firstScene;
	public GameObject secondScene;
	public GameObject loading;
	public AudioSource[] meteorSound;

	void Awake()
	{
		if (PlayerPrefs.GetInt (GameConstants.entryCheck) == 1) {
			loading.SetActive(true);
			Application.LoadLevel ("MainMenu");
		} else {
			PlayerPrefs.SetInt (GameConstants.entryCheck, 1);		
		}
	}
	void Start ()
	{
		Invoke ("fade", 7);
		meteorSound[0].Play();
		Invoke ("playThirdMeteorSound", 2);
		meteorSound[1].PlayDelayed(1);
	}

	public void playThirdMeteorSound()
	{
		meteorSound [2].Play ();
	}

	public void fade()
	{
		fadeIn (1.5f);
		Invoke ("second", 1.2f);
	}
	public void fade2()
	{
		fadeIn (1.5f);
		Invoke ("mainMenu", 1.2f);
	}
	public void mainMenu()
	{
		Application.LoadLevel ("MainMenu");
	}
	public void second()
	{
		firstScene.SetActive(false);
		secondScene.SetActive(true);
		Invoke ("fade2", 15);
	}

	/// <summary>
	/// Fades the camera to full cover over the given time, and fadeOut clears it 2 seconds later.
	/// The callers switch scenes at 1.2 seconds, before a 1.5-second fade completes.
	/// </summary>
	public void fadeIn (float time)
	{
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 1f, "time", time));
		Invoke ("fadeOut", 2);
	}
	public void fadeOut ()
	{
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 0f, "time", 0.8));
	}
}
