/*
 * Each value packs width and height into one number: width times a multiplier, plus height.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enCameraResolutions
    {
        /// <summary>
        /// Entries up to 1280 x 720 use a multiplier of 1000: 1280 * 1000 + 720 = 1280720.
        /// </summary>
        [Description("SD 176 x 144")]
        w176x144h = ((176 * 1000) + 144),

        [Description("SD 320 x 180")]
        w320x180h = ((320 * 1000) + 180),

        [Description("SD 320 x 240")]
        w320x240h = ((320 * 1000) + 240),

        [Description("SD 480 x 360")]
        w480x360h = ((480 * 1000) + 360),

        [Description("SD 640 x 360")]
        w640x360h = ((640 * 1000) + 360),

        [Description("SD 640 x 480")]
        w640x480h = ((640 * 1000) + 480),

        [Description("HD 1280 x 720")]
        w1280x720h = ((1280 * 1000) + 720),

        /// <summary>
        /// From 1920 x 1080 upward the multiplier is 10000: 1920 * 10000 + 1080 = 19201080.
        /// </summary>
        [Description("FHD 1920 x 1080")]
        w1920x1080h = ((1920 * 10000) + 1080),

        [Description("UHD 3840 × 2160")]
        w3840x2160h = ((3840 * 10000) + 2160),

        [Description("4K 4096 × 2160")]
        w4096x2160h = ((4096 * 10000) + 2160),

        [Description("8K 7680 × 4320")]
        w7680x4320h = ((7680 * 10000) + 4320)
    }
}
