/*
 * Audio bit rates whose values are bits per second, shown in kbps by the descriptions: 12.2 kbps
 * is 12200.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enAudioBitRate
    {
        [Description("6 kbps")]
        kbps_6 = 6000,

        [Description("8 kbps")]
        kbps_8 = 8000,

        [Description("10 kbps")]
        kbps_10 = 10000,

        [Description("12.2 kbps")]
        kbps_12_2 = 12200,

        /// <summary>
        /// Default is simply the 16000 entry, not 0. default(enAudioBitRate) is 0 and names no
        /// member.
        /// </summary>
        [Description("16 kbps")]
        Default = 16000,

        [Description("24 kbps")]
        kbps_24 = 24000,

        [Description("32 kbps")]
        kbps_32 = 32000,

        [Description("64 kbps")]
        kbps_64 = 64000,

        [Description("96 kbps")]
        kbps_96 = 96000,

        [Description("128 kbps")]
        kbps_128 = 128000,

        [Description("192 kbps")]
        kbps_192 = 192000,

        [Description("256 kbps")]
        kbps_256 = 256000,

        [Description("320 kbps")]
        kbps_320 = 320000
    }
}
