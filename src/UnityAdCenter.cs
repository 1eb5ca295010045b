using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;

/// <summary>
/// Persistent singleton around the Unity Monetization API. Start initializes it with the Android ID
/// from GameConfig, so GameConfig's Awake must already have run. ShowAd and ShowRewardVideoAd each
/// start a coroutine that waits until its placement is ready and then shows it. Only the rewarded
/// ad passes a callback, which logs when the video finished.
/// </summary>
public class UnityAdCenter : MonoBehaviour {

	public static UnityAdCenter instance; 

	public string placementId = "video";
	public string placementRewardVideoId = "rewardedVideo";

	bool testMode = false;

	private void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	private void Start () {
		Monetization.Initialize(GameConfig.instance.unityAndroidID, testMode);
		Debug.Log("Ad Center with " + GameConfig.instance.unityAndroidID+" with Test Mode "+ testMode);
	}

	private void Update () {
		
	}

	public void ShowAd()
	{
		StartCoroutine(ShowAdWhenReady());
		// StartCoroutine runs up to the first yield at once, so if the placement is ready the ad
		// has already been shown before this log line runs.
		if (IsVideoAdReady()) Debug.Log("Show Ad form Unity Ad Center");
	}
	public bool IsVideoAdReady()
	{
		return Monetization.IsReady(placementId);
	}
	IEnumerator ShowAdWhenReady() {
         // Waits 0.25 seconds of scaled time per check, so while Time.timeScale is 0 the wait
         // never ends.
         while (!Monetization.IsReady(placementId))
         {
             yield return new WaitForSeconds(0.25f);
         }

         var ad = Monetization.GetPlacementContent (placementId) as ShowAdPlacementContent;

         if (ad != null) {
 	        ad.Show();
         }
     }
     

     public void ShowRewardVideoAd() {
     	StartCoroutine (WaitForAd ());
     }
     IEnumerator WaitForAd() {
         // Checks once per frame and does not depend on timeScale.
         while (!Monetization.IsReady (placementRewardVideoId)) {
             yield return null;
         }

         var ad = Monetization.GetPlacementContent (placementRewardVideoId) as ShowAdPlacementContent;
 
         if (ad != null)
         {
             ad.Show(AdFinished);
         }
     }

     void AdFinished(ShowResult result) 
     {
         if (result == ShowResult.Finished) {
             Debug.Log ("Ad finish and get more Hint");
         }
     }
}
