/*
 * Runs a character picker. nextCar and prevCar step currentCharacter through 1-based slots that
 * map onto the characters array, show only the matching model, and set the lock image, select
 * button and unlock button from saved PlayerPrefs flags. Slot 1 is always open, and slots 2, 3 and
 * 4 read car1, car2 and car3. Pressing unlock opens a different panel per slot. For slot 2, a
 * finished rewarded video writes car1 and swaps the buttons. Leaving for level selection stores
 * the chosen slot in GameConstants.activeCharacter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CharacterSelection : MonoBehaviour {
	public AudioSource btnSound;
	public GameObject loading;
	public GameObject[] characters;

	public GameObject lockImg;
	public GameObject dialog;
	public Text dialogTxt;
	public GameObject selectBtn;
    public GameObject unlockBtn;
	public GameObject confirmationPanel;
	public GameObject completionPanel;
    public GameObject completionPanel2;

    /// <summary>
    /// This is a 1-based slot, not an array index: slot n shows characters[n-1]. Start calls
    /// nextCar once, so a starting value of 0 opens on slot 1.
    /// </summary>
    public int currentCharacter;


	void Start()
	{
		nextCar();
        Advertisement.Initialize(GameConstants.UnityAndroidAdID);
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
    }




	/// <summary>
	/// This only starts the ad, and the unlock happens later in HandleShowResult when the ad
	/// reports its outcome. If no ad is ready, only the dialog text changes.
	/// </summary>
	public void ShowRewardedAd()
	{
        btnSound.Play();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
        }
    }
    /// <summary>
    /// Writes the car1 unlock and switches the buttons exactly as a finished rewarded video does,
    /// without showing an ad.
    /// </summary>
    public void test()
    {
        PlayerPrefs.SetInt(GameConstants.car1, 1);
        PlayerPrefs.Save();
        lockImg.SetActive(false);
        confirmationPanel.SetActive(false);
        unlockBtn.SetActive(false);
        selectBtn.SetActive(true);
    }

    /// <summary>
    /// This is the callback passed to Advertisement.Show. Only Finished grants the unlock, and it
    /// writes car1, the slot-2 flag, whatever currentCharacter is. PlayerPrefs.Save persists it at
    /// once. Skipped and Failed only set the dialog message.
    /// </summary>
    void HandleShowResult(ShowResult result)
	{
		switch (result)
		{

		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
                    Analytics.LogEvent("GamePlay", "RewardedVideo:UnlockCharacter", GameConstants.activeLevel);
                    PlayerPrefs.SetInt(GameConstants.car1, 1);
                    PlayerPrefs.Save();
                    lockImg.SetActive(false);
                    confirmationPanel.SetActive(false);
                    unlockBtn.SetActive(false);
                    selectBtn.SetActive(true);
			break;

		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
			break;

		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
			break;
		}
	}

    /// <summary>
    /// Picks the panel by slot: 2 opens the confirmation panel, 3 the completion panel and 4 the
    /// second completion panel. Slot 1 or any other value does nothing.
    /// </summary>
    public void unlockCharacter()
	{
		switch (currentCharacter) {
		case 2:
			toggleConfirmationPanel (true);
			break;
		case 3:
			toggleCompletionPanel (true);
			break;
            case 4:
                toggleCompletionPanel2(true);
                break;
		}
	}

	/// <summary>
	/// true shows the panel and hides the lock image, and false does the reverse. The two
	/// completion toggles below follow the same pattern with their own panel.
	/// </summary>
	public void toggleConfirmationPanel(bool val)
	{
		if (val) {
			lockImg.SetActive (false);
			confirmationPanel.SetActive (true);
		} else {
			lockImg.SetActive (true);
			confirmationPanel.SetActive (false);
		}
	}

	public void toggleCompletionPanel(bool val)
	{
		if (val) {
			lockImg.SetActive (false);
			completionPanel.SetActive (true);
		} else {
			lockImg.SetActive (true);
			completionPanel.SetActive (false);
		}
	}

    public void toggleCompletionPanel2(bool val)
    {
        if (val)
        {
            lockImg.SetActive(false);
            completionPanel2.SetActive(true);
        }
        else
        {
            lockImg.SetActive(true);
            completionPanel2.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the 1-based slot into GameConstants.activeCharacter for the next scene. Whether a
    /// slot may be chosen is decided only by selectBtn visibility, which nextCar and prevCar set.
    /// </summary>
    public void toLevelSelection()
	{
		GameConstants.activeCharacter = currentCharacter;
		btnSound.Play ();
        Application.LoadLevel("LevelSelection");
	}

    public void toMainMenu()
	{
		btnSound.Play ();
        TsAdsManager.InitializeAdmobInterstitial();
        Application.LoadLevel("MainMenu");
	}

	public void nextCar()
	{
		btnSound.Play ();
		currentCharacter++;
		// Wraps forward past the last slot back to 1. The switch reads characters[0..2], so the
		// array needs at least three entries; slot 4, reached only with a fourth entry, shows it.
		if (currentCharacter > characters.Length)
			currentCharacter = 1;

		// Each case shows characters[slot-1] and hides the others. Flag value 1 means open: lock
		// hidden, select shown. Any other value, including 0 for a key never saved, shows the lock
		// and the unlock button.
		switch (currentCharacter) {

		// Slot 1 needs no flag. It hides characters[3] when a fourth model exists, because
		// wrapping forward from slot 4 lands here.
		case 1:
				Debug.Log ("next 1");
				characters [0].SetActive (true);
				characters [1].SetActive (false);
				characters [2].SetActive (false);
				if (characters.Length > 3)
					characters [3].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
                    unlockBtn.SetActive(false);
			break;

		case 2:
				Debug.Log ("next 2");
				characters [0].SetActive (false);
				characters [1].SetActive (true);
				characters [2].SetActive (false);
			if (PlayerPrefs.GetInt (GameConstants.car1) == 1) {
						lockImg.SetActive(false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			
			}
			else{
				lockImg.SetActive (true);
						selectBtn.SetActive(false);
						unlockBtn.SetActive (true);
			
			}
			break;

		case 3:
				Debug.Log ("next 3");
				characters [0].SetActive (false);
				characters [1].SetActive (false);
				characters [2].SetActive (true);
			if (PlayerPrefs.GetInt (GameConstants.car2) == 1) {
						lockImg.SetActive(false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			}
			else{
				lockImg.SetActive (true);
						selectBtn.SetActive(false);
						unlockBtn.SetActive (true);
			}
			break;
                    // This case is reachable only with four or more models, and it reads the car3
                    // flag.
                    case 4:
                        Debug.Log("next 3");
                        characters[0].SetActive(false);
                        characters[1].SetActive(false);
                        characters[2].SetActive(false);
                        characters[3].SetActive(true);
                        if (PlayerPrefs.GetInt(GameConstants.car3) == 1)
                        {
                            lockImg.SetActive(false);
                            selectBtn.SetActive(true);
                            unlockBtn.SetActive(false);
                        }
                        else
                        {
                            lockImg.SetActive(true);
                            selectBtn.SetActive(false);
                            unlockBtn.SetActive(true);
                        }
                        break;
                    // Reached only when currentCharacter falls outside 1 to 4, for example slot 5
                    // with five models. It shows the first model while currentCharacter keeps its
                    // value.
                    default:
				Debug.Log ("next def");
				characters [0].SetActive (true);
				characters [1].SetActive (false);
				characters [2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
				break;
		}
	}


	/// <summary>
	/// Steps backward with the same per-slot visibility and flag checks as nextCar.
	/// </summary>
	public void prevCar()
	{
		btnSound.Play ();
		currentCharacter--;
		// Going below slot 1 wraps to the last slot; with three models, 1 becomes 0 and then 3.
		if (currentCharacter == 0)
			currentCharacter = characters.Length;
		
		switch (currentCharacter) {
			
		case 1:
				Debug.Log ("prev 1");
				characters [0].SetActive (true);
				characters [1].SetActive (false);
				characters [2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
			
		case 2:
				Debug.Log ("prev 2");
				characters [0].SetActive (false);
				characters [1].SetActive (true);
				characters [2].SetActive (false);
			if (PlayerPrefs.GetInt (GameConstants.car1) == 1) {
						lockImg.SetActive(false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
				
			}
			else{
				lockImg.SetActive (true);
				selectBtn.SetActive(false);
						unlockBtn.SetActive (true);
				
				}
			break;
			
		// Hides characters[3] when present, because stepping back from slot 4 lands here.
		case 3:
				Debug.Log ("prev 3");
				characters [0].SetActive (false);
				characters [1].SetActive (false);
				characters [2].SetActive (true);
				if (characters.Length > 3)
					characters [3].SetActive (false);
			if (PlayerPrefs.GetInt (GameConstants.car2) == 1) {
						lockImg.SetActive(false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			}
			else{
				lockImg.SetActive (true);
						selectBtn.SetActive(false);
						unlockBtn.SetActive (true);
			}
			break;
                    case 4:
                        Debug.Log("next 4");
                        characters[0].SetActive(false);
                        characters[1].SetActive(false);
                        characters[2].SetActive(false);
                        characters[3].SetActive(true);
                        if (PlayerPrefs.GetInt(GameConstants.car3) == 1)
                        {
                            lockImg.SetActive(false);
                            selectBtn.SetActive(true);
                            unlockBtn.SetActive(false);
                        }
                        else
                        {
                            lockImg.SetActive(true);
                            selectBtn.SetActive(false);
                            unlockBtn.SetActive(true);
                        }
                        break;
            default:
				Debug.Log ("prev def");
				characters [0].SetActive (true);
				characters [1].SetActive (false);
				characters [2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
				break;
		}
	}
}
