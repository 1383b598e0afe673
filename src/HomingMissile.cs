/*
 * Drives a fired missile: Fire, run on Start, picks the nearest object tagged "target" within
 * missileRange. Each physics step then turns the rigidbody toward it by at most `turn` degrees and
 * pushes it forward. On hitting a target or a "Finish" object it plays a detached explosion and
 * removes its model, then destroys itself 5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomingMissile : MonoBehaviour
{

    #region Public Attributes
    public Transform target;
    public float missileVelocity = 100f;
    public float turn = 20f;
    public float missileRange = 100.0f;
    public Rigidbody homingMissile;
    public float fuseDelay;
    public GameObject missileMod;
    public ParticleSystem SmokePrefab;
    public AudioClip missileClip;
    public GameObject explosion;
    #endregion

    #region MonoBehaviour Method
    void Start()
    {
        Fire();

    }

    void FixedUpdate()
    {

		// With no target or rigidbody, no velocity is set and the missile is scheduled for
		// destruction 10 s out.
		if (target == null || homingMissile == null) {
			target = this.gameObject.transform;
			Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
			homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
			Destroy (this.gameObject, 10f);
		} else {
			// Velocity follows the current facing, so the path bends only as fast as the rotation
			// step allows.
			homingMissile.velocity = transform.forward * missileVelocity;

			Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
			homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
		}
        
    }

    public void Fire()
    {
        AudioSource.PlayClipAtPoint(missileClip, transform.position);
        // The values compared are squared distances, so the range is squared too.
        float shortestDistance = missileRange * missileRange;
        GameObject[] gos;
        // Only objects tagged "target" are candidates; if none is in range, target stays unset.
        gos = GameObject.FindGameObjectsWithTag("target");
        foreach (GameObject go in gos)
        {
            // Squared distances avoid a square root; with range 100 the limit is 10000, and an
            // object 30 units away scores 900.
            float distanceToEnemy = (go.transform.position - this.transform.position).sqrMagnitude;
            if (distanceToEnemy < shortestDistance)
            {
                shortestDistance = distanceToEnemy;
                target = go.transform;

            }
        }


    }

    /// <summary>
    /// Unity runs an IEnumerator collision handler as a coroutine, so the waits below don't block
    /// the frame.
    /// </summary>
    public IEnumerator OnCollisionEnter(Collision theCollision)
    {
        // missileMod is gone once the missile has exploded, so a later contact does nothing.
        if (missileMod == null)
            yield break;
        if (theCollision.gameObject.tag == "target")
        {
            // A direct hit deals 100 damage to the EnemyAI on the struck collider.
            theCollision.collider.gameObject.GetComponent<EnemyAI>().Damage(100);
            SmokePrefab.emissionRate = 0;
            Destroy(missileMod.gameObject);
            // Unparenting keeps the explosion alive after the missile is destroyed; it removes
            // itself after 3 s.
            explosion.transform.parent = null;
            explosion.SetActive(true);
            explosion.GetComponentInChildren<AudioSource>().enabled=true;
            explosion.GetComponentInChildren<AudioSource>().Play();
            Destroy(explosion, 3.0f);
           
            // The missile object lingers 5 s, letting the smoke trail fade out before removal.
            yield return new WaitForSeconds(5.0f);
            Destroy(this.gameObject);

        }
        else if (theCollision.gameObject.tag == "Finish")
        {
            SmokePrefab.emissionRate = 0;
            Destroy(missileMod.gameObject);
            explosion.transform.parent = null;
            explosion.SetActive(true);
            explosion.GetComponentInChildren<AudioSource>().enabled = true;
            explosion.GetComponentInChildren<AudioSource>().Play();
            Destroy(explosion, 3.0f);
            yield return new WaitForSeconds(5.0f);
            Destroy(this.gameObject);

        }





    }
    #endregion MonoBehaviour Method

}
