using System;
using GoogleMobileAds.Api;

namespace ZendaRa
{
    /// <summary>
    /// Where an interstitial ad is shown.
    /// </summary>
    public enum AdsPosition
    {
        GameMiddle
    }

    /// <summary>
    /// The game's door to the ad network.
    /// </summary>
    public class PluginManager : Singleton<PluginManager>
    {
        private Action onRewarded;

        private void Awake()
        {
            RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewarded;
        }

        private void OnDestroy()
        {
            RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewarded;
        }

        /// <summary> Shows a reward video; onRewarded runs once the network reports the reward. </summary>
        public void ShowRewardAds(Action onRewarded)
        {
            this.onRewarded = onRewarded;
            RewardBasedVideoAd.Instance.Show();
        }

        public void RequestInterstitial(AdsPosition position)
        {
            new InterstitialAd(position.ToString()).LoadAd(new AdRequest());
        }

        private void HandleRewarded(object sender, Reward reward)
        {
            Action callback = onRewarded;
            onRewarded = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
