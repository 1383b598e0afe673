/*
 * Runs enemy behaviour from shared GameConstants state. When the global alert is set, Update calls
 * startRunning once, guarded by alertCheck, switching the enemy to its run animation and spline
 * movement. Death sets the animator flag and raises the shared dead count. It also marks isDead,
 * so Update stops the spline mover every frame afterward.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {
	public bool isAlert;
	public bool alertCheck;
	public bool isDead;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (GameConstants.isAlert && !alertCheck) {
			startRunning ();
			alertCheck = true;
		}
		if (isDead) {
			this.gameObject.GetComponent<SWS.splineMove> ().Stop ();
		}		
	}

	public void startRunning()
	{
		if (!isDead) {
			if (GameConstants.activeLevel == 6) {
				this.gameObject.GetComponent<Animator> ().SetBool ("isRun", true);
				this.gameObject.GetComponent<SWS.splineMove> ().StartMove ();
				this.gameObject.GetComponent<SWS.splineMove> ().ChangeSpeed (3);
			}
						// On these levels the mover is only sped up to 3, not started here. Level
						// 6 also matches, after the block above has already started it.
						if (GameConstants.activeLevel == 2 || GameConstants.activeLevel == 4 || GameConstants.activeLevel == 6 || GameConstants.activeLevel == 7
								|| GameConstants.activeLevel == 9 || GameConstants.activeLevel == 10 || GameConstants.activeLevel == 11
								|| GameConstants.activeLevel == 13 || GameConstants.activeLevel == 14 || GameConstants.activeLevel == 15) {
				Debug.Log ("1");
				this.gameObject.GetComponent<Animator> ().SetBool ("isRun", true);
						this.gameObject.GetComponent<SWS.splineMove>().ChangeSpeed(3);
			} else {
				Debug.Log ("2");
				this.gameObject.GetComponent<Animator> ().SetBool ("isRun", true);
				this.gameObject.GetComponent<SWS.splineMove> ().StartMove ();
			}
		}
	}

	public void Death()
	{
		this.gameObject.GetComponent<Animator> ().SetBool ("isDead", true);
		isDead = true;
		GameConstants.enemyDeadCount++;

	}
}
