using System.IO;
using System.Linq;
using AIORecorder.Enums;
using AIORecorder.Helpers;
using Stubs.Device;
using Stubs.Launcher;
using Xunit;

namespace AIORecorder.Tests
{
    [Collection("device")]
    public class SettingsPageTests
    {
        /// <summary>
        /// Toast shown when every tab saves without error.
        /// </summary>
        const string SAVED = "toast: Settings saved successfully.";

        // The floating record button opens the tools; they take a moment to spread out.
        static void Open_Tools(Phone phone) { phone.Do("tap ibRecord"); phone.Do("wait 1"); }

        [Fact]
        public void Edits_On_Two_Tabs_Survive_Save_And_A_Restart_And_The_Recorder_Uses_Them()
        {
            var phone = TestDevice.Launch("Settings");
            phone.Do("tap Audio");
            phone.Do("pick pikrAudioRecordQuality Custom");
            phone.Do("pick pikrAudioRecordAudioSampleRate 16 kHz");
            phone.Do("pick pikrAudioRecordAudioChannel Mono");
            phone.Do("tap General");
            // The slider runs 0..255, so 90 gives an opacity of 90 / 255 ≈ 0.35.
            Assert.Contains("imgAVSTransparency: image screenbtnwhite96.png (opacity 0.35)", phone.Do("set slAVSTransparency 90"));
            phone.Do("pick pikrChooseLocale German");
            Assert.Contains(SAVED, phone.Do("tap Save"));
            phone.Do("back");

            // The pickers store raw values: "16 kHz" becomes 16000, "Mono" becomes 1, "German"
            // becomes "de".
            Assert.Equal(16000, clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE);
            Assert.Equal(1, clsSettings.AUDIO_RECORD_AUDIO_CHANNEL);
            Assert.Equal(90, clsSettings.AVS_RECORD_BUTTON_ALPHA);
            Assert.Equal("de", clsSettings.APP_LOCALE);

            // The app is started again on the same device: Settings reopens on General with the new values.
            DeviceState.Reset();
            phone = new Phone();
            phone.Start();
            string strScreen = phone.Do("tap tbiSettings");
            // The asterisk marks the selected tab; its label is read in German because the saved
            // locale is now "de".
            Assert.Contains("*" + ResX.AppResource.ResourceManager.GetString("General", new System.Globalization.CultureInfo("de")) + "*", strScreen);
            Assert.Contains("slAVSTransparency: 90 (0..255)", strScreen);
            Assert.Contains("pikrChooseLocale: <German>", strScreen);
            strScreen = phone.Do("tap Audio");
            Assert.Contains("pikrAudioRecordQuality: <Custom>", strScreen);
            Assert.Contains("pikrAudioRecordAudioSampleRate: <16 kHz>", strScreen);
            phone.Do("back");

            // An audio recording made afterwards is made with them.
            TestDevice.Start_Recorder(phone);
            Open_Tools(phone);
            phone.Do("tap ibAudio");
            phone.Do("wait 1");
            Open_Tools(phone);
            // The stop screen reports the button alpha, proving the saved transparency is in use.
            Assert.Contains("alpha 90", phone.Do("tap ibStop"));
            // Single() requires the recording to have produced exactly one audio file.
            string strFile = Directory.GetFiles(Path.Combine(System.Environment.GetEnvironmentVariable("DEVICE_DIR"), "storage/emulated/0/Android/media", AndroidOS.PackageName, "AIORecorder/audio")).Single();
            // The file header ends at the first "--" line.
            var header = File.ReadLines(strFile).TakeWhile(l => l != "--").ToList();
            Assert.Contains("audioSampleRate=16000", header);
            Assert.Contains("audioChannels=1", header);
        }

        [Fact]
        public void A_Preset_Quality_Writes_Its_Profile_And_Custom_Writes_The_Pickers()
        {
            var phone = TestDevice.Launch("Settings");
            phone.Do("pick pikrCallRecordQuality Custom");
            phone.Do("pick pikrCallRecordAudioBitRate 128 kbps");
            phone.Do("pick pikrCallRecordAudioSampleRate 16 kHz");
            // Choosing a preset hides the custom pickers, so the bitrate picker drops off the
            // screen.
            Assert.DoesNotContain("pikrCallRecordAudioBitRate", phone.Do("pick pikrCallRecordQuality Low"));
            phone.Do("tap Save");
            var low = new clsQualityFns().Get_Audio_Quality_Info_From_Type(enAudioQuality.Low);
            Assert.Equal((int)low.audioBitRate, clsSettings.CALL_RECORD_AUDIO_BITRATE);
            Assert.Equal((int)low.audioSampleRate, clsSettings.CALL_RECORD_AUDIO_SAMPLERATE);
            Assert.Equal((int)low.audioChannels, clsSettings.CALL_RECORD_AUDIO_CHANNEL);

            // Switching back to Custom shows the earlier 128 kbps choice again.
            Assert.Contains("pikrCallRecordAudioBitRate: <128 kbps>", phone.Do("pick pikrCallRecordQuality Custom"));
            phone.Do("tap Save");
            // Custom is stored as -1, and the picker values are saved in its place.
            Assert.Equal(-1, clsSettings.CALL_RECORD_QUALITY);
            Assert.Equal(128000, clsSettings.CALL_RECORD_AUDIO_BITRATE);
            Assert.Equal(16000, clsSettings.CALL_RECORD_AUDIO_SAMPLERATE);
        }

        [Fact]
        public void Only_The_Visited_Tabs_Are_Written()
        {
            // On the first start the camera's quality is found after the page was built, so the
            // unvisited Video tab still holds the old default.
            var phone = TestDevice.Launch("Settings");
            // Read after launch, the Video quality written at startup must come through a save
            // made without opening that tab.
            int intFound = clsSettings.VIDEO_RECORD_QUALITY;
            Assert.NotEqual((int)enVideoRecordQuality.w640x480h, intFound);
            phone.Do("tap Audio");
            phone.Do("pick pikrAudioRecordQuality Low");
            Assert.Contains(SAVED, phone.Do("tap Save"));
            Assert.Equal((int)enAudioQuality.Low, clsSettings.AUDIO_RECORD_QUALITY);
            Assert.Equal(intFound, clsSettings.VIDEO_RECORD_QUALITY);
        }

        [Fact]
        public void The_Largest_File_Size_Is_Kept_On_Every_Tab()
        {
            var phone = TestDevice.Launch("Settings");
            foreach (string strTab in new[] { "Audio", "Video", "Screen" })
            {
                phone.Do("tap " + strTab);
                // Picker names follow the pattern "pikr" + tab + "RecordMaxFileSize".
                phone.Do("pick pikr" + strTab + "RecordMaxFileSize 10 GB");
            }
            Assert.Contains(SAVED, phone.Do("tap Save"));
            Assert.Equal((long)enMaxFileSize.Ten_GB, clsSettings.AUDIO_RECORD_MAX_FILE_SIZE);
            Assert.Equal((long)enMaxFileSize.Ten_GB, clsSettings.VIDEO_RECORD_MAX_FILE_SIZE);
            Assert.Equal((long)enMaxFileSize.Ten_GB, clsSettings.SCREEN_RECORD_MAX_FILE_SIZE);
        }

        [Fact]
        public void A_Failing_Tab_Leaves_The_Others_Saved_And_Says_Partly_Saved()
        {
            // This test has no constructor reset, so it resets the device itself and sets the
            // locale before starting.
            TestDevice.New();
            clsSettings.APP_LOCALE = "it";
            var phone = new Phone();
            phone.Start("Settings");
            phone.Do("pick pikrCallRecordContactTypes Manually record calls");
            phone.Do("tap General");
            phone.Do("set slAVSTransparency 50");
            string strScreen = phone.Do("tap Save");
            Assert.Contains("toast: General Settings: ", strScreen);
            Assert.Contains("toast: Settings partially saved.", strScreen);
            // The General tab fails under this locale, so the alpha keeps 200 instead of 50, yet
            // the Call tab is still saved.
            Assert.Equal(200, clsSettings.AVS_RECORD_BUTTON_ALPHA);
            Assert.Equal((int)enRecordContactTypes.Manually_Record_On_Call, clsSettings.CALL_RECORD_CONTACT_TYPE);
        }

        [Fact]
        public void The_Saved_Transparency_Reaches_The_Floating_Button_At_Once()
        {
            var phone = TestDevice.Launch();
            TestDevice.Start_Recorder(phone);
            Open_Tools(phone);
            phone.Do("tap ibAudio");
            phone.Do("wait 1");
            Open_Tools(phone);
            phone.Do("tap ibStop");
            Open_Tools(phone);
            phone.Do("tap ibSettings");
            phone.Do("tap General");
            phone.Do("set slAVSTransparency 60");
            // Saving updates the visible floating button right away, without stopping the
            // recorder.
            Assert.Contains("ibRecord (mic96, alpha 60)", phone.Do("tap Save"));
        }

        [Fact]
        public void The_General_Buttons_Open_The_System_Screens_And_The_Folder()
        {
            var phone = TestDevice.Launch("Settings");
            phone.Do("tap General");
            Assert.Contains("screen: android.settings.APPLICATION_DETAILS_SETTINGS data=package:" + AndroidOS.PackageName, phone.Do("tap btnSettingsPage"));
            phone.Do("back");
            Assert.Contains("screen: android.settings.action.MANAGE_OVERLAY_PERMISSION", phone.Do("tap btnOverlaySettings"));
            phone.Do("back");
            Assert.Contains("screen: android.settings.ACCESSIBILITY_SETTINGS", phone.Do("tap btnAccessibilitySettings"));
            phone.Do("back");
            Assert.Contains("screen: android.intent.action.VIEW data=" + clsFrequent.Get_Data_Folder(), phone.Do("tap btnStoragePath"));
        }
    }
}
