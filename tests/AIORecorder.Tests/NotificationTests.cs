using System.Linq;
using AIORecorder.Droid.Helpers;
using AIORecorder.Enums;
using Stubs.Device;
using Xunit;

namespace AIORecorder.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so they can share the static device
    /// stubs.
    /// </summary>
    [Collection("device")]
    public class NotificationTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts on a fresh device.
        /// </summary>
        public NotificationTests() { TestDevice.New(); }

        static string[] Actions(RecordingType recording, enRecordingState state, bool blnCallService = false)
        {
            // Returns the action intents in the order the notification shows them.
            var notification = new clsCommon().Prepare_Notification("avs", "title", "text", 0, false, "", blnCallService, true, recording, state, null);
            return notification.Actions.Select(a => a.Intent.Intent.Action).ToArray();
        }

        [Fact]
        public void Actions_Follow_The_Recording_State()
        {
            Assert.Equal(new[] { "STOP_RECORD", "RESUME_RECORD", "SHOW_CAMERA" }, Actions(RecordingType.ScreenRecorder, enRecordingState.Record_Paused));
            Assert.Equal(new[] { "STOP_RECORD", "PAUSE_RECORD" }, Actions(RecordingType.AudioRecorder, enRecordingState.Audio_Record_Started));
            Assert.Empty(Actions(RecordingType.VideoRecorder, enRecordingState.Record_Stopped));
            // With no recording, the call-service flag alone adds the single call-recorder tool
            // action.
            Assert.Equal(new[] { "SHOW_CR_TOOL" }, Actions(RecordingType.None, enRecordingState.Record_Stopped, blnCallService: true));
        }

        [Fact]
        public void The_Receiver_Hears_Only_The_Shown_Actions()
        {
            Actions(RecordingType.ScreenRecorder, enRecordingState.Record_Paused);
            // Single() fails unless building the notification left exactly one receiver
            // registered.
            var filter = AndroidOS.Receivers.Single().Filter;
            Assert.Equal(new[] { "STOP_RECORD", "RESUME_RECORD", "SHOW_CAMERA" }, filter.Actions);

            Actions(RecordingType.VideoRecorder, enRecordingState.Record_Stopped);
            // A notification without actions leaves no receiver at all, not one with an empty
            // filter.
            Assert.Empty(AndroidOS.Receivers);
        }
    }
}
