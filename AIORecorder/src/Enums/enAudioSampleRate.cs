/*
 * Sample rates in hertz, declared in ascending order, with descriptions in kilohertz: Hz_22050 is
 * 22050 and reads 22.050 kHz.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enAudioSampleRate
    {
        [Description("8 kHz")]
        Hz_8000 = 8000,

        [Description("11.025 kHz")]
        Hz_11025 = 11025,

        [Description("12 kHz")]
        Hz_12000 = 12000,

        [Description("16 kHz")]
        Hz_16000 = 16000,

        [Description("22.050 kHz")]
        Hz_22050 = 22050,

        [Description("24 kHz")]
        Hz_24000 = 24000,

        [Description("32 kHz")]
        Hz_32000 = 32000,

        [Description("37.8 kHz")]
        Hz_37800 = 37800,

        [Description("44.056 kHz")]
        Hz_44056 = 44056,

        /// <summary>
        /// The 44100 Hz rate is the one named Default. default(enAudioSampleRate) is 0 and matches
        /// no member.
        /// </summary>
        [Description("44.1 kHz")]
        Default = 44100,

        [Description("48 kHz")]
        Hz_48000 = 48000,

        [Description("50 kHz")]
        Hz_50000 = 50000,

        [Description("50.4 kHz")]
        Hz_50400 = 50400,

        [Description("64 kHz")]
        Hz_64000 = 64000,

        [Description("88.2 kHz")]
        Hz_88200 = 88200,

        [Description("96 kHz")]
        Hz_96000 = 96000,
    }
}
