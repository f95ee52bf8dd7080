/*
 * Two directions with opposite signs, +1 and -1. default(RotationType) is 0, which matches neither
 * member.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum RotationType
    {
        [Description("Clockwise")]
        Clockwise = 1,

        [Description("Anti-Clockwise")]
        AntiClockwise = -1
    }
}
