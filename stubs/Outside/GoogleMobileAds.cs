// Stand-in for the ad service (GoogleMobileAds.Api): no network; a loaded ad that is shown raises
// rewarded, then closed.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("[Ads] Initialize " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Console.WriteLine("[Ads] LoadAd " + adUnitId);
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>
        /// Both events fire inside this call, while the real ad rewards only after the user has
        /// watched the video.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[Ads] Show");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
