/*
 * Keeps a single AdService wrapper alive across scene loads. Rewarded videos forward to the
 * caller's callback, and interstitials are skipped once the player owns ad removal.
 */
using UnityEngine;

/// <summary>
/// 광고 (AdService). 보상형 영상을 끝까지 보면 콜백 실행.
/// </summary>
public class ADManager : MonoBehaviour
{
    private static ADManager sInstance;

    public static ADManager Instance
    {
        get
        {
            // Creates a host object when first needed; AddComponent runs Awake, which already
            // claims sInstance before this assignment.
            if (sInstance == null)
            {
                GameObject gameObj = new GameObject("@ADManager");
                sInstance = gameObj.AddComponent<ADManager>();
            }
            return sInstance;
        }
    }

    private void Awake()
    {
        // A second copy loaded with a scene destroys itself, so only the first instance stays.
        if (sInstance == null || sInstance == this)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowRewardedVideo(System.Action onRewarded)
    {
        AdService.ShowRewardedVideo(() =>
        {
            if (onRewarded != null)
            {
                onRewarded();
            }
        });
    }

    /// <summary>
    /// 광고 제거를 구매했으면 보여주지 않음
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (PlayerInfo.Instance.myData.isRemoveADS)
        {
            return;
        }

        AdService.ShowInterstitial();
    }
}
