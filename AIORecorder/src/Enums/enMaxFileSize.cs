/*
 * Size limits in bytes using 1024-based units, so 10 MB is 10 * 1024 * 1024 = 10485760.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enMaxFileSize : long
    {
        [Description("10 MB")]
        Ten_MB = 10485760,

        [Description("20 MB")]
        Twenty_MB = 20971520,

        [Description("50 MB")]
        Fifty_MB = 52428800,

        [Description("100 MB")]
        Hundred_MB = 104857600,

        [Description("1 GB")]
        One_GB = 1073741824,

        /// <summary>
        /// 10737418240 is beyond int's range, so it fits only because the enum's base type is long.
        /// </summary>
        [Description("10 GB")]
        Ten_GB = 10737418240L
    }
}
