/*
 * Holds global static state shared across scenes: the active level, progress counters, objective
 * and tool flags, and string key names with store and ad identifiers. Other scripts read and
 * change these fields directly; DestinationPoint increments parkingCount and sets snowCheck, and
 * EnemyAI increments enemyDeadCount. Static fields keep their values across scene loads, so
 * counters and flags stay as they were unless some code resets them.
 */
using UnityEngine;

public static class GameConstants
{
	#region Marketing
	public static int activeLevel = 1;

	public static int parkingCount = 0;

	public static int bombCount = 0;
	public static int rateUsCount = 0 ;
	public static int toggleAdCheck = 1;
	public static int hitCount = 0 ;
	public static int privacyCount = 0 ;
	#endregion
	#region RiderClassSelect
	public static int activeCharacter = 1;
	/// <summary>
	/// A fixed 15-entry table whose length comes from the initializer, so valid indexes run from 0
	/// to 14.
	/// </summary>
	public static int []riderCount= new int[15]{ 20,1,2,8,2,2,3,2,3,2,3,1,4,5,5};


	/// <summary>
	/// Each of these key strings equals its own field name.
	/// </summary>
	public static string unlockedLevels = "unlockedLevels";
	public static string rateUs = "rateUs";
	public static string tutorial = "tutorial";
	public static string car1 = "car1";
	public static string car2 = "car2";
	public static string car3 = "car3";
	public static string privacy = "privacy";
	public static string removeAds = "removeAds";
	public static string startCheck = "startCheck";


	public static string AdmobRewardedVideoID = "YOUR_ADMOB_ANDROID_REWARDED_AD_UNIT_ID";
	public static string AdmobIOSRewardedVideoID = "YOUR_ADMOB_IOS_REWARDED_AD_UNIT_ID";

	public static string UnityAndroidAdID = "YOUR_UNITY_ANDROID_GAME_ID";
	public static string UnityIOSAdID = "YOUR_UNITY_IOS_GAME_ID";

	public static string packageName = "com.example.robot.transformation.police.horse.simulator";
	public static string marketingPackageName = "com.example.driving.academy.parking.simulator";
	public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
	/// <summary>
	/// Static initializers run in textual order, so packageName must stay declared above the links
	/// that append it; otherwise the concatenation would see null and produce only the prefix.
	/// </summary>
	public static string rateUsLink = "https://play.google.com/store/apps/details?id=" + packageName;
	public static string marketingLink = "https://play.google.com/store/apps/details?id=" + marketingPackageName;

	public static bool isLevelComplete = false;
	public static bool isLevelFail = false;


	#endregion

	#region HoverDirft


	#endregion


	#region improved
	public static int enemyDeadCount = 0;
	public static int sandCount = 0;
	public static int bulletCount = 0;

	public static bool isAlert = false;
	public static bool grenadeCheck = false;
	public static bool isShooting = false;
	public static bool isRocket = false;
	public static bool firstObjectiveCleared = false;
	public static bool secondObjectiveCleared = false;
	public static bool thirdObjectiveCleared = false;
	public static bool pauseCheck = false;
	public static bool lastEnemyCheck = false;
	public static string entryCheck = "entryCheck";

	public static bool cutterCheck = false;
	public static bool drillerCheck = false;
	public static bool snowCheck = false;
	public static bool basketCheck = false;

	public static bool policyPanelOn = false;
	#endregion







}
