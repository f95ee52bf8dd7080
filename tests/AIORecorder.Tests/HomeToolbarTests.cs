using System;
using System.IO;
using System.Linq;
using AIORecorder.Helpers;
using AIORecorder.ResX;
using Stubs.Device;
using Stubs.Launcher;
using Xunit;

namespace AIORecorder.Tests
{
    [Collection("device")]
    public class HomeToolbarTests
    {
        /// <summary>
        /// This is the store address that both the share text and the rate fallback must carry.
        /// </summary>
        const string STORE_LINK = "https://play.google.com/store/apps/details?id=in.mirenor.aior";

        #region The jobs, from the start

        [Fact]
        public void Share_App_Shares_The_Text_With_The_Store_Link()
        {
            string strScreen = TestDevice.Launch().Do("tap " + AppResource.ShareApp);
            // The chooser has an empty title, and the text is the share text, a space, then the
            // store address.
            Assert.Contains("shown: chooser \"\": android.intent.action.SEND type=text/plain TEXT=" + clsResources.Current.ShareAppText + " " + STORE_LINK, strScreen);
        }

        [Fact]
        public void Rate_App_Opens_The_Web_Store_When_No_Store_App_Is_Installed()
        {
            // The device has no store app, so rating falls back to opening the web page.
            string strScreen = TestDevice.Launch().Do("tap " + AppResource.RateApp);
            Assert.Contains("shown: android.intent.action.VIEW data=" + STORE_LINK, strScreen);
        }

        [Fact]
        public void Email_Support_Goes_To_Support_With_Both_Log_Files()
        {
            var phone = TestDevice.Launch();
            // false is the current log and true is the old one. Both must be attached, the current
            // one first.
            File.WriteAllText(clsFrequent.Get_Log_File_Path(false), "new");
            File.WriteAllText(clsFrequent.Get_Log_File_Path(true), "old");
            phone.Do("tap About");
            string strScreen = phone.Do("tap btnEmailSupport");
            // The attachments are paths in the data cache folder, not the log paths themselves.
            string strCache = DeviceState.Sub("data", "cache");
            Assert.Contains("shown: android.intent.action.SEND_MULTIPLE type=message/rfc822 EMAIL=support@example.com SUBJECT=" + AppResource.MsgAppSupport + " TEXT=" + AppResource.MsgDefaultSupportText
                + " STREAM=" + Path.Combine(strCache, "aior.log") + ";" + Path.Combine(strCache, "aior.old.log"), strScreen);
        }

        [Fact]
        public void Log_File_Shows_The_Log_And_Clear_Empties_It()
        {
            var phone = TestDevice.Launch();
            phone.Do("tap Settings");
            phone.Do("tap " + AppResource.Save);
            string strLog = clsFrequent.Get_Log_File_Path(false);
            // Saving writes its log line in the background, so the test waits up to 5 s for the
            // file to have content.
            for (int i = 0; i < 50 && !(File.Exists(strLog) && File.ReadAllText(strLog).Length > 0); i++) phone.Wait(0.1);
            phone.Do("back");

            // The log is shown as HTML, with <br> between entries.
            Assert.Contains("<br>" + AppResource.MsgSuccessfullySaved + "<br>", phone.Do("tap " + AppResource.LogFile));
            Assert.Contains("dialog: All-In-One Recorder: " + AppResource.MsgQnClearLog, phone.Do("tap " + AppResource.Clear));
            string strScreen = phone.Do("tap " + AppResource.Yes);
            // Clearing empties the log file but leaves it in place.
            Assert.Equal("", File.ReadAllText(strLog));
            Assert.DoesNotContain(AppResource.MsgSuccessfullySaved, strScreen);
        }

        [Fact]
        public void Privacy_Shows_The_Privacy_Statement()
        {
            string strScreen = TestDevice.Launch().Do("tap " + AppResource.Privacy);
            Assert.Contains("webView: web file:///android_asset/aior_privacy.html", strScreen);
            Assert.Contains("The app sends nothing anywhere", strScreen);
        }

        [Fact]
        public void About_Shows_The_Installed_Version_And_Its_Buttons()
        {
            string strScreen = TestDevice.Launch().Do("tap About");
            Assert.Contains("lblVersion: Version: " + Xamarin.Essentials.AppInfo.Version + "\n", strScreen);
            Assert.Contains("[btnShareApp: " + AppResource.ShareApp + "]\n  [btnRateApp: " + AppResource.RateApp + "]\n  [btnEmailSupport: " + AppResource.EmailSupport + "]", strScreen);
        }

        [Fact]
        public void Rewarded_Ad_Adds_Its_Credit_To_The_Next_Question()
        {
            var phone = TestDevice.Launch();
            Assert.Contains("0 Days, 0 Hours, 0 Minutes", phone.Do("tap " + AppResource.RewardedAd));
            Assert.Contains("shown: [ad] rewarded video", phone.Do("tap " + AppResource.Yes));
            // The reward adds 12 hours. Minutes drop their seconds, so the time that has already
            // passed shows as 11 h 59 min.
            Assert.Contains("0 Days, 11 Hours, 59 Minutes", phone.Do("tap " + AppResource.RewardedAd));
        }

        [Fact]
        public void Back_On_Home_Within_The_First_Minute_Leaves_Without_The_Review_Prompt()
        {
            // Every setting the prompt asks for is met; only the minute on the page is not.
            TestDevice.New();
            // Every setting the review prompt needs is already met before the start.
            clsSettings.APP_RUN_COUNT = 3;
            clsSettings.FILE_PLAY_COUNT = 5;
            clsSettings.APP_REVIEW_LATER = true;
            var phone = new Phone();
            phone.Start();

            string strScreen = phone.Do("back");
            Assert.StartsWith("(home screen: the app is not in front)", strScreen);
            Assert.DoesNotContain("dialog:", strScreen);
            Assert.True(clsSettings.APP_REVIEW_LATER);
        }

        #endregion

        #region The rules they rest on

        [Fact]
        public void Credited_Time_Drops_Seconds_And_Never_Goes_Negative()
        {
            TestDevice.New();
            // 1 day, 2 h, 5 min and 40 s shows as 5 minutes, not 6, because seconds are cut off
            // rather than rounded.
            clsSettings.NEXT_AD_DATE_TIME = DateTime.Now.Add(new TimeSpan(1, 2, 5, 40)).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.Equal("1 Days, 2 Hours, 5 Minutes", clsFrequent.Get_Ads_Current_Credited_Time());
            // A time already in the past shows as zero, never as a negative value.
            clsSettings.NEXT_AD_DATE_TIME = DateTime.Now.AddHours(-5).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.Equal("0 Days, 0 Hours, 0 Minutes", clsFrequent.Get_Ads_Current_Credited_Time());
        }

        [Fact]
        public void A_Reward_Adds_To_The_Credit_Still_Left()
        {
            TestDevice.New();
            clsSettings.NEXT_AD_DATE_TIME = DateTime.Now.AddHours(3).ToString("yyyy-MM-dd HH:mm:ss");
            clsFrequent.Add_Ads_Reward(12);
            double dblHoursLeft = (Convert.ToDateTime(clsSettings.NEXT_AD_DATE_TIME) - DateTime.Now).TotalHours;
            // 3 hours left plus a 12-hour reward gives 15. The 0.01 h (36 s) margin allows for
            // time spent in the test.
            Assert.InRange(dblHoursLeft, 14.99, 15);
        }

        [Fact]
        public void Interstitials_Show_On_Every_Sixth_Count_Once_The_Credit_Has_Run_Out()
        {
            TestDevice.New();
            var ads = new clsShowAds();
            // Each of 12 calls raises LOAD_COUNT_TO_SHOW_ADS by one, and an interstitial shows
            // only at counts 6 and 12.
            var shownAt = Enumerable.Range(0, 12).Where(i => ads.Check_And_Show_Ad(false)).Select(i => clsSettings.LOAD_COUNT_TO_SHOW_ADS).ToList();
            Assert.Equal(new[] { 6, 12 }, shownAt);
            Assert.Equal(2, DeviceState.Shown.Count(s => s == "[ad] interstitial"));

            clsFrequent.Add_Ads_Reward(1);
            // With credit left, none of 6 more calls shows an ad, even though the count passes
            // another multiple of six.
            Assert.False(Enumerable.Range(0, 6).Select(i => ads.Check_And_Show_Ad(false)).Any(b => b));
            Assert.Equal(19, clsSettings.LOAD_COUNT_TO_SHOW_ADS);
        }

        #endregion
    }
}
