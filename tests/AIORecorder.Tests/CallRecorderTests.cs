using System;
using System.IO;
using System.Linq;
using AIORecorder.Enums;
using AIORecorder.Helpers;
using Stubs.Launcher;
using Xunit;

namespace AIORecorder.Tests
{
    /// <summary>
    /// Tests in the "device" collection never run in parallel with each other, because they share
    /// the process-wide DEVICE_DIR variable and the static settings.
    /// </summary>
    [Collection("device")]
    public class CallRecorderTests
    {
        /// <summary>A new device with a contact; the user enables the call recorder and answers every prompt.</summary>
        static Phone Enable(Action settings = null)
        {
            TestDevice.New();
            // The contact is written before the app starts, so a call to 5550100 can end as "Call
            // finished Alice".
            File.WriteAllText(Path.Combine(Stubs.Device.DeviceState.Dir, "contacts.csv"), "Alice,+1 555 0100\n");
            // Settings are applied after the new device is made and before the phone starts, so
            // the app starts with them already set.
            settings?.Invoke();
            var phone = new Phone();
            phone.Start();
            string strScreen = phone.Do("tap btnCallRecord");
            // How many prompts and system screens appear depends on what the device still needs.
            // Each one is allowed until a different screen shows.
            while (strScreen.Contains("permission prompt") || strScreen.Contains("system screen"))
                strScreen = phone.Do("allow");
            Assert.Contains("accessibility service must be enabled", strScreen);
            // Yes opens the accessibility settings, and the following "allow" switches the service
            // on.
            Assert.Contains("system screen: android.settings.ACCESSIBILITY_SETTINGS", phone.Do("tap Yes"));
            strScreen = phone.Do("allow");
            Assert.Contains("[btnCallRecord: Stop Call Recording]", strScreen);
            Assert.Contains("[Show Recorder Tool SHOW_CR_TOOL]", strScreen);
            return phone;
        }

        /// <summary>
        /// Only the default calls folder is read. Each test starts on an empty device, so Single()
        /// fails if there are zero recordings or more than one.
        /// </summary>
        static string[] Calls() => Directory.GetFiles(clsFrequent.Get_Data_Folder(clsFrequent.CALLS_DEFAULT_FOLDER));

        static Android.Media.AudioManager Audio() =>
            (Android.Media.AudioManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);

        [Fact]
        public void A_Call_Is_Recorded_Under_Its_Number_And_Disabling_Stops_The_Service()
        {
            var phone = Enable();
            Assert.Contains("[hv_interface]", phone.Do("call 5550100"));
            phone.Do("answer");
            phone.Wait(0.5);
            Assert.Contains("Call finished Alice", phone.Do("hangup"));

            string strFile = Calls().Single();
            // The file name is the dialed number followed by two groups of six digits.
            Assert.Matches(@"^5550100_\d{6}_\d{6}\.m4a$", Path.GetFileName(strFile));
            // The recording file begins with a header that ends at the first "\n--\n", and only
            // that header is checked.
            string strHeader = File.ReadAllText(strFile).Split("\n--\n")[0];
            // The setting is stored as an int. Casting it to AudioSource gives the enum name that
            // the header prints.
            Assert.Contains("audioSource=" + (Android.Media.AudioSource)clsSettings.CALL_RECORD_AUDIO_SOURCE, strHeader);
            Assert.Contains("audioSampleRate=" + clsSettings.CALL_RECORD_AUDIO_SAMPLERATE, strHeader);

            Assert.Contains("accessibility service must be disabled", phone.Do("tap btnCallRecord"));
            phone.Do("tap Yes");
            // Denying on the accessibility screen leaves the service off. Afterwards no
            // notification may remain.
            string strScreen = phone.Do("deny");
            Assert.Contains("[btnCallRecord: Start Call Recording]", strScreen);
            Assert.DoesNotContain("notification", strScreen);
        }

        [Fact]
        public void Manual_Filter_Records_Only_From_The_Overlay_Button()
        {
            var phone = Enable(() => clsSettings.CALL_RECORD_CONTACT_TYPE = (int)enRecordContactTypes.Manually_Record_On_Call);
            phone.Do("call 5550199");
            phone.Wait(0.3);
            // After 0.3 s on the call there is still no file, because the manual type never starts
            // a recording by itself.
            Assert.Empty(Calls());
            Assert.Contains("btnStop (ic_stop_white)", phone.Do("tap btnRecord"));
            phone.Wait(0.3);
            phone.Do("tap btnStop");
            phone.Do("hangup");
            Assert.StartsWith("5550199_", Path.GetFileName(Calls().Single()));
        }

        [Fact]
        public void The_Audio_Record_Engine_Shows_Its_Recording_And_Ends_It_When_The_Service_Is_Switched_Off()
        {
            var phone = Enable(() =>
            {
                clsSettings.CALL_RECORD_RECORD_ENGINE = (int)AudioRecordingEngine.AudioRecorder;
                clsSettings.CALL_RECORD_CONTACT_TYPE = (int)enRecordContactTypes.Manually_Record_On_Call;
            });
            phone.Do("call 5550199");
            // With the AudioRecorder engine, recording shows pause and stop in place of record.
            Assert.Contains("[btnRecord (ic_pause_white)]  [btnStop (ic_stop_white)]", phone.Do("tap btnRecord"));
            phone.Wait(0.3);
            // The user switches the call recorder off during the call: the recording ends with it.
            phone.Do("tap btnCallRecord");
            phone.Do("tap Yes");
            phone.Do("deny");
            // The size is read right after the service is switched off and again half a second
            // later. Equal sizes mean nothing is written once it is off.
            long lngLength = new FileInfo(Calls().Single()).Length;
            phone.Wait(0.5);
            Assert.Equal(lngLength, new FileInfo(Calls().Single()).Length);
        }

        [Fact]
        public void The_Notification_Shows_The_Overlay_Its_Handle_Drags_It_And_The_Notification_Closes_It()
        {
            var phone = Enable();
            // The overlay opens at the saved position, so that position is read first.
            int intX = clsSettings.CALL_RECORD_CONTROL_X, intY = clsSettings.CALL_RECORD_CONTROL_Y;
            Assert.Contains("overlay at " + intX + "," + intY, phone.Do("notify SHOW_CR_TOOL"));
            // A drag of 50,40 moves the overlay by that amount and saves the new X.
            Assert.Contains("overlay at " + (intX + 50) + "," + (intY + 40), phone.Do("drag draghandle 50 40"));
            Assert.Equal(intX + 50, clsSettings.CALL_RECORD_CONTROL_X);
            // A second tap on the notification hides the overlay again.
            Assert.DoesNotContain("[hv_interface]", phone.Do("notify SHOW_CR_TOOL"));
        }

        [Fact]
        public void The_Call_Volume_Is_Raised_While_Recording_And_Put_Back_After()
        {
            var phone = Enable(() => clsSettings.MAXIMIZE_CALL_VOLUME = true);
            // The volume before the call is the value that must come back after hangup.
            int intBefore = Audio().GetStreamVolume(Android.Media.Stream.VoiceCall);
            phone.Do("call 5550100");
            Assert.Equal(Audio().GetStreamMaxVolume(Android.Media.Stream.VoiceCall), Audio().GetStreamVolume(Android.Media.Stream.VoiceCall));
            phone.Do("hangup");
            Assert.Equal(intBefore, Audio().GetStreamVolume(Android.Media.Stream.VoiceCall));
        }

        [Fact]
        public void The_Contact_Name_Is_Found_In_Other_Number_Formats()
        {
            TestDevice.Launch();
            File.WriteAllText(Path.Combine(Stubs.Device.DeviceState.Dir, "contacts.csv"), "Alice,+1 555 0100\n");
            // The same contact must match both the bare local number and a dashed international
            // form. An unknown number and an empty one both give null.
            Assert.Equal("Alice", clsFrequent.Get_Contact_Name_By_No("5550100"));
            Assert.Equal("Alice", clsFrequent.Get_Contact_Name_By_No("+1-555-0100"));
            Assert.Null(clsFrequent.Get_Contact_Name_By_No("5550199"));
            Assert.Null(clsFrequent.Get_Contact_Name_By_No(""));
        }

        [Fact]
        public void A_Denied_Permission_Explains_Then_Offers_The_App_Settings()
        {
            var phone = TestDevice.Launch();
            Assert.Contains("permission prompt", phone.Do("tap btnCallRecord"));
            string strScreen = phone.Do("deny");
            Assert.Contains("These permissions are required", strScreen);
            Assert.DoesNotContain("open the app settings", strScreen);
            // After the first denial the app explains why it needs the permissions, and OK closes
            // that dialog without another.
            Assert.DoesNotContain("dialog:", phone.Do("tap OK"));
            Assert.Contains("permission prompt", phone.Do("tap btnCallRecord"));
            // A second denial skips the explanation and offers the app settings screen instead.
            strScreen = phone.Do("deny");
            Assert.DoesNotContain("These permissions are required", strScreen);
            Assert.Contains("open the app settings", strScreen);
            Assert.Contains("system screen: android.settings.APPLICATION_DETAILS_SETTINGS", phone.Do("tap Yes"));
        }
    }
}
