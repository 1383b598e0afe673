/*
 * Shows game text in two ways. showDialogBox puts a message in the objective box and hides the
 * main canvas, player controls and minimap until hideDialogBox restores them. showObjectiveBox
 * activates this object and types the text out one character at a time, showing okBtn only when
 * typing ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour
{


	public Text dialogText;
	public Text objText;
	public GameObject objBox;
	public GamePlayManager gpm;
	private string story; //This is the text you will be typing out.
	public float speed = .125f;
	public GameObject okBtn;

	// Use this for initialization
	void Start ()
	{
	}

	public void showDialogBox (string textToShow)
	{
		objText.text = textToShow;
		objBox.SetActive (true);
		gpm.mainCanvas.SetActive (false);
		gpm.playerControls.SetActive (false);
		gpm.minimap.SetActive (false);

	}
	public void hideDialogBox()
	{
		objBox.SetActive (false);
		gpm.mainCanvas.SetActive (true);
		gpm.playerControls.SetActive (true);
		gpm.minimap.SetActive (true);
	}
	public void hideObjBox()
	{
		this.gameObject.SetActive (false);
		Invoke ("showCanvas", 1.5f);
	}
	public void showCanvas()
	{
		gpm.mainCanvas.SetActive (true);
		gpm.playerControls.SetActive (true);
		gpm.minimap.SetActive (true);

	}

	public void showObjectiveBox (string textToShow)
	{
		okBtn.SetActive (false);
		this.gameObject.SetActive (true);
		gpm.mainCanvas.SetActive (false);

		story = textToShow;
		dialogText.text = " ";
		// The object is activated first because a coroutine cannot start on an inactive
		// GameObject; the text starts as a single space, so typed letters follow it.
		StartCoroutine("PlayText");

	}
	IEnumerator PlayText()
	{
		gpm.typeWriterSound.Play ();
		foreach(char letter in story)
		{
			dialogText.text += letter;
			// One character per speed seconds: at 0.125, a 40-character text takes 5 seconds.
			yield return new WaitForSeconds(speed);
		}
		gpm.typeWriterSound.Stop();
		okBtn.SetActive (true);
	}
}
