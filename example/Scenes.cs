// The scenes, built as the editor would have them: the objects each script's fields point at, one per
// role, with their components, tags, colliders and positions. MainMenu and LevelSelection have no script
// and load empty. Prefabs (missile, grenade, explosion) stay out of the scene until instantiated.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Only these three names get a builder; each load runs it after the old objects are cleared,
	/// so every visit builds fresh objects.
	/// </summary>
	public static void Register ()
	{
		Engine.AddScene ("CutScene", CutScene);
		Engine.AddScene ("CharacterSelection", Selection);
		Engine.AddScene ("GamePlay", GamePlay);
	}

	// x and z are offsets from the parent, or from the origin.
	static GameObject Obj (string name, bool active = true, GameObject parent = null, string tag = "Untagged", float x = 0, float z = 0)
	{
		var o = new GameObject (name) { tag = tag };
		// An inactive object is still built and wired into its script's fields; it stays out of
		// Engine.Active until activated.
		o.SetActive (active);
		if (parent != null)
			o.transform.parent = parent.transform;
		// The position is set after parenting: the parent's position plus the offset, with y
		// always 0. For example, RightHandTarget on the robot at the origin sits at (0.5, 0, 1).
		o.transform.position = (parent != null ? parent.transform.position : Vector3.zero) + new Vector3 (x, 0, z);
		return o;
	}

	static T Add<T> (string name, bool active = true, GameObject parent = null) where T : Component, new() => Obj (name, active, parent).AddComponent<T> ();

	/// <summary>
	/// Colliders here are spheres with a radius; trigger ones bring OnTrigger messages, solid ones
	/// OnCollision.
	/// </summary>
	static void Body (GameObject o, float radius, bool trigger = false)
	{
		var collider = o.AddComponent<Collider> ();
		collider.radius = radius;
		collider.isTrigger = trigger;
	}

	static void CutScene ()
	{
		// Only the first scene starts active; the second scene and the loading screen start
		// hidden.
		var cut = Add<CutSceneScript> ("CutScene");
		cut.firstScene = Obj ("FirstScene");
		cut.secondScene = Obj ("SecondScene", false);
		cut.loading = Obj ("Loading", false);
		cut.meteorSound = new[] { Add<AudioSource> ("MeteorSound1"), Add<AudioSource> ("MeteorSound2"), Add<AudioSource> ("MeteorSound3") };
	}

	static void Selection ()
	{
		var cs = Add<CharacterSelection> ("CharacterSelection");
		cs.btnSound = Add<AudioSource> ("ButtonSound");
		cs.loading = Obj ("Loading", false);
		cs.characters = new[] { Obj ("Character1"), Obj ("Character2", false), Obj ("Character3", false), Obj ("Character4", false) };
		cs.lockImg = Obj ("Lock", false);
		cs.selectBtn = Obj ("SelectButton");
		cs.unlockBtn = Obj ("UnlockButton", false);
		cs.confirmationPanel = Obj ("ConfirmationPanel", false);
		// The dialog is a child of the confirmation panel, so it is active in hierarchy only while
		// the panel is.
		cs.dialog = Obj ("Dialog", true, cs.confirmationPanel);
		cs.dialogTxt = Add<Text> ("DialogText", true, cs.dialog);
		cs.completionPanel = Obj ("CompletionPanel", false);
		cs.completionPanel2 = Obj ("CompletionPanel2", false);
	}

	static GameObject Player (string name, bool active)
	{
		// Every form is tagged Player, the tag PlayerDetect checks, and its Rigidbody is not
		// kinematic, so the engine moves it by its velocity each fixed step.
		GameObject form = Obj (name, active, null, "Player");
		form.AddComponent<Animator> ();
		form.AddComponent<Rigidbody> ();
		Body (form, 0.5f);
		return form;
	}

	static EnemyAI Enemy (string name, string tag, float x, float z, GamePlayManager gm)
	{
		GameObject enemy = Obj (name, true, null, tag, x, z);
		enemy.AddComponent<Animator> ();
		enemy.AddComponent<SWS.splineMove> ();
		enemy.AddComponent<UnityEngine.AI.NavMeshAgent> ();
		// Kinematic, so the engine never moves the enemy by velocity.
		enemy.AddComponent<Rigidbody> ().isKinematic = true;
		Body (enemy, 1);
		var ai = enemy.AddComponent<EnemyAI> ();
		ai.gpm = gm;
		ai.stopDistance = 5;
		ai.deathSound = enemy.AddComponent<AudioSource> ();
		ai.healthBar = Add<Slider> (name + "Health", true, enemy);
		// Both come from currentHealth as EnemyAI's field initializer leaves it, since its Awake
		// and Start have not run yet.
		ai.healthBar.maxValue = ai.currentHealth;
		ai.healthBar.value = ai.currentHealth;
		ai.muzzleFire = Add<MuzzleFire> (name + "Muzzle", true, enemy);
		ai.muzzleFire.muzzleFlash = Obj (name + "Flash", false, ai.muzzleFire.gameObject);
		var detect = Add<PlayerDetect> (name + "Detect", true, enemy);
		detect.enemyAI = ai;
		// The detection trigger sits on a child, so it never touches the enemy's own collider of
		// the same root; a radius 0.5 player meets it within 3 + 0.5 = 3.5 units.
		Body (detect.gameObject, 3, true);
		return ai;
	}

	static DestinationPoint Zone (string name, string tag, bool trigger, float x, float z, GamePlayManager gm, GameObject next = null, bool active = true)
	{
		GameObject zone = Obj (name, active, null, tag, x, z);
		Body (zone, 2, trigger);
		var point = zone.AddComponent<DestinationPoint> ();
		point.gpm = gm;
		point.nextDestination = next;
		return point;
	}

	static void GamePlay ()
	{
		Add<AudioSource> ("Music").gameObject.tag = "Music";
		Add<RewardedVideo> ("RewardedVideo");
		var gm = Add<GamePlayManager> ("GamePlayManager");
		gm.lm = gm.gameObject.AddComponent<LevelManager> ();
		gm.time = gm.gameObject.AddComponent<Timer> ();

		// The three forms: the robot is the player at the start.
		GameObject robot = gm.player = gm.playerRobot = Player ("Robot", true);
		gm.playerHorse = Player ("Horse", false);
		gm.playerCar = Player ("Car", false);
		robot.AddComponent<Invector.CharacterController.vThirdPersonController> ();
		var rightHand = robot.AddComponent<IKHandling> ();
		// Both IK scripts start disabled, so the engine neither starts them nor sends them
		// OnAnimatorIK until they are enabled.
		rightHand.enabled = false;
		rightHand.IKTarget = Obj ("RightHandTarget", true, robot, x: 0.5f, z: 1).transform;
		var leftHand = robot.AddComponent<IKHandling2> ();
		leftHand.enabled = false;
		leftHand.IKTarget = Obj ("LeftHandTarget", true, robot, x: -0.5f, z: 1).transform;
		gm.missilePOS = Obj ("MissilePosition", true, robot, z: 1);
		gm.Guns = new[] { Obj ("Gun", true, robot) };
		// A trigger three units ahead of the robot; being in the robot's hierarchy, it never
		// touches the robot's own collider.
		Body (Obj ("hitBox", true, robot, z: 3), 0.5f, true);

		gm.mainCam = Obj ("MainCamera");
		gm.listener = gm.mainCam.AddComponent<AudioListener> ();
		gm.carCam = Obj ("CarCamera", false);
		gm.carCam.AddComponent<RCC_Camera> ();
		gm.horseCam = Obj ("HorseCamera", false);
		gm.horseCam.AddComponent<RCC_Camera> ();
		gm.minimap = Obj ("Minimap");
		gm.minimap.AddComponent<bl_MiniMap> ().m_Target = robot;
		gm.minimap.AddComponent<bl_MMCompass> ().Target = robot.transform;

		gm.mainCanvas = Obj ("MainCanvas");
		gm.kills = Add<Text> ("Kills", true, gm.mainCanvas);
		gm.killbar = Obj ("KillBar", true, gm.mainCanvas);
		gm.robotBtn = Obj ("RobotButton", false, gm.mainCanvas);
		gm.horceBtn = Obj ("HorseButton", true, gm.mainCanvas);
		gm.carBtn = Obj ("CarButton", true, gm.mainCanvas);
		gm.missileBtn = Add<Button> ("MissileButton", true, gm.mainCanvas);
		gm.radialProgressBar = Obj ("RadialProgressBar", false, gm.mainCanvas);
		var ring = Add<Image> ("LoadingBar", true, gm.radialProgressBar);
		// The ring starts empty, and its RadialProgressBar parent starts inactive.
		ring.fillAmount = 0;
		gm.loadingBar = ring.gameObject;
		gm.health = Add<Slider> ("Health", true, gm.mainCanvas);
		gm.health.maxValue = 100;
		gm.health.value = 100;
		gm.rewardText = Add<Text> ("RewardText");
		gm.playerControls = Obj ("PlayerControls");
		gm.carControls = Obj ("CarControls", false);
		gm.horseControls = Obj ("HorseControls", false);
		gm.pausePanel = Obj ("PausePanel", false);
		gm.levelFailPanel = Obj ("LevelFailPanel", false);
		gm.levelCompletePanel = Obj ("LevelCompletePanel", false);
		gm.nextBtn = Obj ("NextButton", true, gm.levelCompletePanel);
		gm.confirmPanel = Obj ("ConfirmPanel", false);
		gm.rateUsPanel = Obj ("RateUsPanel", false);
		gm.unlockPanel = Obj ("UnlockPanel", false);
		gm.BtnSound = Add<AudioSource> ("ButtonSound");
		gm.crashSound = Add<AudioSource> ("CrashSound");
		gm.typeWriterSound = Add<AudioSource> ("TypeWriterSound");
		gm.arrow = new[] { Add<MyLookAt> ("GuideArrow1").gameObject, Add<MyLookAt> ("GuideArrow2").gameObject };

		// The dialog starts inactive, so DialogScript's Awake and Start wait until it is shown;
		// its OK button and objective box start hidden too.
		var dialog = gm.dialogScript = Add<DialogScript> ("Dialog", false);
		dialog.gpm = gm;
		dialog.dialogText = Add<Text> ("DialogText", true, dialog.gameObject);
		dialog.okBtn = Obj ("OkButton", false, dialog.gameObject);
		dialog.objBox = Obj ("DialogBox", false);
		dialog.objText = Add<Text> ("ObjectiveText", true, dialog.objBox);
		Add<HeartBeat> ("Heart").gpm = gm;
		var arrows = Add<DirectionArrowAnim> ("DirectionArrows");
		arrows.Arrows = new[] { Obj ("Arrow1", true, arrows.gameObject), Obj ("Arrow2", true, arrows.gameObject), Obj ("Arrow3", true, arrows.gameObject) };

		// Missiles find the "target" enemies, grenades the "Enemy" ones within their radius of the player.
		Enemy ("Enemy1", "target", 0, 12, gm);
		Enemy ("Enemy2", "target", 12, 0, gm).isSecondEnemy = true;
		// These two stand 4 units from the robot, just past the 3.5 at which it reaches their
		// detection triggers, and the target ones stand 12 away, so no enemy detects the player at
		// the start.
		Enemy ("Enemy3", "Enemy", -4, 0, gm);
		Enemy ("Enemy4", "Enemy", 0, -4, gm);

		// The runner's path ends at the garbage truck.
		GameObject runner = Obj ("Runner", true, null, "Enemy", 20, 5);
		runner.AddComponent<Animator> ();
		// The one waypoint, RunnerPath at (20, 0, 20), is the GarbageTruck's spot; splineMove
		// moves nothing until StartMove is called.
		runner.AddComponent<SWS.splineMove> ().waypoints = new[] { Obj ("RunnerPath", x: 20, z: 20).transform };
		Body (runner, 1);
		runner.AddComponent<EnemyScript> ();

		// Zones: the Start zone is made last, so the guide arrows point at it first; the Finish zone
		// opens when an objective calls for it.
		GameObject finish = Zone ("FinishZone", "Finish", true, -15, -30, gm, null, false).gameObject;
		// Stone, roller and sand zones are solid, so touching them sends OnCollision messages with
		// a Collision; the other zones are triggers and pass the Collider.
		Zone ("StoneZone", "stone", false, -30, 0, gm);
		// FinishZone, inactive at first, is the next destination of this zone and of the garbage
		// truck.
		Zone ("RollerZone", "roller", false, -30, 10, gm, finish);
		Zone ("SandZone", "sand", false, -30, 20, gm);
		Zone ("GrassZone", "Grass", true, -30, 30, gm);
		Zone ("EndZone", "End", true, -30, 40, gm);
		Zone ("StreetZone", "Street", true, -30, 50, gm).gameObject.AddComponent<MeshRenderer> ();
		Body (Obj ("Stand", true, null, "stand", -40, 50), 0.5f);
		Zone ("StartZone", "Start", true, -15, -15, gm);
		Body (Obj ("Cargo", true, null, "cargo", -40, 30), 0.5f);

		GameObject truck = Obj ("GarbageTruck", true, null, "Untagged", 20, 20);
		truck.AddComponent<Animator> ();
		// A runner at its waypoint sits inside the truck's radius 2 sphere, since its distance of
		// 0 is under 2 + 1, so the two solid colliders collide.
		Body (truck, 2);
		var gt = truck.AddComponent<GarbageTruck> ();
		gt.gpm = gm;
		gt.hooks = Obj ("Hooks", true, truck, z: 2);
		gt.truckBody = Obj ("TruckBody", true, truck);
		gt.garbage = Obj ("Garbage", true, truck);
		// The trash can, the civilian and its points are root objects, not children of the truck.
		gt.trashCan = Obj ("TrashCan", x: 23, z: 18);
		gt.nextDestination = finish;
		gt.civilian = Obj ("Civilian", x: 24, z: 20);
		gt.civilian.AddComponent<Animator> ();
		// The civilian starts at CivilianPickup; MyWayPoint walks it first to CivilianHome at (30,
		// 0, 20) and back, or with reverse set it reaches the pickup it stands on at once and then
		// walks home.
		gt.civilian.AddComponent<MyWayPoint> ().points = new[] { Obj ("CivilianHome", x: 30, z: 20).transform, Obj ("CivilianPickup", x: 24, z: 20).transform };

		// The missile is built in the scene and then made a prefab, so Engine.Objects, and so
		// Program's lookups by name, skip it; Instantiate copies its rigidbody, model, smoke and
		// explosion and points the copy's HomingMissile fields at the copies.
		GameObject missile = Obj ("Missile");
		var homing = missile.AddComponent<HomingMissile> ();
		homing.homingMissile = missile.AddComponent<Rigidbody> ();
		Body (missile, 0.5f);
		homing.missileMod = Obj ("MissileModel", true, missile);
		homing.SmokePrefab = Add<ParticleSystem> ("Smoke", true, missile);
		homing.SmokePrefab.emissionRate = 10;
		homing.explosion = Obj ("MissileExplosion", false, missile);
		homing.explosion.AddComponent<AudioSource> ();
		homing.missileClip = new AudioClip { name = "MissileClip" };
		Engine.MakePrefab (gm.missile = missile);
		var grenade = Add<Grenade> ("Grenade");
		// The explosion effect is a root object and a prefab of its own, outside the grenade's
		// hierarchy, so each grenade copy still points at this prefab.
		grenade.explosionEffect = Obj ("GrenadeExplosion");
		Engine.MakePrefab (grenade.explosionEffect);
		Engine.MakePrefab (gm.grenade = grenade.gameObject);
	}
}
