// Stand-in for the Google Mobile Ads Unity plugin (an ad network; not rebuilt, no real ad): a reward video
// that reports its reward as soon as it is shown, and an interstitial that only logs that it loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void Show()
        {
            Debug.Log("ad: reward video shown");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Debug.Log("ad: interstitial loaded (" + adUnitId + ")"); }
    }
}
