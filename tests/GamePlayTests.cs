/*
 * Play tests of the gameplay scene: each loads "GamePlay", presses GamePlayManager's buttons as a
 * player would, and advances play with Engine.Run for some seconds or Engine.Frame for one step.
 * It then checks scene objects, GameConstants statics, PlayerPrefs and the console text captured
 * by Output. Level and flags live in GameConstants, so a test needing a given level or a stale
 * value sets it before Load, and tests that set none expect level 1. Spans sit just past the
 * scene's delays, so shortening one can run a check before its event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GamePlayTests : SceneTest
{
	[Fact]
	public void LevelStartResetsTheLevelAndSetsUpTheScene ()
	{
		// Stale values are planted before the load so the checks show the scene's start resetting
		// them rather than finding defaults.
		GameConstants.activeLevel = 8;
		GameConstants.isLevelFail = true;
		GameConstants.enemyDeadCount = 3;
		Time.timeScale = 0;
		string output = Output (() => Load<GamePlayManager> ("GamePlay"));
		var gm = Object.FindObjectOfType<GamePlayManager> ();
		Assert.False (GameConstants.isLevelFail);
		Assert.Equal (0, GameConstants.enemyDeadCount);
		Assert.Equal (1, Time.timeScale);
		Assert.False (gm.nextBtn.activeSelf);
		Assert.Equal (0.3f, Named ("Music").GetComponent<AudioSource> ().volume);
		Assert.Contains ("Analytics: level start 8", output);
		Assert.Contains ("rewarded video", Output (() => Engine.Run (1)));
	}

	[Fact]
	public void TransformToCarAndBackPutsTheRobotWhereTheCarWasWithItsHeading ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Form 3 is the car; the swap takes time, so 1.2 s run before the car, its controls,
		// camera and minimap target are checked, with the car at (0, 1.5, 0).
		gm.transformBtn (3);
		Engine.Run (1.2f);
		Assert.Same (gm.playerCar, gm.player);
		Assert.False (gm.playerRobot.activeSelf);
		Assert.True (gm.carControls.activeSelf && gm.carCam.activeSelf && gm.robotBtn.activeSelf && !gm.carBtn.activeSelf);
		Assert.Same (gm.playerCar, gm.carCam.GetComponent<RCC_Camera> ().playerCar);
		Assert.Same (gm.playerCar, gm.minimap.GetComponent<bl_MiniMap> ().m_Target);
		Assert.Equal (new Vector3 (0, 1.5f, 0), gm.playerCar.transform.position);

		// The car is moved and turned to a yaw of 90° so the swap back to form 1 shows the robot
		// taking its place and heading; the yaw comes back through a quaternion, hence two
		// decimals.
		gm.playerCar.transform.position = new Vector3 (5, 0, 5);
		gm.playerCar.transform.rotation = Quaternion.Euler (new Vector3 (0, 90, 0));
		gm.transformBtn (1);
		Engine.Run (1.2f);
		Assert.Same (gm.playerRobot, gm.player);
		Assert.False (gm.playerCar.activeSelf);
		Assert.Equal (new Vector3 (5, 0, 5), gm.playerRobot.transform.position);
		Assert.Equal (90, gm.playerRobot.transform.eulerAngles.y, 2);
		Assert.Equal (1, GameConstants.activeCharacter);
	}

	[Fact]
	public void HorseAppearsAboveTheForm ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Form 2, the horse, appears at (0, 3, 0); switching on to the car turns the horse camera
		// off and the car camera on.
		gm.transformBtn (2);
		Engine.Run (1.2f);
		Assert.Equal (new Vector3 (0, 3, 0), gm.playerHorse.transform.position);
		Assert.True (gm.horseControls.activeSelf && !gm.playerControls.activeSelf && !gm.horceBtn.activeSelf);
		Assert.Same (gm.playerHorse.transform, gm.minimap.GetComponent<bl_MMCompass> ().Target);
		gm.transformBtn (3);
		Engine.Run (1.2f);
		Assert.False (gm.horseCam.activeSelf);
		Assert.True (gm.carCam.activeSelf);
	}

	[Fact]
	public void AimSetsThePoseAndTheRightHandIK ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		var animator = gm.playerRobot.GetComponent<Animator> ();
		gm.toggleRobotShoot (true);
		// One frame lets the aim pose apply: right-hand IK weight 1 at the RightHandTarget.
		// Lowering the aim clears pose and IKHandling at once, with no frame.
		Engine.Frame ();
		Assert.True (animator.GetBool ("boa"));
		Assert.Equal (1, animator.GetIKPositionWeight (AvatarIKGoal.RightHand));
		Assert.Equal (Named ("RightHandTarget").transform.position, animator.GetIKPosition (AvatarIKGoal.RightHand));
		gm.toggleRobotShoot (false);
		Assert.False (animator.GetBool ("boa") || gm.playerRobot.GetComponent<IKHandling> ().enabled);
	}

	[Fact]
	public void RocketHomesOnTheNearestTargetThenTheButtonWaitsTenSeconds ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// The first call only raises the aim (IKHandling2 on); the second fires. At 0.3 s one
		// missile exists, aimed at Enemy1; 1 s later Enemy1 is dead and the button locked; 9 s
		// more unlock it.
		gm.toggleRobotRocket (true);
		Assert.True (gm.playerRobot.GetComponent<IKHandling2> ().enabled);
		gm.toggleRobotRocket (true);
		Engine.Run (0.3f);
		Assert.Single (Engine.Active (), o => o.GetComponent<HomingMissile> () != null);
		Assert.Same (Named ("Enemy1").transform, Object.FindObjectOfType<HomingMissile> ().target);
		Engine.Run (1);
		Assert.True (Named ("Enemy1").GetComponent<EnemyAI> ().isDead);
		Assert.False (gm.missileBtn.interactable);
		Engine.Run (9);
		Assert.True (gm.missileBtn.interactable);
		Assert.False (GameConstants.isRocket);
	}

	[Fact]
	public void GrenadeExplodesThreeSecondsAfterTheThrowAndHurtsEnemiesNearby ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// The grenade exists at 0.5 s and is gone by 3.6 s, leaving a GrenadeExplosion clone;
		// Enemy3 and Enemy4 die alerted, Enemy1 survives, so two kills count.
		gm.throwGrenade ();
		Engine.Run (0.5f);
		Assert.NotNull (Object.FindObjectOfType<Grenade> ());
		Engine.Run (3.1f);
		Assert.Null (Object.FindObjectOfType<Grenade> ());
		Assert.Contains (Engine.Active (), o => o.name == "GrenadeExplosion(Clone)");
		foreach (string name in new[] { "Enemy3", "Enemy4" })
			Assert.True (Named (name).GetComponent<EnemyAI> ().isDead && Named (name).GetComponent<EnemyAI> ().playerDetected);
		Assert.False (Named ("Enemy1").GetComponent<EnemyAI> ().isDead);
		Assert.Equal (2, GameConstants.enemyDeadCount);
	}

	[Fact]
	public void SecondThrowWaitsForResetThrow ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		gm.throwGrenade ();
		Engine.Run (0.6f);
		// A throw while one is pending is ignored; after resetThrow the third call adds a second
		// grenade, counted at 1.8 s while the first has not yet exploded.
		gm.throwGrenade ();
		Engine.Run (0.6f);
		Assert.Single (Engine.Active (), o => o.GetComponent<Grenade> () != null);
		gm.resetThrow ();
		Assert.False (gm.player.GetComponent<Animator> ().GetBool ("isThrow"));
		gm.throwGrenade ();
		Engine.Run (0.6f);
		Assert.Equal (2, Engine.Active ().Count (o => o.GetComponent<Grenade> () != null));
	}

	[Fact]
	public void ForceEffectPushesTheBodiesAroundTheObjectGiven ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Centred on Enemy3 the push gives the robot positive x velocity and leaves Enemy1
		// kinematic; centred on Enemy1 it makes Enemy1 non-kinematic.
		gm.forceEffect (Named ("Enemy3"));
		Rigidbody robot = gm.playerRobot.GetComponent<Rigidbody> ();
		Assert.True (robot.velocity.x > 0);
		Assert.True (Named ("Enemy1").GetComponent<Rigidbody> ().isKinematic);
		gm.forceEffect (Named ("Enemy1"));
		Assert.False (Named ("Enemy1").GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void ReachingTheKillTargetCompletesTheLevelOnce ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Four kills meet level 1's target; within 2.1 s level 2 becomes active and unlocked, the
		// rate counter reaches 1 and time stops.
		GameConstants.enemyDeadCount = 4;
		string output = Output (() => Engine.Run (2.1f));
		Assert.True (gm.levelCompletePanel.activeSelf);
		Assert.Equal (2, GameConstants.activeLevel);
		Assert.Equal (2, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.Equal (1, GameConstants.rateUsCount);
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("Analytics: level complete 1", output);
	}

	[Fact]
	public void ZoneCompletingTheLevelAdvancesItByOne ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		Named ("StartZone").GetComponent<DestinationPoint> ().Complete ();
		Engine.Run (1);
		Assert.True (gm.levelCompletePanel.activeSelf);
		Assert.Equal (2, GameConstants.activeLevel);
	}

	[Theory]
	[InlineData (1, 4)]
	[InlineData (3, 3)]
	public void EachLevelHasItsKillTarget (int level, int target)
	{
		// Level 3 as a worked case: "0 / 3", two kills leave it running after 2.1 s, the third
		// completes it.
		GameConstants.activeLevel = level;
		var gm = Load<GamePlayManager> ("GamePlay");
		Assert.Equal ("0 / " + target, gm.kills.text);
		GameConstants.enemyDeadCount = target - 1;
		Engine.Run (2.1f);
		Assert.False (GameConstants.isLevelComplete);
		GameConstants.enemyDeadCount = target;
		Engine.Run (2.1f);
		Assert.True (GameConstants.isLevelComplete);
	}

	[Fact]
	public void NoHealthFailsTheLevelOnce ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Health 1 already fails within 0.04 s. Hiding the panel and calling GameOver again leaves
		// it hidden, so failure is handled once.
		gm.health.value = 1;
		string output = Output (() => Engine.Run (0.04f));
		Assert.True (gm.levelFailPanel.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("Analytics: level fail 1", output);
		gm.levelFailPanel.SetActive (false);
		gm.GameOver ();
		Engine.Frame ();
		Assert.False (gm.levelFailPanel.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndResumeClearsPauseCheckLater ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		gm.pauseGame ();
		Assert.True (gm.pausePanel.activeSelf && GameConstants.pauseCheck);
		Assert.Equal (0, Time.timeScale);
		gm.resumeGame ();
		Assert.False (gm.pausePanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
		// After resume pauseCheck is still set at 0.38 s and clear by 0.42 s, so it lags about 0.4
		// s.
		Engine.Run (0.38f);
		Assert.True (GameConstants.pauseCheck);
		Engine.Run (0.04f);
		Assert.False (GameConstants.pauseCheck);
	}

	[Theory]
	[InlineData ("toMainMenu", "MainMenu")]
	[InlineData ("toMainMenuWithAd", "MainMenu")]
	[InlineData ("restartGameWithAd", "GamePlay")]
	[InlineData ("gotoLevelSelection", "LevelSelection")]
	[InlineData ("toVehicleSelection", "CharacterSelection")]
	public void LeavingLoadsTheScene (string button, string scene)
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Each button is pressed from the pause state by reflection; one frame lets the load
		// happen. GamePlay brings a new manager, other scenes none, so either way it differs from
		// gm.
		gm.pauseGame ();
		typeof (GamePlayManager).GetMethod (button).Invoke (gm, null);
		Engine.Frame ();
		Assert.Equal (scene, Engine.SceneName);
		Assert.NotEqual (gm, Object.FindObjectOfType<GamePlayManager> ());
	}

	[Fact]
	public void RestartAfterAWinReplaysTheSameLevel ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		gm.restartGame ();
		Engine.Frame ();
		Assert.Equal (1, GameConstants.activeLevel);
		gm = Object.FindObjectOfType<GamePlayManager> ();
		// The win moves to level 2; closing the panel restores time, and restarting sets level 1
		// back with its 4-kill target.
		gm.LevelComplete ();
		gm.toggleComplatePanel (false);
		Assert.Equal (1, Time.timeScale);
		gm.restartGame ();
		Engine.Run (0.04f);
		Assert.Equal (1, GameConstants.activeLevel);
		Assert.Equal ("0 / 4", Object.FindObjectOfType<GamePlayManager> ().kills.text);
	}

	[Fact]
	public void RatePromptShowsEveryThirdTimeUntilRated ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// The prompt shows on every third request; RateUs opens the link and hides it, and after
		// that requests show nothing.
		gm.toggleRatePanel (true);
		gm.toggleRatePanel (true);
		Assert.False (gm.rateUsPanel.activeSelf);
		gm.toggleRatePanel (true);
		Assert.True (gm.rateUsPanel.activeSelf);
		Assert.Contains ("OpenURL: " + GameConstants.rateUsLink, Output (gm.RateUs));
		Assert.False (gm.rateUsPanel.activeSelf);
		for (int i = 0; i < 3; i++)
			gm.toggleRatePanel (true);
		Assert.False (gm.rateUsPanel.activeSelf);
	}

	[Fact]
	public void ConfirmAndUnlockPanelsOpenAndClose ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		gm.toggleConfirmPanel (true);
		Assert.True (gm.confirmPanel.activeSelf && !gm.minimap.activeSelf);
		gm.toggleConfirmPanel (false);
		gm.toggleUnlockPanel (true);
		Assert.True (gm.unlockPanel.activeSelf && !gm.confirmPanel.activeSelf);
		gm.toggleUnlockPanel (false);
		Assert.False (gm.unlockPanel.activeSelf);
	}

	[Fact]
	public void RewardedVideoSkipsTheLevelOnlyWhenFinished ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// The default result and Skipped give two messages, Admob has no video, and the level
		// stays 1; only Finished unlocks level 2 and, after a frame, loads LevelSelection.
		gm.ShowRewardedAd ();
		Assert.Equal ("No Reward At the Moment", gm.rewardText.text);
		Advertisement.nextResult = ShowResult.Skipped;
		gm.ShowRewardedAd ();
		Assert.Equal ("No Reward At the Moment Or No Internet!", gm.rewardText.text);
		Assert.Contains ("no rewarded video ready", Output (gm.showAdmobRewardedVideo));
		Assert.Equal (1, GameConstants.activeLevel);

		Advertisement.nextResult = ShowResult.Finished;
		gm.ShowRewardedAd ();
		Engine.Frame ();
		Assert.Equal (2, GameConstants.activeLevel);
		Assert.Equal (2, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.Equal ("LevelSelection", Engine.SceneName);
	}

	[Theory]
	[InlineData (59, "GreaterThanZero")]
	[InlineData (61, "GreaterThanOne")]
	[InlineData (301, "GreaterThanFive")]
	public void QuittingLogsTheMinutesPlayedInItsBand (double seconds, string band)
	{
		Load<GamePlayManager> ("GamePlay");
		// Play time is set through Engine.Now: 59 s logs GreaterThanZero, 61 s GreaterThanOne, 301
		// s GreaterThanFive.
		Engine.Now = seconds;
		Assert.Contains ("MinutesPlayed:" + band, Output (Engine.Quit));
	}

	[Fact]
	public void NextLevelUnlocksOnlyPastTheHighestUnlockedLevel ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		// Moving from level 1 to 2 raises the unlocked count to 2; with 5 unlocked, moving to 3
		// leaves 5.
		gm.nextLevel ();
		Assert.Equal (2, GameConstants.activeLevel);
		Assert.Equal (2, PlayerPrefs.GetInt (GameConstants.unlockedLevels));

		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 5);
		gm.nextLevel ();
		Assert.Equal (3, GameConstants.activeLevel);
		Assert.Equal (5, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
	}
}
