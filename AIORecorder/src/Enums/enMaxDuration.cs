/*
 * Duration limits in milliseconds, computed as hours * 60 * 60 * 1000. One hour is 3600000 and ten
 * hours is 36000000, both within int range.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enMaxDuration
    {
        [Description("1 Hour")]
        One_Hour = (1 * 60 * 60 * 1000),

        [Description("2 Hours")]
        Two_Hours = (2 * 60 * 60 * 1000),

        [Description("3 Hours")]
        Three_Hours = (3 * 60 * 60 * 1000),

        [Description("4 Hours")]
        Four_Hours = (4 * 60 * 60 * 1000),

        [Description("5 Hours")]
        Five_Hours = (5 * 60 * 60 * 1000),

        [Description("10 Hours")]
        Ten_Hours = (10 * 60 * 60 * 1000)
    }
}
