/*
 * Wraps the shared rewarded-video instance: one method asks whether an ad is loaded, the other
 * requests an ad with a plain request for the fixed unit id.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Preloads the rewarded video.
/// </summary>
public class GoogleMobileAdsScript : MonoBehaviour
{
    const string REWARD_AD_UNIT_ID = "YOUR_REWARD_AD_UNIT_ID";

    public bool RewardAdIsLoaded()
    {
        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    public void RequestRewardBasedVideo()
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), REWARD_AD_UNIT_ID);
    }
}
