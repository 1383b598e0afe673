/*
 * Drives one enemy that follows a spline until hit. It then chases the player with a NavMeshAgent,
 * faces the player and shows muzzle fire within stopDistance, and dies when health reaches zero. A
 * hit from an object named hitBox both damages it and sets playerDetected. On death it increments
 * GameConstants.enemyDeadCount, waits, sinks and is destroyed. Enemies flagged isSecondEnemy
 * alternate standing and crouching rather than firing continuously.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyAI : MonoBehaviour {

	public GamePlayManager gpm;
	float distance;
	public float stopDistance;
	public bool playerDetected;
	public bool isDead;
	/// <summary>
	/// Each hitBox hit deals 50, so at the default of 3 a single hit kills.
	/// </summary>
	public int currentHealth = 3;
	public MuzzleFire muzzleFire;
	Animator anim;
	public Transform rightIK,leftIK;
	public Slider healthBar;

	public float sinkSpeed = 2.5f;
	bool isSinking = false;

	public bool isSecondEnemy;
	public AudioSource deathSound;

	bool oneTimeCheck;


	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}
	void OnAnimatorIK()
	{
	}
	public void die()
	{
		deathSound.Play ();
		gameObject.GetComponent<Animator>().SetBool("isDead", true);
		gameObject.GetComponent<SWS.splineMove> ().Stop ();
		gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().Stop ();
		gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = true;
		GameConstants.enemyDeadCount = GameConstants.enemyDeadCount + 1;
		// Ends the second enemy's stand and crouch cycle.
		CancelInvoke ();
		// Death timing: after 3 seconds destroyEnemy starts sinking and destroys the object 3
		// seconds later, so at sinkSpeed 2.5 the body sinks 7.5 units.
		Invoke ("destroyEnemy", 3);
	}
	public void destroyEnemy()
	{
	
		isSinking = true;

		Destroy (gameObject, 3);
	}
	
	// Update is called once per frame
	void Update () {
		if (isDead == false) {
			distance = Vector3.Distance (gameObject.transform.position, gpm.player.transform.position);
			if (playerDetected) {
				transform.LookAt (gpm.player.transform);
				// Once the player is detected, spline movement is paused, stopped and disabled
				// every frame, so the NavMeshAgent takes over movement.
				gameObject.GetComponent<SWS.splineMove> ().Pause (0);
				gameObject.GetComponent<SWS.splineMove> ().Stop ();
				gameObject.GetComponent<SWS.splineMove> ().enabled = false;
				gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().destination = gpm.player.transform.position;
				if (distance <= stopDistance) {

					if (isSecondEnemy) {

						// The stand and crouch cycle reschedules itself, so it is started only
						// once; CancelInvoke in die ends it.
						if (oneTimeCheck == false) {
							changeAnimatorBool ("isClose", true);
							muzzleFire.shouldShow = true;
							startUpAndDown ();
							oneTimeCheck = true;
						}
					} else {
						changeAnimatorBool ("isClose", true);
						muzzleFire.shouldShow = true;
					}
				} else {
					changeAnimatorBool ("isClose", false);
					muzzleFire.shouldShow = false;
				}
			} 
		}
		else {
			muzzleFire.shouldShow = false;
			gameObject.GetComponentInChildren<PlayerDetect> ().enabled = false;

		}

		if (isSinking) {
			transform.Translate(-Vector3.up * sinkSpeed * Time.deltaTime);
		}


	}
	/// <summary>
	/// Stands for 2 seconds with muzzle fire, then crouches for 3 seconds without it, repeating.
	/// </summary>
	public void startUpAndDown()
	{
		gameObject.GetComponent<Animator>().SetBool("isCrouch", false);
		muzzleFire.shouldShow = true;
		Invoke ("startCrouch", 2);
	}
	public void startCrouch()
	{
		gameObject.GetComponent<Animator>().SetBool("isCrouch", true);
		muzzleFire.shouldShow = false;
		Invoke ("startUpAndDown", 3);
	}
	public void OnTriggerEnter(Collider other)
	{
		Debug.Log("other is: "+other.gameObject.tag +" other name is: "+other.gameObject.name);
		if (other.gameObject.name == "hitBox") {
			Damage (50);
			playerDetected = true;
			changeAnimatorBool ("playerDetected", true);
		}
	}
	public void changeAnimatorBool(string boolName, bool state)
	{
		gameObject.GetComponent<Animator>().SetBool(boolName, state);
	}
	public void Damage(int damageAmount)
	{

		currentHealth-=damageAmount;
		healthBar.value = healthBar.value - damageAmount;
		if (currentHealth <= 0) {
			// isDead is checked and set here so later hits that keep health at or below 0 do not
			// run die again or count the death twice.
			if (isDead == false) {
				die ();
				isDead = true;
			}
		}

	}
}
