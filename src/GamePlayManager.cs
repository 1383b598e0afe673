/*
 * Runs one gameplay level: resets the shared static level state in GameConstants on Start, then
 * polls it every Update to drive the rocket cooldown bar, the kill counter, level failure and
 * level completion. The player switches between robot, horse and car forms: transformBtn starts a
 * camera fade, and 1.2 s later transformPlayer hides the outgoing form through hideUI, places the
 * new one at the old form's position and retargets the minimap and cameras. Pause, fail and
 * complete freeze play by setting Time.timeScale to 0, and every scene-changing path sets it back
 * to 1 before loading. It also triggers ads, rate-us prompts, analytics and level unlocking.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class GamePlayManager : MonoBehaviour
{
    #region Private Attributes
    /// <summary>
    /// Set by Update and by LevelComplete itself so the completion sequence runs once per scene
    /// load.
    /// </summary>
    private bool oneTimeCheck;
    private bool twoTimeCheck;
    /// <summary>
    /// Latched by GameOver so the fail panel, analytics and ad fire only once.
    /// </summary>
    private bool adCheck;
    private bool sirenCheck;
    public bool updateCheck;
    /// <summary>
    /// Lets Update call GameOver once after isLevelFail turns true.
    /// </summary>
    public bool reverseCheck;
    bool steeringCheck, handBrakeCheck;
    /// <summary>
    /// While true, Update stops filling the missile cooldown bar; toggleRobotRocket clears it at
    /// each launch.
    /// </summary>
    private bool radialBarCheck;
    private bool radialBarCheck2;
    #endregion

    #region Public Attributes
    /// <summary>
    /// The form currently under control; transformPlayer reads its position before reassigning it
    /// to the new form.
    /// </summary>
    public  GameObject player;
    public GameObject playerRobot;
    public GameObject playerCar;
    public GameObject playerHorse;
    public GameObject mainCam;
    public GameObject carCam;
    public GameObject horseCam;
    public GameObject[] Guns;
    public GameObject mainCanvas;
    public GameObject playerControls;
    public GameObject carControls;
    public GameObject horseControls;
    public GameObject pausePanel;
    public GameObject levelFailPanel;
    public GameObject levelCompletePanel;
    public GameObject confirmPanel;
    public GameObject rateUsPanel;
    public GameObject unlockPanel;
    public GameObject minimap;
    public LevelManager lm;
    public Timer time;
    public GameObject killbar;
    public DialogScript dialogScript;
    public int objectiveCount = 1;
    public Text rewardText;
    public GameObject nextBtn;
    public GameObject[] arrow;
    /// <summary>
    /// Form chosen by transformBtn and read by transformPlayer: 1 robot, 2 horse, 3 car.
    /// </summary>
    public int activeGun = 1;
    public Text kills;
    public GameObject radialProgressBar;
    public GameObject loadingBar;
    public GameObject robotBtn, carBtn, horceBtn;
    public GameObject missile;
    public GameObject grenade;
    public Button missileBtn;
    public GameObject missilePOS;
    public Slider health;
    public AudioSource BtnSound;
    public AudioSource crashSound;
    public AudioSource typeWriterSound;
    public AudioListener listener;
    private RewardedVideo rewardBasedVideoAd;
    #endregion

    #region Delegates
    #endregion

    #region Enum
    #endregion

    #region MonoBehaviour Method
    void Start()
    {
        // GameConstants fields are static and survive scene reloads, so each level start clears
        // them here.
        GameConstants.isLevelComplete = false;
        GameConstants.isLevelFail = false;
        GameConstants.firstObjectiveCleared = false;
        GameConstants.secondObjectiveCleared = false;
        GameConstants.thirdObjectiveCleared  = false;
        GameConstants.isAlert                = false;
        GameConstants.enemyDeadCount         = 0;
        GameConstants.hitCount               = 0;
        GameConstants.bulletCount            = 0;
        GameConstants.lastEnemyCheck         = false;

        if (GameConstants.activeLevel == 8)
        {
            nextBtn.SetActive(false);
        }

        Screen.orientation                   = ScreenOrientation.LandscapeLeft;
        rewardBasedVideoAd                   = GameObject.FindObjectOfType<RewardedVideo>();
        // Invoke looks the method up by name, so the string must match RequestRewardedVideo
        // exactly.
        Invoke("RequestRewardedVideo", 1f);

        // timeScale is global and persists across scene loads, and pause, fail and complete leave
        // it at 0.
        Time.timeScale = 1;    
        Advertisement.Initialize(GameConstants.UnityAndroidAdID);
        Analytics.LogScreen("GamePlay:"+GameConstants.activeLevel);
        Analytics.LogLevelStart(GameConstants.activeLevel);
    }

    //Disable Player Controls if not active character//
    public void hideUI()
    {
        // Keyed on activeCharacter, which still holds the outgoing form because transformPlayer
        // calls this before assigning the new value; the horse and car cases also hide the robot
        // and its controls.
        switch (GameConstants.activeCharacter)
        {
            case 1:
                playerControls.SetActive(false);
                mainCam.SetActive(false);
                playerRobot.SetActive(false);
                break;

            case 2:
                horseControls.SetActive(false);
                horseCam.SetActive(false);
                playerControls.SetActive(false);
                playerHorse.SetActive(false);
                playerRobot.SetActive(false);
                break;

            case 3:
                carControls.SetActive(false);
                carCam.SetActive(false);
                playerCar.SetActive(false);
                playerRobot.SetActive(false);
                playerControls.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void toggleRobotShoot(bool val)
    {
        if (val)
        {
            // The animator flag and the right-hand IK component are switched together so the
            // aiming pose and hand target stay in step.
            playerRobot.GetComponent<Animator>().SetBool("boa", true);
            playerRobot.GetComponent<IKHandling>().enabled = true;
            GameConstants.isShooting = true;
          

        }
        else
        {
            playerRobot.GetComponent<Animator>().SetBool("boa", false);
            playerRobot.GetComponent<IKHandling>().enabled = false;
            GameConstants.isShooting = false;
            
        }
    }

    public void toggleRobotRocket(bool val)
    {
        if (val)
        {
            
            playerRobot.GetComponent<Animator>().SetBool("doa", true);
            playerRobot.GetComponent<IKHandling2>().enabled = true;
            // isRocket doubles as the cooldown lock: while true no new missile spawns, and Update
            // clears it when the radial bar fills (0.1 per second, so 10 s).
            if (!GameConstants.isRocket)
            {
                // The missile spawns 0.25 s after the animation flag is set, at missilePOS's
                // position and rotation.
                Invoke("startMissile", 0.25f);
                missileBtn.interactable = false;
                radialBarCheck = false;
                GameConstants.isRocket = true;

            }

        }
        else
        {
            
            playerRobot.GetComponent<Animator>().SetBool("doa", false);
            playerRobot.GetComponent<IKHandling2>().enabled = false;
        }
    }

    public void startMissile()
    {
        Instantiate(missile, missilePOS.transform.position, missilePOS.transform.rotation);
       
    }
   

    public void restoreRocket() {
        GameConstants.isRocket = false;
    }

    // transform Button
    public void transformBtn(int val) {
        // fadeIn darkens over 1.5 s and schedules fadeOut at 2 s, so the swap at 1.2 s happens
        // while the screen is nearly black.
        fadeIn(1.5f);
        activeGun = val;
        Invoke("transformPlayer", 1.2f);
    }

    // Transform the Player
    public void transformPlayer(){


        switch (activeGun){
            case 1:
                {
                    hideUI();
                  
                    minimap.gameObject.GetComponentInChildren<bl_MiniMap>().m_Target = playerRobot;
                    minimap.gameObject.GetComponentInChildren<bl_MMCompass>().Target = playerRobot.transform;
              
                    playerControls.SetActive(true);
                    GameConstants.activeCharacter = 1;
                    // The robot takes the old form's position and its x and y rotation, with z
                    // roll zeroed.
                    playerRobot.transform.position = player.gameObject.transform.position;
                    playerRobot.transform.localEulerAngles = new Vector3(player.gameObject.transform.eulerAngles.x, player.gameObject.transform.eulerAngles.y, 0);


                    //Trans form UI robot horse care
                    robotBtn.SetActive(false);
                    horceBtn.SetActive(true);
                    carBtn.SetActive(true);
                    mainCam.SetActive(true);
                    playerRobot.SetActive(true);
                    // Reassigning player makes the next transform spawn relative to this form.
                    player = playerRobot;

                    break;
                }
            case 2:
                {
                    hideUI();
                    horseControls.SetActive(true);
                    GameConstants.activeCharacter = 2;

                    minimap.gameObject.GetComponentInChildren<bl_MiniMap>().m_Target = playerHorse;
                    minimap.gameObject.GetComponentInChildren<bl_MMCompass>().Target = playerHorse.transform;


                    // Raised 3 units above the old form's position; the car case below uses 1.5.
                    playerHorse.transform.position = new Vector3(player.gameObject.transform.position.x, player.gameObject.transform.position.y + 3, player.gameObject.transform.position.z);
                    playerHorse.transform.rotation = player.gameObject.transform.rotation;


                    robotBtn.SetActive(true);
                    horceBtn.SetActive(false);
                    carBtn.SetActive(true);
                    horseCam.SetActive(true);
                    // The horse reuses the vehicle camera component, pointed at playerHorse here.
                    horseCam.gameObject.GetComponent<RCC_Camera>().SetPlayerCar(playerHorse);
                    playerHorse.SetActive(true);
                    player = playerHorse;
                    

                    break;
                }
            case 3:
                {
                    hideUI();
                    carControls.SetActive(true);
                    GameConstants.activeCharacter = 3;
                    minimap.gameObject.GetComponentInChildren<bl_MiniMap>().m_Target = playerCar;
                    minimap.gameObject.GetComponentInChildren<bl_MMCompass>().Target = playerCar.transform;

                    playerCar.transform.position = new Vector3(player.gameObject.transform.position.x,player.gameObject.transform.position.y + 1.5f , player.gameObject.transform.position.z);
                    playerCar.transform.rotation = player.gameObject.transform.rotation;

                    robotBtn.SetActive(true);
                    horceBtn.SetActive(true);
                    carBtn.SetActive(false);
                    carCam.SetActive(true);
                    carCam.gameObject.GetComponent<RCC_Camera>().SetPlayerCar(playerCar);
                    playerCar.SetActive(true);
                    player = playerCar;
                    break;
                }

            default:
                break;
        }
    }

    public void forceEffect(GameObject obj)
    {
        // Every rigidbody within 5 units of obj becomes non-kinematic and is pushed away from it.
        Collider[] col = Physics.OverlapSphere(obj.transform.position, 5);
        foreach (Collider near in col)
        {
            Rigidbody rig = near.GetComponent<Rigidbody>();
            if (rig != null)
            {
                rig.isKinematic = false;
                // Fixed force 1000 over a 5-unit radius, matching the sphere above.
                rig.AddExplosionForce(1000, obj.transform.position, 5);
            }
        }
    }

    public void throwGrenade() {

       
        // grenadeCheck blocks another throw until resetThrow clears it and the animator flag.
        if (!GameConstants.grenadeCheck)
        {
          
            player.GetComponent<Animator>().SetBool("isThrow", true);
            GameConstants.grenadeCheck = true;
            Invoke("spawnGrenade", 0.5f);
        }
       
    }

    // Invoked by throwGrenade 0.5 s into the throw: the grenade appears at the player.
    public void spawnGrenade()
    {
        Instantiate(grenade, player.transform.position, player.transform.rotation);
    }

    public void resetThrow() {
        player.GetComponent<Animator>().SetBool("isThrow", false);
        GameConstants.grenadeCheck = false;
    }

    public void toVehicleSelection() {
        // Shows the current interstitial, then initializes the next one before the scene changes.
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        SceneManager.LoadScene("CharacterSelection");
    }

    void OnApplicationQuit()
    {
        logGameTime();
        PlayerPrefs.Save();
    }
  
    #endregion MonoBehaviour Method

    #region Public Method

    public void logGameTime()
    {
        // Time.time is scaled seconds since the application started, not since this level; e.g.
        // 250 s gives 4.17 min and logs GreaterThanFour.
        float mins= Time.time / 60.0f;
        if (mins > 5.0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanFive", mins);
        }else if (mins > 4.0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanFour", mins);
        }
        else if (mins > 3.0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanThree", mins);
        }
        else if (mins > 2.0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanTwo", mins);
        }
        else if (mins > 1.0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanOne", mins);
        }
        else if (mins > 0.0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanZero", mins);
        }


    }

    //Request a rewarded video from admob
    private void RequestRewardedVideo()
    {
        rewardBasedVideoAd.RequestRewardBasedVideo();
        
    }

    // Show the rewarded video
    public void showAdmobRewardedVideo()
    {
        rewardBasedVideoAd.showAdmobRewardedVideo();
    }
    #endregion Public Method

    #region Private Method
    #endregion Private Method
    void Awake() {
        GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().volume = 0.3f;
    }
    //Update Method
    void Update()
    {
        if(GameConstants.isRocket){
            if (!radialBarCheck) {
                radialProgressBar.SetActive(true);
                // At 0.1 per second the bar goes from 0 to full in 10 s.
                loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime*(0.1f);
            }
            // Once full, the rocket is unlocked, the button re-enabled and the bar reset to 0 for
            // the next launch.
            if (loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1.0  ) {
                radialBarCheck = true;
                missileBtn.interactable = true;
                restoreRocket();
              
                loadingBar.gameObject.GetComponent<Image>().fillAmount=0;
              
            }
           
        }

        // GameOver freezes time, but Update keeps running, so reverseCheck stops repeat calls.
        if (GameConstants.isLevelFail && !reverseCheck)
        {
            GameOver();
            reverseCheck = true;

        }
        // Level 1's target is 4 kills; every other level's target equals its number, matching the
        // checks below.
        kills.text = GameConstants.enemyDeadCount + " / " + (GameConstants.activeLevel == 1 ? "4" : GameConstants.activeLevel.ToString());
        // The fail flag set here is acted on by the check above in the next frame.
        if (health.value <= 1) {
            GameConstants.isLevelFail = true;
        }
        // While the count sits at the target, a new 2 s Invoke is queued each frame;
        // setLevelComplete only sets a flag, so completion lands about 2 s after the target is
        // first reached.
        if (GameConstants.activeLevel == 1 && GameConstants.enemyDeadCount == 4 )
        {
             Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 2 && GameConstants.enemyDeadCount == 2 )
        {
            Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 3 && GameConstants.enemyDeadCount == 3)
        {
            Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 4 && GameConstants.enemyDeadCount == 4)
        {
            Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 5 && GameConstants.enemyDeadCount == 5)
        {
            Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 6 && GameConstants.enemyDeadCount == 6)
        {
            Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 7 && GameConstants.enemyDeadCount == 7)
        {
            Invoke("setLevelComplete", 2f);
        }
        if (GameConstants.activeLevel == 8 && GameConstants.enemyDeadCount == 8)
        {
            Invoke("setLevelComplete", 2f);
        }

       



        // Update still calls LevelComplete and latches oneTimeCheck, even though LevelComplete
        // also guards itself.
        if (GameConstants.isLevelComplete && !oneTimeCheck) //Check if Level is complete
        {
            LevelComplete();
            oneTimeCheck = true;
        }
        
      
    }

    public void setLevelComplete() {
        GameConstants.isLevelComplete = true;
    }

    /// <Reward Video Ad logic>
    public void ShowRewardedAd()
    {
        BtnSound.Play();
        // Uses the Unity Ads placement "rewardedVideo"; if it isn't ready, only a message is
        // shown.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        } else
        {
            rewardText.text = "No Reward At the Moment";
         
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // A finished ad skips the level: nextLevel advances it and the player returns to level
            // selection.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Analytics.LogEvent("RewardedVideo", "UnitySkipLevel", GameConstants.activeLevel);
                nextLevel();
                this.gotoLevelSelection();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
        }
    }
    /// </Reward Video Ad logic>


    public void pauseGame()
    {
        // pauseCheck is raised at once, but resumeGame clears it only after 0.4 s.
        GameConstants.pauseCheck    = true;
        BtnSound.Play();
        Time.timeScale              = 0f;
        updateCheck                 = false;
        minimap.SetActive(false);
        pausePanel.SetActive(true);
    }

    public void resumeGame()
    {
        Invoke("clearPauseCheck", 0.4f);
        BtnSound.Play();
        Time.timeScale              = 1f;
        minimap.SetActive(true);
        updateCheck                 = true;
        pausePanel.SetActive(false);
    }

    public void clearPauseCheck() {
        GameConstants.pauseCheck = false;
    }

    public void toMainMenuWithAd()
    {
        BtnSound.Play();
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        Time.timeScale              = 1f;
        Application.LoadLevel("MainMenu");
    }

    public void restartGameWithAd()
    {
        BtnSound.Play();
        Time.timeScale              = 1f;
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void toMainMenu()
    {
        BtnSound.Play();
        Time.timeScale              = 1f;
        Application.LoadLevel("MainMenu");
    }

    public void restartGame()
    {
        BtnSound.Play();
        Time.timeScale = 1f;
        // LevelComplete has already advanced activeLevel through nextLevel, so it is stepped back
        // to replay the same level; completing level 3 leaves 4, and restart returns to 3.
        if (GameConstants.isLevelComplete)
        {
            GameConstants.activeLevel--;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void nextLevel()
    {
        // Reads the highest unlocked level, default 0; e.g. activeLevel 3 with 3 unlocked becomes
        // 4 and 4 is saved. With 6 unlocked, replaying 3 also moves to 4 but leaves the stored
        // value alone.
        if (GameConstants.activeLevel >= PlayerPrefs.GetInt(GameConstants.unlockedLevels, 0))
        {
            GameConstants.activeLevel++;

            Debug.Log("temp: " + GameConstants.activeLevel);
            PlayerPrefs.SetInt(GameConstants.unlockedLevels, GameConstants.activeLevel);
            PlayerPrefs.Save();
        }
        else
        {
            GameConstants.activeLevel++; //Just update the number if already greater
        }

    }

    public void gotoLevelSelection() {
        BtnSound.Play();
        Application.LoadLevel("LevelSelection");
    }

    public void toggleRatePanel(bool val) {
        if (val)
        {
            // rateUsCount is static and counts calls with true: 0→1→2, and on the third call the
            // panel may show and the count resets.
            if (GameConstants.rateUsCount == 2)
            {
                // Once RateUs has stored 1, the panel is never shown again, but the counter keeps
                // cycling.
                if (PlayerPrefs.GetInt(GameConstants.rateUs) != 1)
                {
                    rateUsPanel.SetActive(true);
                    minimap.SetActive(false);
                
                }
                    


                GameConstants.rateUsCount = 0;
            }
            else {
                GameConstants.rateUsCount++;
            }
        } else {
            rateUsPanel.SetActive(val);
        }
    }

    public void toggleConfirmPanel(bool val) {
        if (val)
        {
            confirmPanel.SetActive(val);
            minimap.SetActive(false);
        }
        else
        {
            confirmPanel.SetActive(val);
        }
    }

    public void toggleUnlockPanel(bool val) {
        if (val)
        {
            unlockPanel.SetActive(val);
        }
        else
        {
            unlockPanel.SetActive(val);
        }
        
    }

    public void toggleComplatePanel(bool val)
    {
        if (val)
        {
            levelCompletePanel.SetActive(true);
        }
        else
        {
            // Restores time in case the panel was closed while completion had frozen it.
            Time.timeScale = 1f;
            levelCompletePanel.SetActive(false);
        }
    }

    #region Game-Over
    //Show the level fail panel once
    public void GameOver()
    {
       
        if (!adCheck)
        {

            Debug.Log("1 " + adCheck);
            Analytics.LogLevelFail(GameConstants.activeLevel);
            Debug.Log("2 " + adCheck);
            levelFailPanel.SetActive(true);
            Debug.Log("3 " + adCheck);
            // With timeScale at 0, scaled Invoke timers and physics stop until a scene load or
            // button sets it back.
            Time.timeScale = 0f;
            Debug.Log("Game Over " + adCheck);
            adCheck = true;
            Debug.Log("4 " + adCheck);
            minimap.SetActive(false);
            TsAdsManager.ShowUnityAd();

        }

    }


    public void LevelComplete()
    {
        // Runs once per level, whether Update or a DestinationPoint or GarbageTruck calls it.
        if (oneTimeCheck)
            return;
        oneTimeCheck = true;
        TsAdsManager.ShowChartboost();
        // Logged before nextLevel below advances activeLevel, so this is the level just played.
        Analytics.LogLevelComplete(GameConstants.activeLevel);
        levelCompletePanel.SetActive(true);
        GameConstants.isLevelComplete = true;
        // Advances activeLevel and possibly the unlock record, so restartGame must step it back.
        nextLevel();
        toggleRatePanel(true);
        minimap.SetActive(false);
        Debug.Log("Level Complete");
        // Freezes gameplay after the panel and prompts are shown; buttons still respond.
        Time.timeScale = 0f;
    }

    public void RateUs()
    {
        BtnSound.Play();
        Application.OpenURL(GameConstants.rateUsLink);
        // Recording 1 stops toggleRatePanel from showing the prompt again.
        PlayerPrefs.SetInt(GameConstants.rateUs,1);
        PlayerPrefs.Save();
        toggleRatePanel(false);
    }
    #endregion Game-Over

    #region Fade
    /// <summary>
    /// time sets only the fade-in length; fadeOut always starts 2 s later and lasts 0.8 s.
    /// </summary>
    public void fadeIn(float time) {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", time));
        Invoke("fadeOut", 2f);
    }

    public void fadeOut() {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 0f, "time", 0.8));
    }
    #endregion Fade

}
