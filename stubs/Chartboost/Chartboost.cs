// Stand-in for the Chartboost ad service's Unity SDK (ChartboostSDK.Chartboost): no ad is shown, nothing is paid.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        // Raised by nothing here: the SDK has no start-up, and no video fails to load, is dismissed or is clicked.
#pragma warning disable 0067
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
#pragma warning restore 0067

        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;

        /// <summary>
        /// The locations that have a rewarded video cached.
        /// </summary>
        private static List<CBLocation> cachedRewardedVideos = new List<CBLocation>();

        /// <summary>
        /// Nothing is clicked here, so there is nothing to confirm.
        /// </summary>
        public static void setShouldPauseClickForConfirmation(bool shouldPause)
        {
        }

        /// <summary>
        /// A video is cached only when asked for here.
        /// </summary>
        public static void setAutoCacheAds(bool autoCacheAds)
        {
        }

        /// <summary>
        /// No mediation here.
        /// </summary>
        public static void setMediation(CBMediation mediator, string version)
        {
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            if (!cachedRewardedVideos.Contains(location))
            {
                cachedRewardedVideos.Add(location);
            }
            if (didCacheRewardedVideo != null)
            {
                didCacheRewardedVideo(location);
            }
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return cachedRewardedVideos.Contains(location);
        }

        /// <summary>
        /// Shows the location's cached video, when shouldDisplayRewardedVideo agrees: displayed, watched
        /// to the end and closed at once. The video is used up.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            if (!cachedRewardedVideos.Contains(location))
            {
                return;
            }
            if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
            {
                return;
            }
            cachedRewardedVideos.Remove(location);

            if (didDisplayRewardedVideo != null)
            {
                didDisplayRewardedVideo(location);
            }
            if (didCompleteRewardedVideo != null)
            {
                // No reward amounts are set up here: one.
                didCompleteRewardedVideo(location, 1);
            }
            if (didCloseRewardedVideo != null)
            {
                didCloseRewardedVideo(location);
            }
        }
    }
}
