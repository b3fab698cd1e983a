// Stand-in for the Google Mobile Ads SDK (ad network): no ad is fetched; once requested, a blank
// placeholder ad counts as loaded.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Console.WriteLine("Ads: LoadAd(" + adUnitId + ")");
            loaded = true;
        }
    }
}
