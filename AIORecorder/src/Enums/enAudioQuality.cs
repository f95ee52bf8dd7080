/*
 * Quality presets rise from Low 1 to High 3, with Custom apart at -1. default(enAudioQuality) is 0
 * and names no member.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enAudioQuality
    {
        [Description("Custom")]
        Custom = -1,

        [Description("Low")]
        Low = 1,

        [Description("Medium")]
        Medium = 2,

        [Description("High")]
        High = 3,
    }
}
