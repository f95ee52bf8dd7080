// Stand-in for MarcTron.Plugin (AdMob ads). An ad service is not rebuilt: an ad loads at once,
// the device shows "[ad] ..." on its screen, and a rewarded ad grants its reward when shown.
using System;
using Stubs.Device;

namespace MarcTron.Plugin.CustomEventArgs
{
    public class MTEventArgs : EventArgs
    {
        public string RewardType { get; set; }
        public int RewardAmount { get; set; }
    }
}

namespace MarcTron.Plugin
{
    using MarcTron.Plugin.CustomEventArgs;

    public interface IMTAdmob
    {
        event EventHandler OnInterstitialLoaded;
        event EventHandler OnRewardedVideoAdLoaded;
        event EventHandler<MTEventArgs> OnRewarded;
        void LoadInterstitial(string adUnit);
        void ShowInterstitial();
        void LoadRewardedVideo(string adUnit);
        void ShowRewardedVideo();
    }

    public static class CrossMTAdmob
    {
        public static bool IsSupported => true;
        public static IMTAdmob Current { get; } = new PlainAdmob();
    }

    class PlainAdmob : IMTAdmob
    {
        /// <summary>What a rewarded ad grants, in hours, as the ad unit is set up.</summary>
        public const int REWARD_AMOUNT = 12;

        public event EventHandler OnInterstitialLoaded;
        public event EventHandler OnRewardedVideoAdLoaded;
        public event EventHandler<MTEventArgs> OnRewarded;

        public void LoadInterstitial(string adUnit) => OnInterstitialLoaded?.Invoke(this, EventArgs.Empty);
        public void ShowInterstitial() => DeviceState.Show("[ad] interstitial");
        public void LoadRewardedVideo(string adUnit) => OnRewardedVideoAdLoaded?.Invoke(this, EventArgs.Empty);

        public void ShowRewardedVideo()
        {
            DeviceState.Show("[ad] rewarded video");
            OnRewarded?.Invoke(this, new MTEventArgs { RewardType = "hours", RewardAmount = REWARD_AMOUNT });
        }
    }
}
