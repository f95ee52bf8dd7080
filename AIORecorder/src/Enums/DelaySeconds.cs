/*
 * Each member's integer value is its number of seconds, from 0 to 5, and its description is the
 * matching display text.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum DelaySeconds
    {
        [Description("0 Seconds")]
        ZeroSecond = 0,

        [Description("1 Second")]
        OneSecond = 1,

        [Description("2 Seconds")]
        TwoSeconds = 2,

        [Description("3 Seconds")]
        ThreeSeconds = 3,

        [Description("4 Seconds")]
        FourSeconds = 4,

        [Description("5 Seconds")]
        FiveSeconds = 5
    }
}
