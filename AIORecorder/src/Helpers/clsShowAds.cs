/*
 * Decides when to show AdMob ads through the CrossMTAdmob plugin and reacts to its load and reward
 * events. Check_And_Show_Ad is the entry point. It does nothing while clsSettings.SHOW_ADS is
 * false and starts a rewarded ad on request. Otherwise it counts calls in clsSettings, so only
 * every sixth call may start an interstitial, and only once clsFrequent's next-ad time has passed.
 * Ads are displayed later by the load event handlers, which then detach themselves.
 */
using MarcTron.Plugin;
using System;

namespace AIORecorder.Helpers
{
    public class clsShowAds
    {
        #region [ Constructors / Finalizers ]

        public clsShowAds() { }
        ~clsShowAds() { }

        #endregion [ Constructors / Finalizers ]
        #region [ Public / Private Variables ]

        const string Interstitial_Ad_Id = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        const string Rewarded_Ad_Id = "YOUR_REWARDED_AD_UNIT_ID";

        #endregion [ Public / Private Variables ]
        #region [ Public / Private Methods ]

        /// <summary>
        /// Check and Show Ads
        /// </summary>
        public bool Check_And_Show_Ad(bool blnShowRewarded = false)
        {
            bool blnAdShown = false;

            if (!clsSettings.SHOW_ADS)
                return blnAdShown;

            if (blnShowRewarded)
            {
                Show_Rewarded_Ad();
                // True here means a load was requested; the ad itself appears when the loaded
                // event fires.
                blnAdShown = true;
                return blnAdShown;
            }

            clsSettings.LOAD_COUNT_TO_SHOW_ADS++;

            // The counter lives in clsSettings and is shared, so calls 6, 12, 18 and so on
            // qualify. A qualifying call before the next-ad time shows nothing, and the next
            // chance comes six calls later.
            if (clsSettings.LOAD_COUNT_TO_SHOW_ADS % 6 == 0)
            {
                DateTime ForShowInterAdBeyondThisDate = clsFrequent.Get_Next_Ad_Date_Time();
                if (System.DateTime.Now >= ForShowInterAdBeyondThisDate)
                {
                    Show_Interstitial_Ad();
                    blnAdShown = true;
                }
            }
            return blnAdShown;
        }
        private void Show_Interstitial_Ad()
        {
            if (!CrossMTAdmob.IsSupported)
                return;

            // Removing first keeps repeated calls from attaching the handler twice; removing a
            // handler that is not attached does nothing.
            CrossMTAdmob.Current.OnInterstitialLoaded -= Current_OnInterstitialLoaded;
            CrossMTAdmob.Current.OnInterstitialLoaded += Current_OnInterstitialLoaded;

            CrossMTAdmob.Current.LoadInterstitial(Interstitial_Ad_Id);
        }
        private void Current_OnInterstitialLoaded(object sender, EventArgs e)
        {
            CrossMTAdmob.Current.ShowInterstitial();
            CrossMTAdmob.Current.OnInterstitialLoaded -= Current_OnInterstitialLoaded;
        }
        public void Show_Rewarded_Ad()
        {
            if (!CrossMTAdmob.IsSupported)
                return;

            Register_Rewarded_Events(false);
            Register_Rewarded_Events(true);

            CrossMTAdmob.Current.LoadRewardedVideo(Rewarded_Ad_Id);
        }
        private void Register_Rewarded_Events(bool blnRegister)
        {
            if (blnRegister)
            {
                CrossMTAdmob.Current.OnRewardedVideoAdLoaded += Current_OnRewardedVideoAdLoaded;
                CrossMTAdmob.Current.OnRewarded += Current_OnRewarded;
            }
            else
            {
                CrossMTAdmob.Current.OnRewardedVideoAdLoaded -= Current_OnRewardedVideoAdLoaded;
                CrossMTAdmob.Current.OnRewarded -= Current_OnRewarded;
            }
        }
        private void Current_OnRewardedVideoAdLoaded(object sender, EventArgs e)
        {
            CrossMTAdmob.Current.ShowRewardedVideo();
        }
        private void Current_OnRewarded(object sender, MarcTron.Plugin.CustomEventArgs.MTEventArgs e)
        {
            // The reward goes to clsFrequent.Add_Ads_Reward. The loaded and reward handlers are
            // then detached until the next Show_Rewarded_Ad attaches them again.
            clsFrequent.Add_Ads_Reward(e.RewardAmount);
            Register_Rewarded_Events(false);
        }

        #endregion [ Public / Private Methods ]
    }
}
