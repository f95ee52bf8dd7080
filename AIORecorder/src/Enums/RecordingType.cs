/*
 * Four recording kinds numbered 1 to 4, with None at 0, so default(RecordingType) reads as None.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum RecordingType
    {
        [Description("None")]
        None = 0,

        [Description("Call Recorder")]
        CallRecorder = 1,

        [Description("Audio Recorder")]
        AudioRecorder = 2,

        [Description("Video Recorder")]
        VideoRecorder = 3,

        [Description("Screen Recorder")]
        ScreenRecorder = 4,
    }
}
