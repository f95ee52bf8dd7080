// Stand-in for the Android platform's plain types (enums with Android's numbers, Uri, Bundle,
// Build, Manifest permissions, Settings actions, sizes and metrics).
using System;
using System.Collections.Generic;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string BindAccessibilityService = "android.permission.BIND_ACCESSIBILITY_SERVICE";
            public const string SystemAlertWindow = "android.permission.SYSTEM_ALERT_WINDOW";
            public const string ForegroundService = "android.permission.FOREGROUND_SERVICE";
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 10 (API 29).</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder { }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
        public const string DirectoryMusic = "Music";
        public const string DirectoryMovies = "Movies";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Stubs.Device.DeviceState.Sub("storage", "emulated", "0"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Stubs.Device.DeviceState.Sub("storage", "emulated", "0", type));
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _s;
        Uri(string s) { _s = s; }
        public static Uri Parse(string s) => new Uri(s);
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri._s.TrimEnd('/') + "/" + pathSegment);
        public static string Encode(string s) => System.Uri.EscapeDataString(s ?? "");
        public static string Decode(string s) => System.Uri.UnescapeDataString(s ?? "");
        public string Path => _s.StartsWith("file://") ? _s.Substring(7) : (System.Uri.TryCreate(_s, UriKind.Absolute, out var u) ? u.AbsolutePath : _s);
        public string LastPathSegment => Decode(_s.Substring(_s.LastIndexOf('/') + 1));
        public override string ToString() => _s;
    }
}

namespace Android.Util
{
    public class Size : Java.Lang.Object
    {
        public Size(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() => Width + "x" + Height;
    }

    public enum DisplayMetricsDensity
    {
        Default = 160, Low = 120, Medium = 160, Tv = 213, High = 240, D260 = 260, D280 = 280, D300 = 300, Xhigh = 320,
        D340 = 340, D360 = 360, D400 = 400, D420 = 420, D440 = 440, D450 = 450, Xxhigh = 480, D560 = 560, D600 = 600, Xxxhigh = 640
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2340;
        public float Density { get; set; } = 2.75f;
        public int DensityDpi { get; set; } = 440;
        public float Xdpi { get; set; } = 400f;
        public float Ydpi { get; set; } = 400f;
    }



}

namespace Android.Telephony
{
    public enum CallState { Idle = 0, Ringing = 1, Offhook = 2 }
}

namespace Android.Hardware.Camera2
{
    public enum LensFacing { Front = 0, Back = 1, External = 2 }
}

namespace Android.Media
{
    public enum AudioSource
    {
        Default = 0, Mic = 1, VoiceUplink = 2, VoiceDownlink = 3, VoiceCall = 4, Camcorder = 5, VoiceRecognition = 6,
        VoiceCommunication = 7, RemoteSubmix = 8, Unprocessed = 9, VoicePerformance = 10
    }
    public enum OutputFormat
    {
        Default = 0, ThreeGpp = 1, Mpeg4 = 2, RawAmr = 3, AmrNb = 3, AmrWb = 4, AacAdts = 6, Mpeg2Ts = 8, Webm = 9, Heif = 10, Ogg = 11
    }
    public enum AudioEncoder { Default = 0, AmrNb = 1, AmrWb = 2, Aac = 3, HeAac = 4, AacEld = 5, Vorbis = 6, Opus = 7 }
    public enum VideoSource { Default = 0, Camera = 1, Surface = 2 }
    public enum VideoEncoder { Default = 0, H263 = 1, H264 = 2, Mpeg4Sp = 3, Vp8 = 4, Hevc = 5, Vp9 = 6, DolbyVision = 7, Av1 = 8 }
}
