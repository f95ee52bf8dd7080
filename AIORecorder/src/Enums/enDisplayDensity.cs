/*
 * Screen densities whose values are the dots per inch given in each description. The common levels
 * carry names (Low 120, Default 160, Tv 213, High 240, Xhigh 320, Xxhigh 480, Xxxhigh 640), and
 * the steps between are named D plus their value.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enDisplayDensity
    {
        //See Android (API-23) Android.Util.DisplayMetrics.DensityX for values

        [Description("120 dpi - Low")]
        Low = 120,

        [Description("140 dpi")]
        D140 = 140,

        /// <summary>
        /// Default is the 160 dpi member, while default(enDisplayDensity) is 0 and names no member.
        /// </summary>
        [Description("160 dpi - Default")]
        Default = 160,

        [Description("180 dpi")]
        D180 = 180,

        [Description("200 dpi")]
        D200 = 200,

        [Description("213 dpi - TV")]
        Tv = 213,

        [Description("220 dpi")]
        D220 = 220,

        [Description("240 dpi - High")]
        High = 240,

        [Description("260 dpi")]
        D260 = 260,

        [Description("280 dpi")]
        D280 = 280,

        [Description("300 dpi")]
        D300 = 300,

        [Description("320 dpi - X High")]
        Xhigh = 320,

        [Description("340 dpi")]
        D340 = 340,

        [Description("360 dpi")]
        D360 = 360,

        [Description("400 dpi")]
        D400 = 400,

        [Description("420 dpi")]
        D420 = 420,

        [Description("440 dpi")]
        D440 = 440,

        [Description("480 dpi - XX High")]
        Xxhigh = 480,

        [Description("560 dpi")]
        D560 = 560,

        [Description("600 dpi")]
        D600 = 600,

        [Description("640 dpi - XXX High")]
        Xxxhigh = 640
    }
}
