// Stands in for the ad network: it "plays" a rewarded video or an interstitial by logging it,
// and reports a rewarded video as watched to the end.
using UnityEngine;

public static class AdService
{
    public static void ShowRewardedVideo(System.Action onWatched)
    {
        Debug.Log("Ad: rewarded video played");
        if (onWatched != null)
        {
            onWatched();
        }
    }

    public static void ShowInterstitial()
    {
        Debug.Log("Ad: interstitial shown");
    }
}
