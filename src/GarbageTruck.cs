/*
 * Scripts a garbage-truck pickup as a chain of timed Invoke calls: pickUpGarbage parents the can
 * to the hooks, dropGarbage fires 7 s later, startFade 7 s after that, and returnToGame 1.3 s into
 * the fade. returnToGame restores the main camera and player physics, then either completes the
 * level through the GamePlayManager or opens the next destination. Enemy collisions take 3 s off
 * the shared level timer, and a separate chain walks a civilian back and hides it.
 */
using UnityEngine;

public class GarbageTruck : MonoBehaviour
{

    #region Public Attributes
    public GamePlayManager gpm;
    public GameObject civilian;
    public GameObject trashCan;
    public GameObject hooks;
    public GameObject truckBody;
    public GameObject garbage;
    public GameObject nextDestination;
    #endregion


    #region MonoBehaviour Method
    // Use this for initialization
    void Start()
    {

    }
    #endregion MonoBehaviour Method

    #region Public Method
    public void hidetimeImg()
    {
    }

    //If enemy hits the trashuck lose time
    public void OnCollisionEnter(Collision other)
    {
        Debug.Log("test");
        if (other.gameObject.tag == "Enemy")
        {
            // Each enemy contact costs 3 s of the shared timer.
            gpm.time.timeLeft = gpm.time.timeLeft - 3;
            Invoke("hidetimeImg", 1f);

        }
    }

    //Returns character to main camera view
    public void returnToGame()
    {
        // Reparenting the can back to the truck undoes pickUpGarbage before it is hidden.
        trashCan.transform.parent = this.gameObject.transform;
        trashCan.SetActive(false);
        garbage.SetActive(false);
        gpm.mainCam.SetActive(true);
        gpm.mainCanvas.SetActive(true);
        gpm.player.GetComponent<Rigidbody>().isKinematic = false;
       
        // Level 1 completes 1.5 s after the first return; levels 2 and 3 match neither branch.
        if(GameConstants.activeLevel == 1)
        {
            Invoke("Complete", 1.5f);

        }
        if (GameConstants.activeLevel >= 4)
        {
            
            // From level 4 on, the first return opens nextDestination and marks the objective; the
            // second return completes the level.
            if (GameConstants.firstObjectiveCleared)
            {
                Invoke("Complete", 1.5f);
            }
            else
            {
                nextDestination.SetActive(true);
                GameConstants.firstObjectiveCleared = true;
            }
        }

    }

    //Fade
    public void startFade()
    {
        gpm.fadeIn(1.5f);
        Invoke("returnToGame", 1.3f);
    }

    // Pick up Garbage
    public void pickUpGarbage()
    {
        trashCan.transform.parent = hooks.transform;
        GetComponent<Animator>().SetBool("isPick", true); 
        // From pickup to returnToGame takes 7 + 7 + 1.3 = 15.3 s.
        Invoke("dropGarbage", 7f);
    }
    // Drop the Garbage
    public void dropGarbage()
    {
        GetComponent<Animator>().SetBool("isDrop", true);
        Invoke("startFade", 7f);

    }

    //Civilian going back to its intiial place
    public void CivilianReturn()
    {
        civilian.GetComponent<Animator>().SetBool("isIdle", true);
        civilian.GetComponent<Animator>().SetBool("isWalking", true);
        civilian.GetComponent<MyWayPoint>().reverse = true;
        // The civilian is hidden 0.5 + 4.5 = 5 s after this starts.
        Invoke("CivilianReturn2", 0.5f);
    }

    public void CivilianReturn2()
    {
        civilian.GetComponent<MyWayPoint>().go = true;
        Invoke("CivilianReturn3", 4.5f);
    }

    public void CivilianReturn3()
    {
        civilian.SetActive(false);
    }

    // Trucker is done
    public void Complete()
    {
        gpm.LevelComplete();
    }
    // Fail
    public void Fail()
    {
        gpm.GameOver();
    }
    #endregion Public Method

}
