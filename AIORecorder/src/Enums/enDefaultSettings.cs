/*
 * Defines the fixed choices for the recorder's settings: video source, codec, frame rate, bit
 * rate, orientation, screen width and height, call-recording mode, record quality, save folder and
 * screen-record resolution. Each member carries display text in a System.ComponentModel
 * Description attribute. Several enums store the real quantity as the member's integer (frames per
 * second, bits per second, degrees, pixels), so a cast to int yields a usable number. The quality
 * and resolution enums instead pack a width and a height into one integer by writing their digits
 * side by side, and both give the same size the same number.
 */
namespace AIORecorder.Enums
{
    using System.ComponentModel;

    #region Enumeration Classes

    public enum enVideoSource
    {
        /// <summary>
        /// The Description text is attribute metadata and leaves the member's value unchanged;
        /// getting the text back means reading the attribute from the enum field by reflection.
        /// </summary>
        [Description("Default")]
        Default = 0,

        [Description("Camera")]
        Camera = 1,

        [Description("Surface")]
        Surface = 2,
    }

    /// <summary>
    /// Values 0 to 5 line up, in order, with the integer constants of Android's
    /// MediaRecorder.VideoEncoder: DEFAULT, H263, H264, MPEG_4_SP, VP8 and HEVC.
    /// </summary>
    public enum enVideoCodec
    {
        [Description("Default")]
        Default = 0,

        [Description("H263")]
        H263 = 1,

        [Description("H264")]
        H264 = 2,

        /// <summary>
        /// The member name Mpeg4_Sp differs from its Description text Mpeg4Sp, so ToString() and
        /// the attribute give different strings for this entry.
        /// </summary>
        [Description("Mpeg4Sp")]
        Mpeg4_Sp = 3,

        [Description("Vp8")]
        Vp8 = 4,

        [Description("Hevc")]
        Hevc = 5
    }

    /// <summary>
    /// Each member's integer is the rate in frames per second. No member is 0, so
    /// default(enVideoFrameRate) is a value with no name or description.
    /// </summary>
    public enum enVideoFrameRate
    {
        [Description("12 fps")]
        Frame_Rate_12 = 12,

        [Description("24 fps")]
        Frame_Rate_24 = 24,

        /// <summary>
        /// The 30 fps entry is named Default rather than Frame_Rate_30, so parsing the text
        /// Frame_Rate_30 fails, while (int)Default is still 30.
        /// </summary>
        [Description("30 fps")]
        Default = 30,

        [Description("45 fps")]
        Frame_Rate_45 = 45,

        [Description("60 fps")]
        Frame_Rate_60 = 60,

        [Description("90 fps")]
        Frame_Rate_90 = 90,

        [Description("120 fps")]
        Frame_Rate_120 = 120,

        [Description("180 fps")]
        Frame_Rate_180 = 180,

        [Description("240 fps")]
        Frame_Rate_240 = 240,
    }

    /// <summary>
    /// Members hold bits per second, written as kilobits times 1000, e.g. kbps_128 = 128 * 1000 =
    /// 128000. The largest, mbps_48 at 48000000, fits easily in the enum's int type, and no member
    /// is 0.
    /// </summary>
    public enum enVideoBitRate
    {
        [Description("56 kbps")]
        kbps_56 = 56 * 1000,

        [Description("64 kbps")]
        kbps_64 = 64 * 1000,

        [Description("100 kbps")]
        kbps_100 = 100 * 1000,

        [Description("128 kbps")]
        kbps_128 = 128 * 1000,

        [Description("130 kbps")]
        kbps_130 = 130 * 1000,

        [Description("200 kbps")]
        kbps_200 = 200 * 1000,

        [Description("240 kbps")]
        kbps_240 = 240 * 1000,

        [Description("280 kbps")]
        kbps_280 = 280 * 1000,

        /// <summary>
        /// The 384 kbps entry is named Default and equals 384000. It keeps its place in the
        /// ascending order, between kbps_280 and kbps_400.
        /// </summary>
        [Description("384 kbps")]
        Default = 384 * 1000,

        [Description("400 kbps")]
        kbps_400 = 400 * 1000,

        [Description("440 kbps")]
        kbps_440 = 440 * 1000,

        [Description("500 kbps")]
        kbps_500 = 500 * 1000,

        [Description("520 kbps")]
        kbps_520 = 520 * 1000,

        [Description("640 kbps")]
        kbps_640 = 640 * 1000,

        [Description("800 kbps")]
        kbps_800 = 800 * 1000,

        [Description("980 kbps")]
        kbps_980 = 980 * 1000,

        /// <summary>
        /// From here up to kbps_1860 the names keep the kbps_ prefix although the text reads in
        /// mbps, e.g. kbps_1500 = 1500000 is shown as 1.5 mbps. The mbps_ names begin at 2 mbps.
        /// </summary>
        [Description("1 mbps")]
        kbps_1000 = 1000 * 1000,

        [Description("1.2 mbps")]
        kbps_1200 = 1200 * 1000,

        [Description("1.22 mbps")]
        kbps_1220 = 1220 * 1000,

        [Description("1.5 mbps")]
        kbps_1500 = 1500 * 1000,

        [Description("1.86 mbps")]
        kbps_1860 = 1860 * 1000,

        [Description("2 mbps")]
        mbps_2 = 2000 * 1000,

        [Description("4 mbps")]
        mbps_4 = 4000 * 1000,

        [Description("6 mbps")]
        mbps_6 = 6000 * 1000,

        [Description("8 mbps")]
        mbps_8 = 8000 * 1000,

        [Description("10 mbps")]
        mbps_10 = 10000 * 1000,

        [Description("12 mbps")]
        mbps_12 = 12000 * 1000,

        [Description("14 mbps")]
        mbps_14 = 14000 * 1000,

        [Description("16 mbps")]
        mbps_16 = 16000 * 1000,

        [Description("18 mbps")]
        mbps_18 = 18000 * 1000,

        [Description("20 mbps")]
        mbps_20 = 20000 * 1000,
        [Description("48 mbps")]
        mbps_48 = 48000 * 1000,
    }

    /// <summary>
    /// The integer is the rotation in degrees, limited to the four right angles 0, 90, 180 and 270.
    /// These are the angles Android's MediaRecorder.setOrientationHint supports.
    /// </summary>
    public enum enOrientationHint
    {
        [Description("0 degree")]
        Orientation_0 = 0,

        [Description("90 degree")]
        Orientation_90 = 90,

        [Description("180 degree")]
        Orientation_180 = 180,

        [Description("270 degree")]
        Orientation_270 = 270,
    }

    /// <summary>
    /// Each member's integer is the width in pixels, so (int)Width_1280 is 1280. No member is 0.
    /// </summary>
    public enum enScreenWidth
    {
        [Description("144 px")]
        Width_144 = 144,

        [Description("240 px")]
        Width_240 = 240,

        [Description("360 px")]
        Width_360 = 360,

        [Description("480 px")]
        Width_480 = 480,

        [Description("540 px")]
        Width_540 = 540,

        [Description("600 px")]
        Width_600 = 600,

        [Description("640 px")]
        Width_640 = 640,

        [Description("720 px")]
        Width_720 = 720,

        [Description("768 px")]
        Width_768 = 768,

        [Description("800 px")]
        Width_800 = 800,

        [Description("854 px")]
        Width_854 = 854,

        [Description("960 px")]
        Width_960 = 960,

        [Description("1024 px")]
        Width_1024 = 1024,

        [Description("1080 px")]
        Width_1080 = 1080,

        [Description("1200 px")]
        Width_1200 = 1200,

        [Description("1280 px")]
        Width_1280 = 1280,

        [Description("1440 px")]
        Width_1440 = 1440,

        [Description("1600 px")]
        Width_1600 = 1600,

        [Description("1920 px")]
        Width_1920 = 1920,

        [Description("2048 px")]
        Width_2048 = 2048,

        [Description("2560 px")]
        Width_2560 = 2560,

        [Description("2960 px")]
        Width_2960 = 2960,
    }

    /// <summary>
    /// Heights use the same scheme as enScreenWidth, but the two lists differ, e.g. 176 and 3200
    /// appear only here and 2960 only among the widths.
    /// </summary>
    public enum enScreenHeight
    {
        [Description("176 px")]
        Height_176 = 176,

        [Description("320 px")]
        Height_320 = 320,

        [Description("480 px")]
        Height_480 = 480,

        [Description("540 px")]
        Height_540 = 540,

        [Description("600 px")]
        Height_600 = 600,

        [Description("640 px")]
        Height_640 = 640,

        [Description("720 px")]
        Height_720 = 720,

        [Description("800 px")]
        Height_800 = 800,

        [Description("854 px")]
        Height_854 = 854,

        [Description("960 px")]
        Height_960 = 960,

        [Description("1024 px")]
        Height_1024 = 1024,

        [Description("1080 px")]
        Height_1080 = 1080,

        [Description("1200 px")]
        Height_1200 = 1200,

        [Description("1280 px")]
        Height_1280 = 1280,

        [Description("1440 px")]
        Height_1440 = 1440,

        [Description("1536 px")]
        Height_1536 = 1536,

        [Description("1600 px")]
        Height_1600 = 1600,

        [Description("1920 px")]
        Height_1920 = 1920,

        [Description("2280 px")]
        Height_2280 = 2280,

        [Description("2310 px")]
        Height_2310 = 2310,

        [Description("2340 px")]
        Height_2340 = 2340,

        [Description("2400 px")]
        Height_2400 = 2400,

        [Description("2560 px")]
        Height_2560 = 2560,

        [Description("3040 px")]
        Height_3040 = 3040,

        [Description("3088 px")]
        Height_3088 = 3088,

        [Description("3200 px")]
        Height_3200 = 3200,
    }

    /// <summary>
    /// The values are 0 and 3, not consecutive, so a member's integer is not its position in the
    /// list, and a list index cast to this type can give an unnamed value.
    /// </summary>
    public enum enRecordContactTypes
    {
        [Description("Automatically record all calls")]
        Auto_Record_All_Calls = 0,

        [Description("Manually record calls")]
        Manually_Record_On_Call = 3
    }

    /// <summary>
    /// Each named size packs the width digits followed by the height digits into one int:
    /// w1280x720h = 1280720 is 1280 then 720, and w176x144h = 176144. Custom is -1, outside that
    /// scheme, and no member is 0.
    /// </summary>
    public enum enVideoRecordQuality
    {
        [Description("Custom")]
        Custom = -1,

        [Description("SD 144p")]
        w176x144h = 176144,

        [Description("SD 240p")]
        w320x240h = 320240,

        [Description("SD 480p")]
        w640x480h = 640480,

        [Description("HD 720p")]
        w1280x720h = 1280720,

        [Description("FHD 1080p")]
        w1920x1080h = 19201080,
    }

    public enum enSaveFolders
    {
        [Description("Default")]
        Default = 0,

        [Description("Downloads Folder")]
        Downloads_Folder = 1,
    }

    /// <summary>
    /// Custom is -1 and the named levels run from 1 to 3, so 0 names no member. Because the
    /// integers rise from Low to High, the levels can be compared numerically.
    /// </summary>
    public enum enScreenRecordQuality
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

    /// <summary>
    /// Uses the same packing as enVideoRecordQuality, e.g. w600x1024h = 6001024. The five sizes
    /// listed in both enums (176144, 320240, 640480, 1280720, 19201080) carry identical integers,
    /// so a cast between the two keeps the size. Many sizes are listed in both orientations, e.g.
    /// 144 × 176 and 176 × 144.
    /// </summary>
    public enum enScreenRecordResolutions
    {
        [Description("144 × 176")]
        w144x176h = 144176,

        [Description("176 × 144")]
        w176x144h = 176144,

        [Description("180 × 320")]
        w180x320h = 180320,

        [Description("240 × 320")]
        w240x320h = 240320,

        [Description("320 × 180")]
        w320x180h = 320180,

        [Description("320 × 240")]
        w320x240h = 320240,

        [Description("320 × 480")]
        w320x480h = 320480,

        [Description("360 × 480")]
        w360x480h = 360480,

        [Description("360 × 640")]
        w360x640h = 360640,

        [Description("400 × 800")]
        w400x800h = 400800,

        [Description("480 × 640")]
        w480x640h = 480640,

        [Description("480 × 800")]
        w480x800h = 480800,

        [Description("480 × 854")]
        w480x854h = 480854,

        [Description("480 × 360")]
        w480x360h = 480360,

        [Description("480 × 320")]
        w480x320h = 480320,

        [Description("540 × 960")]
        w540x960h = 540960,

        [Description("600 × 1024")]
        w600x1024h = 6001024,

        [Description("600 × 800")]
        w600x800h = 600800,

        [Description("640 × 360")]
        w640x360h = 640360,

        [Description("640 × 480")]
        w640x480h = 640480,

        [Description("640 × 1136")]
        w640x1136h = 6401136,

        [Description("640 × 960")]
        w640x960h = 640960,

        [Description("720 × 1280")]
        w720x1280h = 7201280,

        [Description("750 × 1334")]
        w750x1334h = 7501334,

        [Description("768 × 1280")]
        w768x1280h = 7681280,

        [Description("768 × 1024")]
        w768x1024h = 7681024,

        [Description("800 × 1280")]
        w800x1280h = 8001280,

        [Description("800 × 480")]
        w800x480h = 800480,

        [Description("800 × 400")]
        w800x400h = 800400,

        [Description("800 × 600")]
        w800x600h = 800600,

        [Description("854 × 480")]
        w854x480h = 854480,

        [Description("869 × 1440")]
        w869x1440h = 8691440,

        [Description("960 × 540")]
        w960x540h = 960540,

        [Description("960 × 640")]
        w960x640h = 960640,

        [Description("1024 × 600")]
        w1024x600h = 1024600,

        [Description("1024 × 768")]
        w1024x768h = 1024768,

        [Description("1080 × 1920")]
        w1080x1920h = 10801920,

        [Description("1080 × 2310")]
        w1080x2310h = 10802310,

        [Description("1080 × 2400")]
        w1080x2400h = 10802400,

        [Description("1080 × 2340")]
        w1080x2340h = 10802340,

        [Description("1080 × 2280")]
        w1080x2280h = 10802280,

        [Description("1080 × 2160")]
        w1080x2160h = 10802160,
        [Description("1080 × 2220")]
        w1080x2220h = 10802220,

        [Description("1136 × 640")]
        w1136x640h = 1136640,

        [Description("1200 × 1920")]
        w1200x1920h = 12001920,

        [Description("1200 × 1600")]
        w1200x1600h = 12001600,

        [Description("1280 × 720")]
        w1280x720h = 1280720,

        [Description("1280 × 800")]
        w1280x800h = 1280800,

        [Description("1280 × 768")]
        w1280x768h = 1280768,

        [Description("1334 × 750")]
        w1334x750h = 1334750,

        [Description("1440 × 2560")]
        w1440x2560h = 14402560,

        [Description("1440 × 3200")]
        w1440x3200h = 14403200,

        [Description("1440 × 3088")]
        w1440x3088h = 14403088,

        [Description("1440 × 3040")]
        w1440x3040h = 14403040,

        [Description("1440 × 869")]
        w1440x869h = 1440869,

        [Description("1440 × 2960")]
        w1440x2960h = 14402960,

        [Description("1440 × 3120")]
        w1440x3120h = 14403120,

        [Description("1536 × 2048")]
        w1536x2048h = 15362048,

        [Description("1600 × 1200")]
        w1600x1200h = 16001200,

        [Description("1600 × 2560")]
        w1600x2560h = 16002560,

        [Description("1700 × 2560")]
        w1700x2560h = 17002560,

        [Description("1800 × 2560")]
        w1800x2560h = 18002560,

        [Description("1920 × 1080")]
        w1920x1080h = 19201080,

        [Description("1920 × 1200")]
        w1920x1200h = 19201200,

        [Description("2048 × 1536")]
        w2048x1536h = 20481536,

        [Description("2048 × 2732")]
        w2048x2732h = 20482732,

        [Description("2160 × 3840")]
        w2160x3840h = 21603840,

        [Description("2160 × 4096")]
        w2160x4096h = 21604096,

        [Description("2160 × 1080")]
        w2160x1080h = 21601080,

        [Description("2220 × 1080")]
        w2220x1080h = 22201080,

        [Description("2280 × 1080")]
        w2280x1080h = 22801080,

        [Description("2310 × 1080")]
        w2310x1080h = 23101080,

        [Description("2340 × 1080")]
        w2340x1080h = 23401080,

        [Description("2400 × 1080")]
        w2400x1080h = 24001080,

        [Description("2560 × 1440")]
        w2560x1440h = 25601440,

        [Description("2560 × 1600")]
        w2560x1600h = 25601600,

        [Description("2560 × 1700")]
        w2560x1700h = 25601700,

        [Description("2560 × 1800")]
        w2560x1800h = 25601800,

        [Description("2732 × 2048")]
        w2732x2048h = 27322048,

        [Description("2960 × 1440")]
        w2960x1440h = 29601440,

        [Description("3040 × 1440")]
        w3040x1440h = 30401440,

        [Description("3088 × 1440")]
        w3088x1440h = 30881440,

        [Description("3120 × 1440")]
        w3120x1440h = 31201440,

        [Description("3200 × 1440")]
        w3200x1440h = 32001440,

        [Description("3840 × 2160")]
        w3840x2160h = 38402160,

        [Description("4096 × 2160")]
        w4096x2160h = 40962160,

        /// <summary>
        /// The largest packed value, 76804320 for the next entry, is far below int.MaxValue
        /// (2147483647), so the default int underlying type holds every member.
        /// </summary>
        [Description("4320 × 7680")]
        w4320x7680h = 43207680,

        [Description("7680 × 4320")]
        w7680x4320h = 76804320,
    }

    #endregion
}
