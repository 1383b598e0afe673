/*
 * Drives the cutscene and character selection scenes through Engine: Load opens a scene and runs
 * its first frame, Engine.Run advances time, and Engine.Frame runs one more frame. The tests then
 * check active objects, PlayerPrefs flags and the scene name. The SceneTest constructor resets the
 * prefs and constants before each test. Slots are numbered 1 to 4, while the characters array is
 * indexed from 0. After setting a flag, the tests step away and back so the selection reads it
 * again.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void FirstLaunchPlaysTheCutsceneThenLoadsMainMenu ()
	{
		var cut = Load<CutSceneScript> ("CutScene");
		// Loading the cutscene sets the entry flag to 1, so later launches skip it.
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.entryCheck));
		Assert.True (cut.meteorSound[0].isPlaying);
		Engine.Run (7.1f);
		Assert.Equal (1, iTween.cameraFade);
		Engine.Run (1.2f);
		Assert.True (cut.secondScene.activeSelf);
		Assert.False (cut.firstScene.activeSelf);
		// At 7.1 + 1.2 + 15.9 = 24.2 seconds the scene is still the cutscene, and at 24.4 it is
		// MainMenu, so the switch falls between the two.
		Engine.Run (15.9f);
		Assert.Equal ("CutScene", Engine.SceneName);
		Engine.Run (0.2f);
		Assert.Equal ("MainMenu", Engine.SceneName);
	}

	[Fact]
	public void LaterLaunchGoesStraightToMainMenu ()
	{
		// With the entry flag already 1, the first frame goes straight to MainMenu.
		PlayerPrefs.SetInt (GameConstants.entryCheck, 1);
		Load<CutSceneScript> ("CutScene");
		Assert.Equal ("MainMenu", Engine.SceneName);
	}

	/// <summary>
	/// A locked slot shows the lock image and the unlock button, and an unlocked one shows only the
	/// select button.
	/// </summary>
	static void AssertLocked (CharacterSelection cs, bool locked)
	{
		Assert.Equal (locked, cs.lockImg.activeSelf);
		Assert.Equal (locked, cs.unlockBtn.activeSelf);
		Assert.Equal (!locked, cs.selectBtn.activeSelf);
	}

	[Fact]
	public void BrowsingShowsEachCharacterLockedUntilItsFlagReadsOne ()
	{
		var cs = Load<CharacterSelection> ("CharacterSelection");
		// Slot 1 starts selected and unlocked without any flag.
		Assert.Equal (1, cs.currentCharacter);
		AssertLocked (cs, false);
		cs.nextCar ();
		Assert.True (cs.characters[1].activeSelf);
		AssertLocked (cs, true);
		PlayerPrefs.SetInt (GameConstants.car1, 1);
		cs.prevCar ();
		cs.nextCar ();
		AssertLocked (cs, false);
	}

	[Fact]
	public void BrowsingWrapsBothWays ()
	{
		var cs = Load<CharacterSelection> ("CharacterSelection");
		cs.prevCar ();
		// Stepping back from slot 1 wraps to slot 4, which is characters[3], and stepping forward
		// from 4 wraps back to 1.
		Assert.Equal (4, cs.currentCharacter);
		Assert.True (cs.characters[3].activeSelf);
		cs.nextCar ();
		Assert.Equal (1, cs.currentCharacter);
		Assert.True (cs.characters[0].activeSelf);
		Assert.False (cs.characters[3].activeSelf);
	}

	[Theory]
	[InlineData (3, "car2")]
	[InlineData (4, "car3")]
	public void EachSlotReadsItsOwnFlag (int slot, string flag)
	{
		var cs = Load<CharacterSelection> ("CharacterSelection");
		PlayerPrefs.SetInt (GameConstants.car1, 1);
		while (cs.currentCharacter != slot)
			cs.nextCar ();
		AssertLocked (cs, true);
		PlayerPrefs.SetInt (flag, 1);
		cs.prevCar ();
		cs.nextCar ();
		AssertLocked (cs, false);
	}

	[Theory]
	[InlineData (2, "ConfirmationPanel")]
	[InlineData (3, "CompletionPanel")]
	[InlineData (4, "CompletionPanel2")]
	public void UnlockOpensTheSlotsPanelAndClosingPutsTheLockBack (int slot, string panel)
	{
		var cs = Load<CharacterSelection> ("CharacterSelection");
		while (cs.currentCharacter != slot)
			cs.nextCar ();
		cs.unlockCharacter ();
		Assert.False (cs.lockImg.activeSelf);
		Assert.Contains (Engine.Active (), o => o.name == panel);
		// Each slot opens a different panel, so all three are closed to cover every case.
		cs.toggleConfirmationPanel (false);
		cs.toggleCompletionPanel (false);
		cs.toggleCompletionPanel2 (false);
		Assert.True (cs.lockImg.activeSelf);
	}

	[Fact]
	public void RewardedAdUnlocksOnlyWhenFinished ()
	{
		var cs = Load<CharacterSelection> ("CharacterSelection");
		cs.nextCar ();
		cs.unlockCharacter ();
		cs.ShowRewardedAd ();
		// With no ad result set, the ad gives no reward and shows the message.
		Assert.Equal ("No Reward At the Moment Or No Internet Available!", cs.dialogTxt.text);

		foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed }) {
			cs.dialogTxt.text = "";
			Advertisement.nextResult = result;
			cs.ShowRewardedAd ();
			Assert.Equal ("No Reward At the Moment Or No Internet Available!", cs.dialogTxt.text);
			Assert.Equal (0, PlayerPrefs.GetInt (GameConstants.car1));
		}

		// Only a finished ad sets car1, closes the confirmation panel and unlocks the slot.
		Advertisement.nextResult = ShowResult.Finished;
		cs.ShowRewardedAd ();
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.car1));
		Assert.False (cs.confirmationPanel.activeSelf);
		AssertLocked (cs, false);
	}

	[Fact]
	public void ChoosingKeepsTheCharacterAndLoadsLevelSelection ()
	{
		var cs = Load<CharacterSelection> ("CharacterSelection");
		cs.prevCar ();
		cs.toLevelSelection ();
		// The scene change only shows after one more frame.
		Engine.Frame ();
		Assert.Equal (4, GameConstants.activeCharacter);
		Assert.Equal ("LevelSelection", Engine.SceneName);

		Load<CharacterSelection> ("CharacterSelection").toMainMenu ();
		Engine.Frame ();
		Assert.Equal ("MainMenu", Engine.SceneName);
	}
}
