// Stand-ins for the ad, achievement, share and store services: each prints what it was asked and does
// nothing else. The store never takes a payment: every purchase answers "not paid" and grants nothing.
using UnityEngine;

public class AdsManager {
	public static AdsManager Instance = new AdsManager ();

	public void showBanner () { Debug.Log ("AdsManager: showBanner"); }
	public void hideBanner () { Debug.Log ("AdsManager: hideBanner"); }
	public void showHeyzap () { Debug.Log ("AdsManager: showHeyzap"); }
	public void ShowInterstitail () { Debug.Log ("AdsManager: ShowInterstitail"); }
	public void showUnityAdmob () { Debug.Log ("AdsManager: showUnityAdmob"); }
	public void ShowRewardedUnityADS () { Debug.Log ("AdsManager: ShowRewardedUnityADS"); }
}

public static class playServicesScript {
	public static void UnlockAchievement (string id) { Debug.Log ("playServicesScript: UnlockAchievement " + id); }
	public static void IncrementAchievement (string id, int steps) { Debug.Log ("playServicesScript: IncrementAchievement " + id + " " + steps); }
	public static void AddScoreToLeaderboard (string id, long score) { Debug.Log ("playServicesScript: AddScoreToLeaderboard " + id + " " + score); }
}

public static class SocialNetworks {
	public static void ShareURL (string title, string url) { Debug.Log ("SocialNetworks: ShareURL " + title + " " + url); }
}

public class PurchaseHandler {
	public static PurchaseHandler instance = new PurchaseHandler ();

	public void Purchase (string id) { Debug.Log ("PurchaseHandler: Purchase " + id + ": not paid"); }
}
