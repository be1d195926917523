using UnityEngine;
using ChartboostSDK;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class BellariaChartBoost : MonoBehaviour {

	private bool ageGate;
	private List<string> delegateHistory;
	private bool showRewardedVideo;
	private bool autocache = true;


	void Start () {
		delegateHistory = new List<string>();
        Chartboost.setShouldPauseClickForConfirmation (ageGate);

		Chartboost.setAutoCacheAds (autocache);

		Chartboost.setMediation(CBMediation.AdMob, "1.0");

		SetupDelegates ();
	}

	void OnEnable ()
	{


	}

	private void SetupDelegates() {

		// These examples show how to catch events that fire during specific Callbacks

		// Called when the SDK has been initialized
		Chartboost.didInitialize += didInitialize;

		// Called when a rewarded video failed to load
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;

		// Called when a video has been closed after user tap outside of video
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;

		// Called when a video has been closed
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;

		// Called when an ad has been clicked
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;

		// Called after an ad has finished loading
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;

		// Called before an ad is shown in order to see if the impression is allowed to show 
		// (e.g. to check if the user has opted-out of tracking)
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;

		// Called after a reward video has been viewed completely and user is eligible for reward
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;

		// Called after a video has been displayed on the screen
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
	}



	#region Callback handlers

	private void didInitialize(bool status) {
		
		// Let's cache our Rewarded video on didInit
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}

	private void didDismissRewardedVideo(CBLocation location) {

	}

	private void didCloseRewardedVideo(CBLocation location) {

	}

	private void didClickRewardedVideo(CBLocation location) {

	}

	private void didCacheRewardedVideo( CBLocation location) {

	}

	private bool shouldDisplayRewardedVideo(CBLocation location)
	{
		showRewardedVideo = true;
		return showRewardedVideo;
		// Return true if you would like to continue with the callback
		// return false if you would like to cancel this callback and implement
		// this callback somewhere in your script
	}

	private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {

	}

	private void didCompleteRewardedVideo(CBLocation location, int reward) {

		AdRewards();
		UIManagerGame.instance.UpdatePacksCounter();

		Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("AdvertisementEvent", "video_play", "ChartBoostCompleted");
	}

	private void didDisplayRewardedVideo(CBLocation location) {

	}
	#endregion

	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable () {

	}

	public void CacheVideoAd(){
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}

	/** Ad Start **/
	public void ShowVideoAd(){
		Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("AdvertisementEvent", "video_play", "click");

		if (Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			SoundManager.MusicEnabled = false;
			showRewardedVideo = true;
			Chartboost.showRewardedVideo (CBLocation.Default);
			Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("AdvertisementEvent", "video_play", "ChartBoostTry");
		}
		else
		{
			Chartboost.cacheRewardedVideo(CBLocation.Default);

			if (Advertisement.IsReady("rewardedVideo")) {
				SoundManager.MusicEnabled = false;
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show("rewardedVideo", options);

				Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("AdvertisementEvent", "video_play", "UnityAdsTry");
			}
		}
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			AdRewards();
			Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("AdvertisementEvent", "video_play", "UnityAdsCompleted");
			break;
		case ShowResult.Skipped:
			SoundManager.MusicEnabled = true;
			// this reward is not granted, since the user skipped the video.
			break;
		case ShowResult.Failed:
			SoundManager.MusicEnabled = true;
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	/** Ad End **/

    public void OnDestroy()
    {
        // Remove event handlers
        Chartboost.didInitialize -= didInitialize;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
    }

    private void AdRewards()
    {
        SoundManager.MusicEnabled = true;
        PlayerProgression.LastPacketSession = System.DateTime.MinValue;
        UIManagerGame.instance.UpdatePacksCounter();
        GameManager.AdWatchedGiveMoreBoosters = true;
        UIManagerGame.instance.IANotification.GetComponent<InAppNotification>().ShowInAppNotification(3);
    }

}
