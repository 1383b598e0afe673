// Stand-ins for the ad services: Unity Ads (UnityEngine.Advertisements), the project's ad wrapper
// TsAdsManager (AdMob, Unity Ads and Chartboost interstitials) and RewardedVideo (AdMob rewarded video).
// There is no ad network here: no ad is ever ready, shown or rewarded. Only a test's own call
// (Advertisement.nextResult, internal to the tests) can make a rewarded ad ready and finish it.
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static ShowResult? nextResult;

		public static void Initialize (string gameId) => Debug.Log ("Ads: no ad network for " + gameId);

		public static bool IsReady (string placementId) => nextResult != null;

		public static void Show (string placementId, ShowOptions options)
		{
			ShowResult result = nextResult ?? ShowResult.Failed;
			nextResult = null;
			options.resultCallback (result);
		}
	}
}

public static class TsAdsManager
{
	public static void InitializeAdmobInterstitial () => Debug.Log ("Ads: no interstitial to load");
	public static void ShowAdmobInterstitial () => Debug.Log ("Ads: no interstitial ready");
	public static void ShowUnityAd () => Debug.Log ("Ads: no Unity ad ready");
	public static void ShowChartboost () => Debug.Log ("Ads: no Chartboost ad ready");
}

public class RewardedVideo : MonoBehaviour
{
	public void RequestRewardBasedVideo () => Debug.Log ("Ads: no rewarded video to load");
	public void showAdmobRewardedVideo () => Debug.Log ("Ads: no rewarded video ready");
}
