using AIORecorder.Enums;
using AIORecorder.Helpers;
using Xunit;

namespace AIORecorder.Tests
{
    [Collection("device")]
    public class FirstRunTests
    {
        [Fact]
        public void The_First_Start_Saves_What_The_Device_Offers_And_A_Second_Start_Does_Not()
        {
            TestDevice.Launch();
            // The first start sets the run count to 1 and saves the defaults read from the device.
            Assert.Equal(1, clsSettings.APP_RUN_COUNT);
            // The back camera (id 0) records 1920x1080 at most; the display is 1080x2340.
            Assert.Equal((int)Android.Hardware.Camera2.LensFacing.Back, clsSettings.VIDEO_RECORD_CAMERA);
            Assert.Equal((int)enVideoRecordQuality.w1920x1080h, clsSettings.VIDEO_RECORD_QUALITY);
            Assert.Equal((int)enCameraResolutions.w1920x1080h, clsSettings.VIDEO_RECORD_RESOLUTION);
            Assert.Equal((int)enScreenRecordResolutions.w1080x2340h, clsSettings.SCREEN_RECORD_RESOLUTION);
            // Bitrate and channels also take their first-run defaults.
            Assert.Equal((int)enAudioBitRate.kbps_192, clsSettings.CALL_RECORD_AUDIO_BITRATE);
            Assert.Equal((int)enAudioChannels.Stereo, clsSettings.AUDIO_RECORD_AUDIO_CHANNEL);
            string strFirstRun = clsSettings.FIRST_RUN_DATE;

            // A value changed after the first run must survive the restart, which shows the
            // defaults are not written again. FIRST_RUN_DATE must stay the same too.
            clsSettings.VIDEO_RECORD_QUALITY = (int)enVideoRecordQuality.w320x240h;
            TestDevice.Restart();
            Assert.Equal(2, clsSettings.APP_RUN_COUNT);
            Assert.Equal((int)enVideoRecordQuality.w320x240h, clsSettings.VIDEO_RECORD_QUALITY);
            Assert.Equal(strFirstRun, clsSettings.FIRST_RUN_DATE);
        }

        [Fact]
        public void A_Saved_Language_Shows_After_A_Restart()
        {
            // One plain locale and one with a region tag are both checked.
            foreach (var (strLanguage, strLocale) in new[] { ("German", "de"), ("Chinese", "zh-CN") })
            {
                var phone = TestDevice.Launch("Settings");
                phone.Do("tap General");
                phone.Do("pick pikrChooseLocale " + strLanguage);
                phone.Do("tap Save");
                Assert.Equal(strLocale, clsSettings.APP_LOCALE);

                // After the restart the home button shows the saved language's text, not the
                // English text.
                string strScreen = TestDevice.Restart().Screen();
                Assert.DoesNotContain("Start Recorder", strScreen);
                Assert.Contains("[btnAVSRecord: " + ResX.AppResource.ResourceManager.GetString("StartAVS", new System.Globalization.CultureInfo(strLocale)) + "]", strScreen);
            }
        }
    }
}
