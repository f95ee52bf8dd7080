using System;
using System.IO;
using System.Linq;
using System.Text;
using AIORecorder.Enums;
using AIORecorder.Helpers;
using Stubs.Launcher;
using Xunit;

namespace AIORecorder.Tests
{
    /// <summary>
    /// Every test resets and drives the one shared device, so they must share a collection; xUnit
    /// never runs tests of one collection in parallel.
    /// </summary>
    [Collection("device")]
    public class AvsRecorderTests
    {
        /// <summary>A new device with the given settings; the user starts the floating recorder and answers every prompt.</summary>
        static Phone Start_Recorder(Action settings = null)
        {
            TestDevice.New();
            settings?.Invoke();
            var phone = new Phone();
            phone.Start();
            // The button's text turns to Stop only once the recorder service runs, so every test
            // starts from a live floating recorder.
            Assert.Contains("[btnAVSRecord: Stop Recorder]", TestDevice.Start_Recorder(phone));
            return phone;
        }

        static string Record(Phone phone, string strButton, double dblSeconds)
        {
            phone.Do("tap ibRecord");
            phone.Do("tap " + strButton);
            phone.Wait(dblSeconds);
            // Stopping from the notification closes the recording; the returned screen is what the
            // tests check.
            return phone.Do("notify STOP_RECORD");
        }

        /// <summary>
        /// Names are sorted so the order is the same on every run; the video test takes the first
        /// name as the earlier recording.
        /// </summary>
        static string[] Files(string strFolder) => Directory.GetFiles(clsFrequent.Get_Data_Folder(strFolder)).OrderBy(f => f).ToArray();

        /// <summary>The header lines the device's recorder wrote, and the length of what it took in after them.</summary>
        static (string[] Header, long DataLength) Read(string strFile)
        {
            byte[] bytes = File.ReadAllBytes(strFile);
            // ASCII gives one char per byte, so an index in the text is also an offset in the
            // bytes.
            string strText = Encoding.ASCII.GetString(bytes);
            // With no "\n--\n" separator, i is -1 and Substring throws, failing the test.
            int i = strText.IndexOf("\n--\n");
            // The 4 is the separator's length; a 100-byte file with it at 30 has 66 bytes of data.
            return (strText.Substring(0, i).Split('\n'), bytes.Length - i - 4);
        }

        [Fact]
        public void Audio_With_The_Media_Recorder_Keeps_The_Saved_Settings()
        {
            var phone = Start_Recorder(() => clsSettings.AUDIO_RECORD_RECORD_ENGINE = (int)AudioRecordingEngine.MediaRecorder);
            Record(phone, "ibAudio", 1.0);

            var (header, lngData) = Read(Files("audio").Single());
            Assert.Contains("audioSampleRate=" + clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE, header);
            Assert.Contains("audioChannels=" + clsSettings.AUDIO_RECORD_AUDIO_CHANNEL, header);
            Assert.Contains("audioBitRate=" + clsSettings.AUDIO_RECORD_AUDIO_BITRATE, header);
            // Seconds are bytes over 2 bytes per 16-bit sample times channels times rate: at 44100
            // Hz in stereo, 176400 bytes are 1 s. The range allows for the start and stop taking
            // time.
            double dblSeconds = lngData / (2.0 * clsSettings.AUDIO_RECORD_AUDIO_CHANNEL * clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE);
            Assert.InRange(dblSeconds, 0.8, 2.0);
        }

        [Fact]
        public void Paused_Time_Is_Left_Out_Of_The_Recording()
        {
            var phone = Start_Recorder();
            phone.Do("tap ibRecord");
            phone.Do("tap ibAudio");
            phone.Wait(0.5);
            Assert.Contains("[Resume RESUME_RECORD]", phone.Do("notify PAUSE_RECORD"));
            phone.Wait(1.5);
            Assert.Contains("[Pause PAUSE_RECORD]", phone.Do("notify RESUME_RECORD"));
            phone.Wait(0.5);
            phone.Do("notify STOP_RECORD");

            var (_, lngData) = Read(Files("audio").Single());
            double dblSeconds = lngData / (2.0 * clsSettings.AUDIO_RECORD_AUDIO_CHANNEL * clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE);
            // Recorded time is 0.5 s plus 0.5 s; counting the 1.5 s pause would give about 2.5 s,
            // above the range.
            Assert.InRange(dblSeconds, 0.8, 2.2);
        }

        [Fact]
        public void Audio_Record_Engine_Keeps_Only_Sound_Inside_The_Db_Window_In_Adts_Frames()
        {
            // The microphone hears 256000 bytes of a loud tone (2 s in stereo at 32 kHz), then a long silence.
            var phone = Start_Recorder(() =>
            {
                clsSettings.AUDIO_RECORD_RECORD_ENGINE = (int)AudioRecordingEngine.AudioRecorder;
                var pcm = new MemoryStream();
                // 882000 samples of 2 bytes; the first 128000 of them are the tone and the rest
                // are zeros.
                for (int i = 0; i < 44100 * 20; i++)
                    pcm.Write(BitConverter.GetBytes((short)(i < 32000 * 4 ? 12000 * Math.Sin(i * 0.06) : 0)));
                File.WriteAllBytes(Path.Combine(Stubs.Device.DeviceState.Dir, "mic.wav"), pcm.ToArray());
            });
            // The user's custom sample rate, saved after the first run's defaults.
            clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE = 32000;
            // The tone plays on while the recording is paused for a second.
            phone.Do("tap ibRecord");
            phone.Do("tap ibAudio");
            Assert.Contains("[Resume RESUME_RECORD]", phone.Do("notify PAUSE_RECORD"));
            phone.Wait(1.0);
            Assert.Contains("[Pause PAUSE_RECORD]", phone.Do("notify RESUME_RECORD"));
            phone.Wait(1.0);
            phone.Do("notify STOP_RECORD");

            byte[] aac = File.ReadAllBytes(Files("audio").Single(f => f.EndsWith(".aac")));
            int intFrames = 0, intPos = 0;
            long lngPayload = 0;
            while (intPos < aac.Length)
            {
                // An ADTS frame starts with the 0xFFF sync word; 0xF1 marks MPEG-4 with no CRC, so
                // each header is 7 bytes, as the payload sum assumes.
                Assert.Equal(0xFF, aac[intPos]);
                Assert.Equal(0xF1, aac[intPos + 1]);
                // 32 kHz is index 5 of the ADTS sampling-frequency table.
                Assert.Equal(5, (aac[intPos + 2] >> 2) & 0xF);
                // The frame length is 13 bits over bytes 3 to 5 and includes the header: bytes
                // 0x02, 0x00, 0x20 give 4096 + 0 + 1 = 4097.
                int intFrameLength = ((aac[intPos + 3] & 3) << 11) | (aac[intPos + 4] << 3) | (aac[intPos + 5] >> 5);
                lngPayload += intFrameLength - 7;
                intPos += intFrameLength;
                intFrames++;
            }
            Assert.True(intFrames > 1);
            // The frames must end exactly at the file's end, with no partial frame left over.
            Assert.Equal(aac.Length, intPos);
            // What is kept is the tone less the paused second, give or take the device's buffer and
            // the read buffers at the pause and the edge; the silence after the tone is not kept.
            int intReadBuffer = 32000 / 25 * 2 * clsSettings.AUDIO_RECORD_AUDIO_CHANNEL + 2048;
            int intSecond = 32000 * 2 * clsSettings.AUDIO_RECORD_AUDIO_CHANNEL;
            Assert.InRange(lngPayload, intSecond / 4, 256000 - intSecond + 3 * intReadBuffer);
        }

        [Fact]
        public void Audio_Record_Engine_Keeps_Every_Read_Buffer_To_The_Stop()
        {
            var phone = Start_Recorder(() =>
            {
                clsSettings.AUDIO_RECORD_RECORD_ENGINE = (int)AudioRecordingEngine.AudioRecorder;
                // The microphone hears a tone throughout.
                File.WriteAllBytes(Path.Combine(Stubs.Device.DeviceState.Dir, "mic.wav"),
                    Enumerable.Range(0, 44100 * 2 * 10).SelectMany(i => BitConverter.GetBytes((short)(12000 * Math.Sin(i * 0.06)))).ToArray());
            });
            Record(phone, "ibAudio", 1.0);

            byte[] aac = File.ReadAllBytes(Files("audio").Single());
            long lngPayload = 0;
            for (int i = 0, intFrameLength; i < aac.Length; i += intFrameLength)
            {
                intFrameLength = ((aac[i + 3] & 3) << 11) | (aac[i + 4] << 3) | (aac[i + 5] >> 5);
                lngPayload += intFrameLength - 7;
            }
            // The stop lets the read under way finish, and the encoder gives up the part of a
            // frame it still holds: what is kept is whole read buffers.
            int intReadBuffer = clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE / 25 * 2 * clsSettings.AUDIO_RECORD_AUDIO_CHANNEL + 2048;
            Assert.True(lngPayload > 0);
            Assert.Equal(0, lngPayload % intReadBuffer);
        }

        [Fact]
        public void Video_Records_From_The_Saved_Camera_And_Switches_Camera()
        {
            var phone = Start_Recorder();
            phone.Do("tap ibRecord");
            string strScreen = phone.Do("tap ibVideo");
            Assert.Contains("vidCaptureSurface (camera 0)", strScreen);
            // Files are named to the second: the second recording starts in another one.
            phone.Wait(1.1);
            Assert.Contains("vidCaptureSurface (camera 1)", phone.Do("tap ibSwitchCamera"));
            phone.Wait(0.5);
            phone.Do("notify STOP_RECORD");

            var videos = Files("video");
            Assert.Equal(2, videos.Length);
            Assert.Contains("camera=0", Read(videos[0]).Header);
            Assert.Contains("camera=1", Read(videos[1]).Header);
            Assert.Contains("videoFrameRate=" + clsSettings.VIDEO_RECORD_VIDEO_FRAMERATE, Read(videos[1]).Header);
            // Switching cameras saves the front lens as the camera for the next video recording.
            Assert.Equal((int)Android.Hardware.Camera2.LensFacing.Front, clsSettings.VIDEO_RECORD_CAMERA);
        }

        [Fact]
        public void Screen_Records_After_The_Countdown_Through_The_Consent()
        {
            var phone = Start_Recorder(() =>
            {
                clsSettings.SCREEN_RECORD_START_SECONDS = 1;
                clsSettings.SCREEN_RECORD_PREVIEW_CAMERA = (int)PreviewCamera.Front;
            });
            phone.Do("tap ibRecord");
            Assert.Contains("txtCounterSecs", phone.Do("tap ibScreen"));
            // The wait covers the one-second countdown and the consent before the recording runs.
            phone.Wait(2.5);
            string strScreen = phone.Screen();
            Assert.Contains("[Camera SHOW_CAMERA]", strScreen);
            // The camera bubble shows the front camera, and its switch turns to the rear one.
            Assert.Contains("texturePreview (camera 1)", strScreen);
            Assert.Contains("texturePreview (camera 0)", phone.Do("tap ibSwitch"));
            // Opening the tools pauses the screen recording; they close by themselves and it resumes.
            Assert.Contains("[Resume RESUME_RECORD]", phone.Do("tap ibRecord"));
            // The close is due five seconds after opening; a loaded machine may run it late.
            phone.Wait(5);
            // Until keeps reading the screen until the text shows up, so a late close still
            // passes.
            Assert.Contains("[Pause PAUSE_RECORD]", TestDevice.Until(phone, "[Pause PAUSE_RECORD]"));
            phone.Do("notify STOP_RECORD");

            var header = Read(Files("screen").Single()).Header;
            Assert.Contains("videoSource=Surface", header);
            Assert.Contains("videoFrameRate=" + clsSettings.SCREEN_RECORD_VIDEO_FRAMERATE, header);
        }

        [Fact]
        public void A_Denied_Screen_Capture_Then_An_Allowed_One_Records_The_Screen_Once()
        {
            TestDevice.New();
            // A new process holds no screen-capture consent yet; this test process may, from another test.
            AIORecorder.Droid.Services.AVRecorderService._screenRecorderPermissionIntent = null;
            clsSettings.SCREEN_RECORD_START_SECONDS = 1;
            var phone = new Phone();
            phone.Start();
            // The user starts the floating recorder and refuses the screen-capture consents Home asks for.
            phone.Do("tap btnAVSRecord");
            // Each answer to Home's prompts must leave MainPage on screen.
            foreach (string strAnswer in new[] { "allow", "allow", "deny", "allow", "deny", "deny", "deny" })
                Assert.StartsWith("== MainPage", phone.Do(strAnswer));
            // No consent screen may still be waiting once the prompts are answered.
            Assert.DoesNotContain("system screen", phone.Screen());

            Assert.Contains("[ibScreen", phone.Do("tap ibRecord"));
            Assert.Contains("txtCounterSecs", phone.Do("tap ibScreen"));
            Assert.Contains("projection.action.CAPTURE", TestDevice.Until(phone, "projection.action.CAPTURE"));
            // A refused capture stops the recording and shows a toast; the recorder can then be
            // started again.
            Assert.Contains("toast: Screen recording stopped", phone.Do("deny"));
            Assert.Contains("[ibScreen", phone.Do("tap ibRecord"));
            Assert.Contains("txtCounterSecs", phone.Do("tap ibScreen"));
            Assert.Contains("projection.action.CAPTURE", TestDevice.Until(phone, "projection.action.CAPTURE"));
            Assert.Contains("Screen recording started", phone.Do("allow"));
            phone.Wait(1.0);
            Assert.Contains("toast: Screen recording stopped", phone.Do("notify STOP_RECORD"));

            // Single holds only if the refused attempt wrote no file.
            var (header, lngData) = Read(Files("screen").Single());
            Assert.Contains("videoSource=Surface", header);
            double dblSeconds = lngData / (2.0 * clsSettings.SCREEN_RECORD_AUDIO_CHANNEL * clsSettings.SCREEN_RECORD_AUDIO_SAMPLERATE);
            Assert.InRange(dblSeconds, 0.8, 2.0);
        }

        [Fact]
        public void A_Reached_Duration_Limit_Stops_The_Recording()
        {
            var phone = Start_Recorder(() => clsSettings.AUDIO_RECORD_MAX_DURATION = 500);
            phone.Do("tap ibRecord");
            phone.Do("tap ibAudio");
            phone.Wait(1.5);
            string strScreen = phone.Screen();
            // The screen text goes into the failure message so it shows what the recorder showed.
            Assert.True(strScreen.Contains("[ibRecord (mic96"), strScreen);
            // The limit reaches the recorder's settings, as the file's header shows.
            Assert.Contains("maxDuration=500", Read(Files("audio").Single()).Header);
        }

        [Fact]
        public void Dragging_The_Camera_Preview_Moves_It_And_Dragging_Its_Move_Button_Enlarges_It()
        {
            var phone = Start_Recorder();
            phone.Do("tap ibRecord");
            Assert.Contains("[frameLayout2]", phone.Do("tap ibVideo"));
            int intX = clsSettings.VIDEO_RECORD_PREVIEW_POS_X + 40, intY = clsSettings.VIDEO_RECORD_PREVIEW_POS_Y + 60;
            int intWidth = clsSettings.VIDEO_RECORD_PREVIEW_WIDTH_PX, intHeight = clsSettings.VIDEO_RECORD_PREVIEW_HEIGHT_PX;
            // Dragging the preview moves it by the drag's offset and leaves its size alone.
            Assert.Contains("overlay at " + intX + "," + intY + " size " + intWidth + "x" + intHeight + ": [frameLayout2]", phone.Do("drag frameLayout2 40 60"));
            // Dragging the move button grows the preview by the offset and leaves its place alone.
            Assert.Contains("overlay at " + intX + "," + intY + " size " + (intWidth + 30) + "x" + (intHeight + 50) + ": [frameLayout2]", phone.Do("drag ibMove 30 50"));
            // A tap on the preview hides its buttons.
            Assert.DoesNotContain("[ibMove]", phone.Do("tap frameLayout2"));
            phone.Do("notify STOP_RECORD");
        }

        [Fact]
        public void Dragging_The_Button_Saves_Its_Place_And_Stop_Removes_The_Overlays()
        {
            var phone = Start_Recorder();
            int intX = clsSettings.AVS_RECORD_X, intY = clsSettings.AVS_RECORD_Y;
            // The overlay moves by the drag and the new place is saved to the settings at once.
            Assert.Contains("overlay at " + (intX + 120) + "," + (intY - 80), phone.Do("drag ibRecord 120 -80"));
            Assert.Equal(intX + 120, clsSettings.AVS_RECORD_X);
            Assert.Equal(intY - 80, clsSettings.AVS_RECORD_Y);

            // Stopping the recorder takes away every overlay and the notification.
            string strScreen = phone.Do("tap btnAVSRecord");
            Assert.Contains("[btnAVSRecord: Start Recorder]", strScreen);
            Assert.DoesNotContain("overlay", strScreen);
            Assert.DoesNotContain("notification", strScreen);
        }
    }
}
