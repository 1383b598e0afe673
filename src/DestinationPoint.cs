/*
 * Acts as a tagged trigger or collision point in a level, choosing what to do in each callback by
 * comparing this object's tag with the other object's tag. Points tagged roller, Start, Finish and
 * End fill the shared radial loading bar on gpm while the player stays inside. When the bar is
 * full, they advance the level by incrementing GameConstants.parkingCount, activating
 * nextDestination or scheduling Complete. Stone and roller collisions use a growing countdown
 * instead of the bar. oneTimeCheck makes each point act once, and completeTimeCheck keeps Complete
 * from calling LevelComplete twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class DestinationPoint : MonoBehaviour
{
	public GamePlayManager gpm;
	public GameObject nextDestination;
	public GameObject objHide;
	bool updateCheck;
	/// <summary>
	/// Set once this point has done its action; the branches below check or set it so later frames
	/// or contacts do nothing more.
	/// </summary>
	bool oneTimeCheck;
	bool completeTimeCheck;
	/// <summary>
	/// Stops this point from filling the shared loading bar again after it has finished.
	/// </summary>
	bool radialBarCheck;
	/// <summary>
	/// Starts at 1 and grows while the player stays in contact; see OnCollisionStay.
	/// </summary>
	float countdown = 1;


	int hammerCount = 0;

	// Use this for initialization
	void Start ()
	{
		// Each non-Player point aims all guide arrows at itself, so the arrows follow whichever
		// point ran Start last; activating nextDestination for the first time moves them to the
		// new point.
		if (this.gameObject.tag == "Player") {
		} else {
			for (int i = 0; i < gpm.arrow.Length; i++) {
				gpm.arrow [i].GetComponent<MyLookAt> ().target = this.gameObject.transform;
			}
		}
		
	}


	public void OnCollisionEnter(Collision other)
	{
		if(this.gameObject.tag =="sand"&& other.gameObject.tag =="Player")
		{
			// snowCheck gates pickup so only one sand object is taken until other code clears it;
			// taking one also clears basketCheck.
			if (GameConstants.snowCheck == false) {
				GameConstants.basketCheck = false;
				GameConstants.snowCheck = true;
				Destroy (this.gameObject);
			}
		}
	}
	public void OnCollisionStay(Collision other)
	{
		
		if(this.gameObject.tag =="stone"&& other.gameObject.tag =="Player")
		{
			if (countdown >= 6) {
				if (oneTimeCheck == false) {
					oneTimeCheck = true;

					GameConstants.parkingCount++;
					Destroy (this.gameObject);
				}
			} else {
				// Adding countdown times deltaTime multiplies it by (1 + deltaTime) each frame, so
				// growth is exponential: at 60 frames per second it goes from 1 to 6 in about 108
				// frames, roughly 1.8 seconds of contact.
				countdown += countdown * Time.deltaTime;
			}
		}
		if(this.gameObject.tag =="roller"&& other.gameObject.tag =="Player")
		{
			if (countdown >= 6) {
				if (oneTimeCheck == false) {
					oneTimeCheck = true;
					nextDestination.SetActive (true);
					GameConstants.parkingCount++;
					Destroy (this.gameObject);
				}
			} else {
				countdown += countdown * Time.deltaTime;
			}
		}


	
	}
	public void OnCollisionExit(Collision other)
	{
		if(this.gameObject.tag =="stone"&& other.gameObject.tag =="Player")
		{
			
		}
	}
	public void OnTriggerEnter(Collider other)
	{
		Debug.Log ("DestinationPoint:OnTriggerEnter:other is: " + other.gameObject.tag +" this is: " + this.gameObject.tag);
		// Counts only on level 4, and only once per point.
		if(this.gameObject.tag =="Street"&& other.gameObject.tag =="stand"&&oneTimeCheck == false && GameConstants.activeLevel == 4)
		{
			Material[] mats = this.gameObject.GetComponent<MeshRenderer> ().materials; this.gameObject.GetComponent<MeshRenderer> ().materials = mats;
			GameConstants.parkingCount++;
			oneTimeCheck = true;
		}
		if(this.gameObject.tag =="Grass"&& other.gameObject.tag =="cargo"&&oneTimeCheck == false )
		{
			gpm.GameOver ();
			oneTimeCheck = true;
		}

	}
	public void OnTriggerStay(Collider other)
	{
		// The bar fills at 0.1 per second, so the player must stay about 10 seconds to reach 1;
		// the bar lives on gpm and is shared by every point.
		if(this.gameObject.tag =="roller"&& other.gameObject.tag =="Player"&&oneTimeCheck == false)
		{
			if (radialBarCheck == false) {
				gpm.radialProgressBar.SetActive (true);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount += Time.deltaTime*0.1f;
			}
			if (gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount >= 1 && oneTimeCheck == false) {
				radialBarCheck = true;
				gpm.radialProgressBar.SetActive (false);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount = 0;

				GameConstants.parkingCount++;
				nextDestination.SetActive (true);
				Destroy (this.gameObject);
				oneTimeCheck = true;
			}
		}


		if(this.gameObject.tag =="Start"&& other.gameObject.tag =="Player")
		{
			if (radialBarCheck == false) {
				gpm.radialProgressBar.SetActive (true);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount += Time.deltaTime*0.1f;
			}
			if (gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount >= 1 && oneTimeCheck == false) {
				radialBarCheck = true;
				gpm.radialProgressBar.SetActive (false);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount = 0;
				// Each level gets a different follow-up: level 1 completes, level 2 fades and
				// shows the dump-truck dialog, and level 4 marks the first objective and hides
				// this point; other levels only stop the bar.
				if (GameConstants.activeLevel == 1) {
					Invoke ("Complete", 1.2f);
				}
				if (GameConstants.activeLevel == 2) {
					gpm.fadeIn (1.5f);
					Invoke ("level3DumpTruck", 1.2f);
				}
				if (GameConstants.activeLevel == 4) {
					gpm.dialogScript.showDialogBox ("Now Dump All the Stone Gravel on the Destroyed Road");
					GameConstants.firstObjectiveCleared = true;
					this.gameObject.SetActive (false);
				}
				oneTimeCheck = true;
			}
		}
		if(this.gameObject.tag =="Finish"&& other.gameObject.tag =="Player")
		{
			// Only levels 1 through 8 fill the bar here; any other activeLevel leaves a Finish
			// point doing nothing.
			if (GameConstants.activeLevel == 1 || GameConstants.activeLevel == 2 || GameConstants.activeLevel == 3 || GameConstants.activeLevel == 4 || GameConstants.activeLevel == 5 || GameConstants.activeLevel == 6 || GameConstants.activeLevel == 7 || GameConstants.activeLevel == 8) {
				if (radialBarCheck == false) {
					gpm.radialProgressBar.SetActive (true);
					gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount += Time.deltaTime*0.1f;
				}
			if (gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount >= 1 && oneTimeCheck == false) {
				radialBarCheck = true;
				gpm.radialProgressBar.SetActive (false);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount = 0;
				 // The fade starts at once and Complete runs 1.2 seconds later, inside the 1.5
				 // second fade.
				 gpm.fadeIn (1.5f);
				Invoke ("Complete", 1.2f);
				oneTimeCheck = true;
			}
			}

		}





		// End points act only on level 3 and complete after 1 second with no fade.
		if(this.gameObject.tag =="End"&& other.gameObject.tag =="Player" && GameConstants.activeLevel == 3)
		{
			if (radialBarCheck == false) {
				gpm.radialProgressBar.SetActive (true);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount += Time.deltaTime*0.1f;
			}
			if (gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount >= 1 && oneTimeCheck == false) {
				radialBarCheck = true;
				gpm.radialProgressBar.SetActive (false);
				gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount = 0;
					Invoke ("Complete", 1f);
					oneTimeCheck = true;
			
			}
		}
	}
	public void lastScene()
	{
		
	}
	public void OnTriggerExit(Collider other)
	{
	
		// Only Start points clear the bar when the player leaves; for other tags any partial fill
		// stays in the shared bar.
		if(this.gameObject.tag =="Start"&& other.gameObject.tag =="Player")
		{
			gpm.radialProgressBar.SetActive (false);
			gpm.loadingBar.gameObject.GetComponent<Image> ().fillAmount = 0;
		}
		if(this.gameObject.tag =="one"&& other.gameObject.tag =="stand")
		{
		}
		if(this.gameObject.tag =="basket"&& other.gameObject.tag =="truck")
		{
		}
		if(this.gameObject.tag =="stone"&& other.gameObject.tag =="scoop")
		{
		}
	}
	public void level3DumpTruck()
	{
		gpm.dialogScript.showDialogBox ("Now Drive the Dump Truck and then Drop Stone Gravel to Old Road");
	}
	public void Complete()
	{
		print ("DP Complete");
		
		// Complete can be scheduled from several branches; the flag makes LevelComplete run once
		// per point.
		if (completeTimeCheck == false) {
			gpm.mainCanvas.SetActive (true);
			gpm.LevelComplete ();
			completeTimeCheck = true;
		}
	}
	public void startFade()
	{
		gpm.fadeIn (1.5f);
	}
	public void Fail()
	{
		gpm.GameOver ();
	}



}
