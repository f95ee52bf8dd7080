/*
 * Holds the recording engine choice and two audio source lists that give each shared name the same
 * number. Only the second list adds InternalAudio.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum AudioRecordingEngine
    {
        [Description("Audio Recorder")]
        AudioRecorder = 0,

        [Description("Media Recorder")]
        MediaRecorder = 1,
    }

    /// <summary>
    /// Members are declared in alphabetical order of description rather than by number. Values run
    /// from 0 to 10 with no gaps, and Default is 0.
    /// </summary>
    public enum enAudioSource
    {
        [Description("Camcorder")]
        Camcorder = 5,

        [Description("Microphone")]
        Mic = 1,

        [Description("Remote Submix")]
        Remote_Submix = 8,

        [Description("Unprocessed")]
        Unprocessed = 9,

        [Description("Voice Call")]
        Voice_Call = 4,

        [Description("Voice Communication")]
        Voice_Communication = 7,

        [Description("Voice Downlink")]
        VoiceDownlink = 3,

        [Description("Voice Performance")]
        Voice_Performance = 10,

        [Description("Voice Recognition")]
        Voice_Recognition = 6,

        [Description("Voice Uplink")]
        Voice_Uplink = 2,

        [Description("Default")]
        Default = 0
    }

    /// <summary>
    /// Every member except InternalAudio has the same value as in enAudioSource, so casting through
    /// int keeps the name: enAudioSourceAudio.Mic, which is 1, becomes enAudioSource.Mic.
    /// </summary>
    public enum enAudioSourceAudio
    {
        /// <summary>
        /// -1 has no counterpart in enAudioSource; cast across, it becomes an unnamed value.
        /// </summary>
        [Description("Internal Audio")]
        InternalAudio = -1,

        [Description("Camcorder")]
        Camcorder = 5,

        [Description("Microphone")]
        Mic = 1,

        [Description("Remote Submix")]
        Remote_Submix = 8,

        [Description("Unprocessed")]
        Unprocessed = 9,

        [Description("Voice Call")]
        Voice_Call = 4,

        [Description("Voice Communication")]
        Voice_Communication = 7,

        [Description("Voice Downlink")]
        VoiceDownlink = 3,

        [Description("Voice Performance")]
        Voice_Performance = 10,

        [Description("Voice Recognition")]
        Voice_Recognition = 6,

        [Description("Voice Uplink")]
        Voice_Uplink = 2,

        [Description("Default")]
        Default = 0
    }
}
