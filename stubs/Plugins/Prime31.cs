// Stand-in for the Prime31 plug-ins (namespace Prime31): their error type, and the Chartboost ad
// network's rewarded video, which here never has a video to show.
using System;

namespace Prime31
{
    public class P31Error
    {
    }

    public static class ChartboostAndroid
    {
        // Raised when a rewarded video request ends; the argument tells whether a video was shown.
        public static event Action<bool> rewardedVideoFinishedEvent;

        public static void showRewardedVideo(string location)
        {
            UnityEngine.Debug.Log("ChartboostAndroid: no rewarded video for " + location);

            if (rewardedVideoFinishedEvent != null)
            {
                rewardedVideoFinishedEvent(false);
            }
        }
    }
}
