/*
 * Names the recorder's states (stopped, audio or video recording started, paused), each with
 * display text in a Description attribute.
 */
namespace AIORecorder.Enums
{
    using System.ComponentModel;

    public enum enRecordingState
    {
        [Description("Record Stopped")]
        Record_Stopped = 0,

        [Description("Record Started")]
        Audio_Record_Started = 1,

        [Description("Video Record Started")]
        Video_Record_Started = 2,

        [Description("Record Paused")]
        Record_Paused = 100,
    }
}
