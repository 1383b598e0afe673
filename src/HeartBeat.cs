/*
 * Pulses this object's x and y scale between 0 and 1, faster as the robot's health falls.
 */
using UnityEngine;

public class HeartBeat : MonoBehaviour
{
    #region Public Attributes
    public float speed = 2.0f;
    public GamePlayManager gpm;
    #endregion

    #region MonoBehaviour Method
    void Start ()
    {
		
	}

    void Update()
    {
        // Above 80 health gives 1.0; above 60, 1.6; above 40, 2.1; above 20, 3.1. At 20 or below
        // no branch matches, so speed keeps its last value.
        if (gpm.playerRobot.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth > 80.0f)
        {
            speed = 1.0f;
        }
        else if (gpm.playerRobot.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth > 60.0f)
        {
            speed = 1.6f;
        }
        else if (gpm.playerRobot.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth > 40.0f)
        {
            speed = 2.1f;
        }
        else if (gpm.playerRobot.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth > 20.0f)
        {
            speed = 3.1f;
        }

        // PingPong bounces between 0 and 1; e.g. Time.time × speed = 1.5 gives 0.5.
        float z = Mathf.PingPong(Time.time * speed, 1.0f);
        transform.localScale = new Vector3(z, z, 1f);


    }
    #endregion MonoBehaviour Method

    #region Private Method
    #endregion Private Method



}
