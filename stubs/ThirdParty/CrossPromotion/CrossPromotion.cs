// Stands in for the cross-promotion ad SDK (namespace Percent): logs the ad it would show.
using UnityEngine;

namespace Percent
{
    public static class CrossPromotion
    {
        public static void showAds()
        {
            Debug.Log("[ads] cross-promotion interstitial shown");
        }
    }
}
