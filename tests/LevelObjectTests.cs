/*
 * Tests of the level's scene objects, each run in the GamePlay scene with the level chosen first
 * through Level, which sets GameConstants.activeLevel before loading. Objects are found by name
 * with Named and Get; a test moves the player or an object into a zone or calls a script directly,
 * runs the scene for chosen seconds, then checks flags, counters, positions and panels. Spans sit
 * just before and after each timed step, bounding when it happens.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelObjectTests : SceneTest
{
	static GamePlayManager Level (int level)
	{
		GameConstants.activeLevel = level;
		return Load<GamePlayManager> ("GamePlay");
	}

	static T Get<T> (string name) => Named (name).GetComponent<T> ();

	[Fact]
	public void DialogBoxHidesTheControlsUntilClosed ()
	{
		var gm = Level (1);
		// An open dialog box hides the main canvas, player controls and minimap; closing it brings
		// all three back.
		gm.dialogScript.showDialogBox ("Go");
		Assert.Equal ("Go", gm.dialogScript.objText.text);
		Assert.True (gm.dialogScript.objBox.activeSelf);
		Assert.False (gm.mainCanvas.activeSelf || gm.playerControls.activeSelf || gm.minimap.activeSelf);
		gm.dialogScript.hideDialogBox ();
		Assert.False (gm.dialogScript.objBox.activeSelf);
		Assert.True (gm.mainCanvas.activeSelf && gm.playerControls.activeSelf && gm.minimap.activeSelf);
	}

	[Fact]
	public void ObjectiveBoxTypesLetterByLetterThenShowsOk ()
	{
		var gm = Level (1);
		DialogScript dialog = gm.dialogScript;
		// A leading space and the first letter appear at once, two more by 0.3 s and the rest by
		// 0.75 s, when OK shows and the typing sound stops. After hideObjBox the box and canvas
		// are hidden at 1.4 s and all controls back by 1.6 s.
		dialog.showObjectiveBox ("Drive");
		Assert.Equal (" D", dialog.dialogText.text);
		Assert.True (gm.typeWriterSound.isPlaying);
		Engine.Run (0.3f);
		Assert.Equal (" Dri", dialog.dialogText.text);
		Assert.False (dialog.okBtn.activeSelf);
		Engine.Run (0.45f);
		Assert.Equal (" Drive", dialog.dialogText.text);
		Assert.True (dialog.okBtn.activeSelf);
		Assert.False (gm.typeWriterSound.isPlaying);

		dialog.hideObjBox ();
		Engine.Run (1.4f);
		Assert.False (dialog.gameObject.activeSelf || gm.mainCanvas.activeSelf);
		Engine.Run (0.2f);
		Assert.True (gm.mainCanvas.activeSelf && gm.playerControls.activeSelf && gm.minimap.activeSelf);
	}

	[Fact]
	public void DirectionArrowsLightInTurn ()
	{
		Level (1);
		GameObject[] arrows = Get<DirectionArrowAnim> ("DirectionArrows").Arrows;
		// Exactly one of three arrows is lit, moving on every 0.7 s and wrapping from the third to
		// the first.
		foreach (int lit in new[] { 0, 1, 2, 0 }) {
			for (int i = 0; i < 3; i++)
				Assert.Equal (i == lit, arrows[i].activeSelf);
			Engine.Run (0.7f);
		}
	}

	[Fact]
	public void HeartBeatsFasterAsHealthFalls ()
	{
		var gm = Level (1);
		var health = gm.playerRobot.GetComponent<Invector.CharacterController.vThirdPersonController> ();
		var heart = Get<HeartBeat> ("Heart");
		// After a frame, health 90 gives beat speed 1, 70 gives 1.6, 50 gives 2.1, 30 and 10 both
		// 3.1; the heart's x scale then follows PingPong of time times 3.1.
		foreach (var (value, speed) in new[] { (90f, 1f), (70f, 1.6f), (50f, 2.1f), (30f, 3.1f), (10f, 3.1f) }) {
			health.currentHealth = value;
			Engine.Frame ();
			Assert.Equal (speed, heart.speed);
		}
		Assert.Equal (Mathf.PingPong (Time.time * 3.1f, 1), heart.transform.localScale.x, 4);
	}

	[Fact]
	public void EnemyDetectsChasesAndFiresWhenClose ()
	{
		var gm = Level (1);
		var enemy = Get<EnemyAI> ("Enemy3");
		// The player starts out of range; 2 units from Enemy3 it is detected within 0.06 s, the
		// spline stops, the agent heads for the player and Enemy3Flash shows. At (5, 0, 0) flash
		// and isClose are off.
		Engine.Run (0.1f);
		Assert.False (enemy.playerDetected);
		gm.player.transform.position = Named ("Enemy3").transform.position + new Vector3 (2, 0, 0);
		Engine.Run (0.06f);
		Assert.True (enemy.playerDetected && enemy.GetComponent<Animator> ().GetBool ("playerDetected"));
		Assert.False (enemy.GetComponent<SWS.splineMove> ().enabled);
		Assert.Equal (gm.player.transform.position, enemy.GetComponent<UnityEngine.AI.NavMeshAgent> ().destination);
		Assert.True (Named ("Enemy3Flash").activeSelf);
		gm.player.transform.position = new Vector3 (5, 0, 0);
		Engine.Run (0.06f);
		Assert.False (Named ("Enemy3Flash").activeSelf || enemy.GetComponent<Animator> ().GetBool ("isClose"));
	}

	[Fact]
	public void HitBoxHurtsAndAlertsTheEnemy ()
	{
		Level (1);
		var enemy = Get<EnemyAI> ("Enemy1");
		// One 0.04 s step with the hit box on Enemy1 both alerts and kills it.
		Named ("hitBox").transform.position = enemy.transform.position;
		Engine.Run (0.04f);
		Assert.True (enemy.playerDetected);
		Assert.True (enemy.isDead);
		Assert.Equal (0, enemy.healthBar.value);
	}

	[Fact]
	public void SecondEnemyStandsTwoSecondsThenCrouchesThree ()
	{
		var gm = Level (1);
		var flash = Named ("Enemy2Flash");
		gm.player.transform.position = Named ("Enemy2").transform.position;
		// Enemy2's flash is on at 0.1 s, off with a crouch at 2.1 s, and on again by 5.1 s.
		Engine.Run (0.1f);
		Assert.True (flash.activeSelf);
		Engine.Run (2);
		Assert.False (flash.activeSelf);
		Assert.True (Get<Animator> ("Enemy2").GetBool ("isCrouch"));
		Engine.Run (3);
		Assert.True (flash.activeSelf);
	}

	[Fact]
	public void EnemyDiesOnceCountsAKillSinksAndIsDestroyed ()
	{
		Level (1);
		var enemy = Get<EnemyAI> ("Enemy1");
		// 2 damage leaves 1, so the third point kills and the fourth is ignored, counting one
		// kill. The detector is off within 0.1 s, the body below y 0 by 3.6 s and destroyed by 6.6
		// s, so it compares equal to null.
		enemy.Damage (2);
		Assert.Equal (1, enemy.healthBar.value);
		Assert.False (enemy.isDead);
		enemy.Damage (1);
		enemy.Damage (1);
		Assert.True (enemy.isDead);
		Assert.Equal (0, enemy.healthBar.value);
		Assert.Equal (1, GameConstants.enemyDeadCount);
		Engine.Run (0.1f);
		Assert.False (Get<PlayerDetect> ("Enemy1Detect").enabled);
		Engine.Run (3.5f);
		Assert.True (enemy.transform.position.y < 0);
		Engine.Run (3);
		Assert.True (enemy == null);
	}

	[Fact]
	public void AlertedRunnerRunsOnLevelOneAndHittingTheTruckCostsThreeSeconds ()
	{
		var gm = Level (1);
		var runner = Get<EnemyScript> ("Runner");
		Vector3 start = runner.transform.position;
		GameConstants.isAlert = true;
		Engine.Run (3);
		Assert.True (runner.GetComponent<Animator> ().GetBool ("isRun"));
		Assert.NotEqual (start, runner.transform.position);
		// Of the 180 s timer, 3 s of play plus 3.02 s more are gone, the extra the name ties to
		// hitting the truck; two decimals.
		Assert.Equal (180 - 3 - 3.02f, gm.time.timeLeft, 2);
		runner.Death ();
		Assert.Equal (1, GameConstants.enemyDeadCount);
	}

	[Fact]
	public void AlertedRunnerOnLevelTwoOnlySpeedsUp ()
	{
		Level (2);
		var runner = Get<EnemyScript> ("Runner");
		Vector3 start = runner.transform.position;
		GameConstants.isAlert = true;
		// On level 2 the alert only raises spline speed to 3; after 1 s the runner has not moved.
		Engine.Run (1);
		Assert.Equal (3, runner.GetComponent<SWS.splineMove> ().speed);
		Assert.Equal (start, runner.transform.position);
	}

	[Fact]
	public void GarbageRunDropsFadesReturnsAndCompletesLevelOne ()
	{
		var gm = Level (1);
		var truck = Get<GarbageTruck> ("GarbageTruck");
		// The can hangs from the hooks; the drop starts by 7 s, the fade is full by 14.1 s, by
		// 15.4 s can and garbage are hidden, the can is back on the truck and the player not
		// kinematic, and the level completes by 16.9 s.
		truck.pickUpGarbage ();
		Assert.Same (truck.hooks.transform, truck.trashCan.transform.parent);
		Engine.Run (7);
		Assert.True (truck.GetComponent<Animator> ().GetBool ("isDrop"));
		Engine.Run (7.1f);
		Assert.Equal (1, iTween.cameraFade);
		Engine.Run (1.3f);
		Assert.False (truck.trashCan.activeSelf || truck.garbage.activeSelf);
		Assert.Same (truck.transform, truck.trashCan.transform.parent);
		Assert.False (gm.player.GetComponent<Rigidbody> ().isKinematic);
		Engine.Run (1.5f);
		Assert.True (gm.levelCompletePanel.activeSelf);
		Assert.Equal (2, GameConstants.activeLevel);
	}

	[Theory]
	[InlineData (2, false)]
	[InlineData (4, true)]
	public void GarbageRunOnLaterLevels (int level, bool twoDrops)
	{
		var gm = Level (level);
		var truck = Get<GarbageTruck> ("GarbageTruck");
		// Each run gets 17 s. On level 4 the first reveals the next destination and clears the
		// first objective, the second completes; on level 2 neither happens.
		truck.pickUpGarbage ();
		Engine.Run (17);
		Assert.False (gm.levelCompletePanel.activeSelf);
		Assert.Equal (twoDrops, truck.nextDestination.activeSelf && GameConstants.firstObjectiveCleared);
		truck.pickUpGarbage ();
		Engine.Run (17);
		Assert.Equal (twoDrops, gm.levelCompletePanel.activeSelf);
	}

	[Fact]
	public void TimerRunningOutFailsTheLevel ()
	{
		var gm = Level (1);
		// With 0.5 s left the level runs at 0.46 s and has failed by 0.56 s.
		gm.time.timeLeft = 0.5f;
		Engine.Run (0.46f);
		Assert.False (gm.levelFailPanel.activeSelf);
		Engine.Run (0.1f);
		Assert.True (gm.levelFailPanel.activeSelf);
	}

	[Fact]
	public void CivilianWalksBackAndIsHidden ()
	{
		Level (1);
		var truck = Get<GarbageTruck> ("GarbageTruck");
		// The civilian reaches CivilianHome within 4 s and is hidden by 5.1 s.
		truck.CivilianReturn ();
		Engine.Run (4);
		Assert.Equal (Named ("CivilianHome").transform.position, truck.civilian.transform.position);
		Assert.True (truck.civilian.activeSelf);
		Engine.Run (1.1f);
		Assert.False (truck.civilian.activeSelf);
		truck.Fail ();
		Assert.True (Named ("LevelFailPanel").activeSelf);
	}

	[Fact]
	public void GuideArrowsPointAtTheActiveZone ()
	{
		var gm = Level (1);
		// After a frame the first arrow's yaw is 225°; once FinishZone is active the second arrow
		// targets it within 0.04 s.
		Engine.Frame ();
		Assert.Equal (225, gm.arrow[0].transform.eulerAngles.y, 2);
		Named ("FinishZone").SetActive (true);
		Engine.Run (0.04f);
		Assert.Same (Named ("FinishZone").transform, gm.arrow[1].GetComponent<MyLookAt> ().target);
	}

	[Fact]
	public void StandingTenSecondsInTheStartZoneCompletesLevelOneAndLeavingResets ()
	{
		var gm = Level (1);
		Image ring = gm.loadingBar.GetComponent<Image> ();
		gm.player.transform.position = Named ("StartZone").transform.position;
		// The ring fills over about 10 s, half at 5 s to one decimal. Leaving for a frame empties
		// and hides it; back in, the level is not complete at 10.1 s but is by 11.4 s.
		Engine.Run (5);
		Assert.True (gm.radialProgressBar.activeSelf);
		Assert.Equal (0.5f, ring.fillAmount, 1);
		gm.player.transform.position = Vector3.zero;
		Engine.Frame ();
		Assert.Equal (0, ring.fillAmount);
		Assert.False (gm.radialProgressBar.activeSelf);
		gm.player.transform.position = Named ("StartZone").transform.position;
		Engine.Run (10.1f);
		Assert.False (gm.levelCompletePanel.activeSelf);
		Engine.Run (1.3f);
		Assert.True (gm.levelCompletePanel.activeSelf);
	}

	[Theory]
	[InlineData (2, "Now Drive the Dump Truck and then Drop Stone Gravel to Old Road")]
	[InlineData (4, "Now Dump All the Stone Gravel on the Destroyed Road")]
	public void StartZoneShowsTheLevelsDialog (int level, string text)
	{
		var gm = Level (level);
		// On levels 2 and 4 a filled start zone shows the level's dialog instead of completing;
		// only level 4 clears the first objective.
		gm.player.transform.position = Named ("StartZone").transform.position;
		Engine.Run (11.5f);
		Assert.Equal (text, gm.dialogScript.objText.text);
		Assert.Equal (level == 4, GameConstants.firstObjectiveCleared);
		Assert.False (gm.levelCompletePanel.activeSelf);
	}

	[Theory]
	[InlineData ("FinishZone", 1, true)]
	[InlineData ("EndZone", 3, true)]
	[InlineData ("EndZone", 1, false)]
	public void FinishAndEndZonesFillThenComplete (string zone, int level, bool completes)
	{
		var gm = Level (level);
		// EndZone completes level 3 within 11.5 s but not level 1.
		Named (zone).SetActive (true);
		gm.player.transform.position = Named (zone).transform.position;
		Engine.Run (11.5f);
		Assert.Equal (completes, gm.levelCompletePanel.activeSelf);
	}

	[Theory]
	[InlineData ("StoneZone")]
	[InlineData ("RollerZone")]
	public void TwoSecondsOnStoneOrRollerCountsAParking (string zone)
	{
		var gm = Level (1);
		// 1.7 s in the zone counts nothing; 1.9 s counts one parking and removes the zone, and
		// only the roller zone activates FinishZone.
		gm.player.transform.position = Named (zone).transform.position;
		Engine.Run (1.7f);
		Assert.Equal (0, GameConstants.parkingCount);
		Engine.Run (0.2f);
		Assert.Equal (1, GameConstants.parkingCount);
		Assert.DoesNotContain (Engine.Active (), o => o.name == zone);
		Assert.Equal (zone == "RollerZone", Named ("FinishZone").activeSelf);
	}

	[Fact]
	public void StandInTheStreetCountsOnceOnLevelFour ()
	{
		Level (4);
		GameObject stand = Named ("Stand");
		Vector3 start = stand.transform.position;
		// The Stand, not the player, enters the street zone twice, yet one parking is counted.
		for (int i = 0; i < 2; i++) {
			stand.transform.position = Named ("StreetZone").transform.position;
			Engine.Run (0.04f);
			stand.transform.position = start;
			Engine.Run (0.04f);
		}
		Assert.Equal (1, GameConstants.parkingCount);
	}

	[Fact]
	public void SandAndGrassContacts ()
	{
		var gm = Level (1);
		// The sand zone sets snowCheck and is removed on first contact; the player on grass is
		// harmless, but Cargo there fails the level.
		gm.player.transform.position = Named ("SandZone").transform.position;
		Engine.Run (0.04f);
		Assert.True (GameConstants.snowCheck);
		Assert.DoesNotContain (Engine.Active (), o => o.name == "SandZone");

		gm.player.transform.position = Named ("GrassZone").transform.position;
		Engine.Run (0.1f);
		Assert.False (gm.levelFailPanel.activeSelf);
		Named ("Cargo").transform.position = Named ("GrassZone").transform.position;
		Engine.Run (0.04f);
		Assert.True (gm.levelFailPanel.activeSelf);
	}
}
