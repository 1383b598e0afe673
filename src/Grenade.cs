/*
 * Counts down from delayTime each frame and explodes once when it reaches zero. The explosion
 * spawns a timed effect, pushes every rigidbody within blastRadius away, damages any tagged enemy
 * and alerts it, then destroys the grenade.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    #region Public Attributes
    public GameObject explosionEffect;
    public float delayTime = 3f;
    public float blastRadius = 5f;
    public float blastForce = 700f;
    #endregion

    #region Private Attributes
    float countdown;
    bool hasExploded;

    #endregion

    #region MonoBehaviour Method
    void Start()
    {
        countdown = delayTime;
    }

    void Update()
    {
        countdown -= Time.deltaTime;
        // hasExploded keeps explode from running twice if Update runs again before destruction.
        if (countdown <= 0f && !hasExploded)
        {
            explode();
            hasExploded = true;
        }

    }
    #endregion Monobehviour Method

    #region Public Method

    public void explode()
    {
        //Effects
        Destroy(Instantiate(explosionEffect, transform.position, transform.rotation), 2);
        Collider[] col = Physics.OverlapSphere(transform.position, blastRadius);
        foreach (Collider near in col)
        {
            Rigidbody rig = near.GetComponent<Rigidbody>();
            if (rig != null)
            {
                rig.isKinematic = false;
                rig.AddExplosionForce(blastForce, transform.position, blastRadius);

                if (near.gameObject.tag == "Enemy")
                {
                    // Enemies get the push, then are made kinematic again so their own movement
                    // stays in control.
                    rig.isKinematic = true;
                    // Each blast deals a fixed 34 damage to each enemy collider caught,
                    // independent of distance.
                    near.gameObject.GetComponent<EnemyAI>().Damage(34);
                    near.gameObject.GetComponent<EnemyAI>().playerDetected = true;
                    near.gameObject.GetComponent<EnemyAI>().changeAnimatorBool("playerDetected", true);

                }
               
               

            }

        }

        Destroy(this.gameObject);

    }
    #endregion Public Method
}
