/*
 * Keeps the recorder's configuration as typed static properties over the key-value store returned
 * by CrossSettings.Current. Each getter reads the key equal to its own property name and falls
 * back to a built-in default while nothing is stored under that key. Each setter recovers the same
 * name at run time from its accessor method and writes under it, so a read after a write returns
 * the written value. Choices backed by enums are stored as plain ints and must be cast back by
 * callers. The properties are grouped into call, audio, video and screen recording,
 * floating-control positions and general app state, and a few of them have only a getter or return
 * fixed text.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Reflection;
using AIORecorder.Enums;

namespace AIORecorder.Helpers;
public class clsSettings
{
    /// <summary>
    /// Prefix removed from the running setter's method name to get the storage key: the setter of
    /// property X runs as a method named set_X, which becomes X, the same string nameof(X) gives
    /// the getter. Replace removes every occurrence, so a property whose own name contained set_
    /// would write under a different key than it reads.
    /// </summary>
    private const string SET_STRING = "set_";
    /// <summary>
    /// Fetched from CrossSettings.Current on every access instead of being cached, so each property
    /// below reads and writes through whatever instance the plugin exposes at that moment.
    /// </summary>
    public static ISettings AppSettings
    {
        get { return CrossSettings.Current; }
    }

    #region CallRecord Settings:

    /// <summary>
    /// The getter takes its key from nameof and the setter derives its key by reflection, and both
    /// yield CALL_RECORD_DB_THRESHOLD_START. Renaming a property therefore renames its key, so a
    /// value saved under the old name is no longer read and the default of 0 comes back.
    /// </summary>
    public static int CALL_RECORD_DB_THRESHOLD_START
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_DB_THRESHOLD_START), 0); }
        // GetCurrentMethod returns the accessor now running, here
        // set_CALL_RECORD_DB_THRESHOLD_START; stripping SET_STRING leaves the key the getter uses.
        // Every setter in the class repeats this line unchanged, which works because the key is
        // never written out by hand.
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    /// <summary>
    /// Defaults to 150 against a start default of 0. This pair is stored apart from the
    /// audio-record pair, whose defaults are 5 and 145, so changing one group leaves the other as
    /// it was.
    /// </summary>
    public static int CALL_RECORD_DB_THRESHOLD_STOP
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_DB_THRESHOLD_STOP), 150); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    /// <summary>
    /// The enum member is cast to int because the store keeps a plain integer. Callers must cast
    /// the number back to AudioRecordingEngine, and a stored int that matches no member still comes
    /// back as that number.
    /// </summary>
    public static int CALL_RECORD_RECORD_ENGINE
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_RECORD_ENGINE), (int)AudioRecordingEngine.MediaRecorder); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    /// <summary>
    /// Reads as true while unset, so a fresh install starts with this option on until false is
    /// stored.
    /// </summary>
    public static bool MAXIMIZE_CALL_VOLUME
    {
        get { return AppSettings.GetValueOrDefault(nameof(MAXIMIZE_CALL_VOLUME), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    /// <summary>
    /// Horizontal position of the call-record control, defaulting to 0; it is paired with
    /// CALL_RECORD_CONTROL_Y under separate keys.
    /// </summary>
    public static int CALL_RECORD_CONTROL_X
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_CONTROL_X), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_CONTROL_Y
    {
        // The default comes from clsFrequent.dp_to_px(100). C# evaluates that argument before
        // GetValueOrDefault runs, so the conversion happens on every read, even when a stored
        // value exists and is the one returned.
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_CONTROL_Y), clsFrequent.dp_to_px(100)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_CONTACT_TYPE
    {
        // Defaults to the int value of enRecordContactTypes.Auto_Record_All_Calls; the stored
        // number has to be cast back to that enum by whoever reads it.
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_CONTACT_TYPE), (int)enRecordContactTypes.Auto_Record_All_Calls); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_AUDIO_SOURCE
    {
        // Source used for ordinary calls, defaulting to Android.Media.AudioSource.VoiceRecognition
        // stored as its int. It is kept apart from the source used for VoIP calls below.
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_AUDIO_SOURCE), (int)Android.Media.AudioSource.VoiceRecognition); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_VOIP_AUDIO_SOURCE
    {
        // Separate key for VoIP calls, defaulting to Android.Media.AudioSource.Camcorder, so the
        // two call kinds can use different sources without affecting each other.
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_VOIP_AUDIO_SOURCE), (int)Android.Media.AudioSource.Camcorder); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_QUALITY
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_QUALITY), (int)enAudioQuality.High); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_AUDIO_CHANNEL
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_AUDIO_CHANNEL), (int)enAudioChannels.Stereo); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_AUDIO_BITRATE
    {
        // Bitrate and sample rate below both default to the Default member of their own enums,
        // stored as ints like every other enum-backed choice here.
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_AUDIO_BITRATE), (int)enAudioBitRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_AUDIO_SAMPLERATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_AUDIO_SAMPLERATE), (int)enAudioSampleRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_FILE_FORMAT
    {
        // The container default is Android.Media.OutputFormat.Mpeg4, held as the platform enum's
        // int value.
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_FILE_FORMAT), (int)Android.Media.OutputFormat.Mpeg4); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int CALL_RECORD_AUDIO_CODEC
    {
        get { return AppSettings.GetValueOrDefault(nameof(CALL_RECORD_AUDIO_CODEC), (int)Android.Media.AudioEncoder.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    #endregion

    #region AudioRecord Settings:

    public static int AUDIO_RECORD_DB_THRESHOLD_START
    {
        // Defaults to 5, with the stop threshold below defaulting to 145; these keys are
        // independent of the call-record thresholds of 0 and 150.
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_DB_THRESHOLD_START), 5); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static int AUDIO_RECORD_DB_THRESHOLD_STOP
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_DB_THRESHOLD_STOP), 145); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_RECORD_ENGINE
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_RECORD_ENGINE), (int)AudioRecordingEngine.MediaRecorder); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_AUDIO_SOURCE
    {
        // Audio recording uses Android.Media.AudioSource.Default here, unlike the call sources
        // above, which default to specific sources.
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_AUDIO_SOURCE), (int)Android.Media.AudioSource.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_QUALITY
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_QUALITY), (int)enAudioQuality.High); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_AUDIO_CHANNEL
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_AUDIO_CHANNEL), (int)enAudioChannels.Stereo); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_AUDIO_BITRATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_AUDIO_BITRATE), (int)enAudioBitRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_AUDIO_SAMPLERATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_AUDIO_SAMPLERATE), (int)enAudioSampleRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_FILE_FORMAT
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_FILE_FORMAT), (int)Android.Media.OutputFormat.Mpeg4); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_AUDIO_CODEC
    {
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_AUDIO_CODEC), (int)Android.Media.AudioEncoder.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AUDIO_RECORD_MAX_DURATION
    {
        // The default is the int value of enMaxDuration.Five_Hours rather than a literal. The
        // stored number follows that enum's values, unlike the video and screen maxima, whose
        // default is the literal 3,600,000.
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_MAX_DURATION), (int)enMaxDuration.Five_Hours); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static long AUDIO_RECORD_MAX_FILE_SIZE
    {
        // The (long) cast binds to the first 1024, so the whole product is computed as long: 1024
        // * 1024 * 1024 = 1,073,741,824. The value is read and written through the long overloads
        // of the store.
        get { return AppSettings.GetValueOrDefault(nameof(AUDIO_RECORD_MAX_FILE_SIZE), (long)1024 * 1024 * 1024); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    #endregion

    #region VideoRecord Settings:

    public static int VIDEO_RECORD_PREVIEW_WIDTH_PX
    {
        // Preview size defaults are dp_to_px(90) wide and dp_to_px(120) high, converted on every
        // read. The screen-record camera overlay uses the same numbers under its own keys.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_PREVIEW_WIDTH_PX), clsFrequent.dp_to_px(90)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_PREVIEW_HEIGHT_PX
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_PREVIEW_HEIGHT_PX), clsFrequent.dp_to_px(120)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_PREVIEW_POS_X
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_PREVIEW_POS_X), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_PREVIEW_POS_Y
    {
        // The preview starts at X 0 and Y dp_to_px(56) until a position is stored; X and Y are
        // saved as separate keys, so each is written on its own.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_PREVIEW_POS_Y), clsFrequent.dp_to_px(56)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_CAMERA
    {
        // Defaults to CameraFacing.Rear held as an int.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_CAMERA), (int)CameraFacing.Rear); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static bool VIDEO_RECORD_SHOW_PREVIEW
    {
        // Preview display and audio capture both read as true while unset.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_SHOW_PREVIEW), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static bool VIDEO_RECORD_RECORD_AUDIO
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_RECORD_AUDIO), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    /// <summary>
    /// Has only a getter, so nothing in this class writes this key. Reads return
    /// Android.Media.VideoSource.Camera unless some other code stores a value under the same name.
    /// </summary>
    public static int VIDEO_RECORD_VIDEO_SOURCE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_VIDEO_SOURCE), (int)Android.Media.VideoSource.Camera); }
    }

    public static int VIDEO_RECORD_AUDIO_SOURCE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_AUDIO_SOURCE), (int)Android.Media.AudioSource.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_QUALITY
    {
        // Quality and VIDEO_RECORD_RESOLUTION both default to a member named w640x480h, but they
        // come from two different enums and are stored under two keys, so changing one leaves the
        // other as it was.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_QUALITY), (int)enVideoRecordQuality.w640x480h); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_FILE_FORMAT
    {
        // Video defaults to Android.Media.OutputFormat.Default, while audio recording defaults to
        // Mpeg4.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_FILE_FORMAT), (int)Android.Media.OutputFormat.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_AUDIO_CHANNEL
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_AUDIO_CHANNEL), (int)enAudioChannels.Stereo); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_AUDIO_BITRATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_AUDIO_BITRATE), (int)enAudioBitRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_AUDIO_SAMPLERATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_AUDIO_SAMPLERATE), (int)enAudioSampleRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_AUDIO_CODEC
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_AUDIO_CODEC), (int)Android.Media.AudioEncoder.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_VIDEO_BITRATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_VIDEO_BITRATE), (int)enVideoBitRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_VIDEO_FRAMERATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_VIDEO_FRAMERATE), (int)enVideoFrameRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_VIDEO_CODEC
    {
        // Video and screen recording both default to Android.Media.VideoEncoder.H264, each under
        // its own key.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_VIDEO_CODEC), (int)Android.Media.VideoEncoder.H264); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_RESOLUTION
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_RESOLUTION), (int)enCameraResolutions.w640x480h); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_MAX_DURATION
    {
        // 60 * 60 * 1000 = 3,600,000, computed as int. SCREEN_RECORD_MAX_DURATION uses the same
        // literal default.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_MAX_DURATION), 60 * 60 * 1000); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static long VIDEO_RECORD_MAX_FILE_SIZE
    {
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_MAX_FILE_SIZE), (long)1024 * 1024 * 1024); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int VIDEO_RECORD_ORIENTATION_HINT
    {
        // Defaults to enOrientationHint.Orientation_90, while the screen-record hint defaults to
        // Orientation_0.
        get { return AppSettings.GetValueOrDefault(nameof(VIDEO_RECORD_ORIENTATION_HINT), (int)enOrientationHint.Orientation_90); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    #endregion

    #region ScreenRecord Settings:

    public static int SCREEN_RECORD_START_SECONDS
    {
        // Defaults to the int value of DelaySeconds.ThreeSeconds, so the stored number is whatever
        // that enum member holds.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_START_SECONDS), (int)DelaySeconds.ThreeSeconds); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_PREVIEW_CAMERA
    {
        // Defaults to PreviewCamera.None; the camera size and position settings that follow are
        // stored even while this is None.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_PREVIEW_CAMERA), (int)PreviewCamera.None); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static int SCREEN_RECORD_CAMERA_WIDTH_PX
    {
        // Overlay size and position default to the same dp values as the video preview (90 by 120,
        // at X 0 and Y 56). They are kept under separate keys, so the two overlays can be placed
        // independently.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_CAMERA_WIDTH_PX), clsFrequent.dp_to_px(90)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_CAMERA_HEIGHT_PX
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_CAMERA_HEIGHT_PX), clsFrequent.dp_to_px(120)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_CAMERA_X
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_CAMERA_X), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_CAMERA_Y
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_CAMERA_Y), clsFrequent.dp_to_px(56)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_VIDEO_SOURCE
    {
        // Getter only, like VIDEO_RECORD_VIDEO_SOURCE: it returns
        // Android.Media.VideoSource.Surface unless a value is stored under this name elsewhere.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_VIDEO_SOURCE), (int)Android.Media.VideoSource.Surface); }
    }

    public static bool SCREEN_RECORD_RECORD_AUDIO
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_RECORD_AUDIO), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_AUDIO_SOURCE
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_AUDIO_SOURCE), (int)Android.Media.AudioSource.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_QUALITY
    {
        // Defaults to enScreenRecordQuality.Medium, while audio and call quality default to High
        // from a different enum.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_QUALITY), (int)enScreenRecordQuality.Medium); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_FILE_FORMAT
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_FILE_FORMAT), (int)Android.Media.OutputFormat.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_AUDIO_CHANNEL
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_AUDIO_CHANNEL), (int)enAudioChannels.Stereo); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_AUDIO_BITRATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_AUDIO_BITRATE), (int)enAudioBitRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_AUDIO_SAMPLERATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_AUDIO_SAMPLERATE), (int)enAudioSampleRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_AUDIO_CODEC
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_AUDIO_CODEC), (int)Android.Media.AudioEncoder.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_VIDEO_BITRATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_VIDEO_BITRATE), (int)enVideoBitRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_VIDEO_FRAMERATE
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_VIDEO_FRAMERATE), (int)enVideoFrameRate.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_VIDEO_CODEC
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_VIDEO_CODEC), (int)Android.Media.VideoEncoder.H264); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_RESOLUTION
    {
        // Defaults to enScreenRecordResolutions.w640x480h, a member of a different enum from the
        // video resolution's.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_RESOLUTION), (int)enScreenRecordResolutions.w640x480h); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_DISPLAY_DENSITY_V1
    {
        // Stores Android.Util.DisplayMetricsDensity.Default as an int until a density is saved.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_DISPLAY_DENSITY_V1), (int)Android.Util.DisplayMetricsDensity.Default); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_MAX_DURATION
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_MAX_DURATION), 60 * 60 * 1000); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static long SCREEN_RECORD_MAX_FILE_SIZE
    {
        // Same computation as the other maximum file sizes: a long product of 1,073,741,824.
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_MAX_FILE_SIZE), (long)1024 * 1024 * 1024); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int SCREEN_RECORD_ORIENTATION_HINT
    {
        get { return AppSettings.GetValueOrDefault(nameof(SCREEN_RECORD_ORIENTATION_HINT), (int)enOrientationHint.Orientation_0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int MAX_LOG_FILE_SIZE
    {
        // 1024 * 20 = 20,480, stored as int rather than long, unlike the recording maximum file
        // sizes.
        get { return AppSettings.GetValueOrDefault(nameof(MAX_LOG_FILE_SIZE), 1024 * 20); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    #endregion

    #region 

    /// <summary>
    /// Position of the AVS record control, defaulting to X 0.
    /// </summary>
    public static int AVS_RECORD_X
    {
        get { return AppSettings.GetValueOrDefault(nameof(AVS_RECORD_X), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int AVS_RECORD_Y
    {
        // Y defaults to dp_to_px(300), converted on every read like the other dp-based defaults.
        get { return AppSettings.GetValueOrDefault(nameof(AVS_RECORD_Y), clsFrequent.dp_to_px(300)); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    #endregion

    #region General Settings:

    public static string NEXT_AD_DATE_TIME
    {
        // Kept as a string rather than a DateTime, so callers do their own parsing and formatting.
        // A fixed default text is returned while nothing is stored.
        get { return AppSettings.GetValueOrDefault(nameof(NEXT_AD_DATE_TIME), "2001-01-01"); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static string FIRST_RUN_DATE
    {
        // The cast types the null default as string so that the string overload of
        // GetValueOrDefault is used. Null is returned until a value is stored, so readers must
        // handle null.
        get { return AppSettings.GetValueOrDefault(nameof(FIRST_RUN_DATE), (string)null); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static bool SHOW_INFO_MSGS
    {
        // Informational messages and the review-later flag both read as true while unset.
        get { return AppSettings.GetValueOrDefault(nameof(SHOW_INFO_MSGS), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static bool APP_REVIEW_LATER
    {
        get { return AppSettings.GetValueOrDefault(nameof(APP_REVIEW_LATER), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static string APP_LOCALE
    {
        // Returns "en" until another locale string is stored; the value is free text and is not
        // checked here.
        get { return AppSettings.GetValueOrDefault(nameof(APP_LOCALE), "en"); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static bool AVS_SHOW_RECORD_TIMER
    {
        // The timer display reads as true while unset.
        get { return AppSettings.GetValueOrDefault(nameof(AVS_SHOW_RECORD_TIMER), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static int AVS_RECORD_BUTTON_ALPHA
    {
        // Defaults to 200; the int is stored as given, with no range check in this class.
        get { return AppSettings.GetValueOrDefault(nameof(AVS_RECORD_BUTTON_ALPHA), 200); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static int FLOAT_VIEW_AUTO_CLOSE_SECONDS
    {
        // Getter only, so this always yields the stored value or 5, and nothing here changes it.
        get { return AppSettings.GetValueOrDefault(nameof(FLOAT_VIEW_AUTO_CLOSE_SECONDS), 5); }
    }

    public static int LAST_OPENED_SETTINGS_PAGE
    {
        // The page indexes for settings and files are stored separately and both start at 0.
        get { return AppSettings.GetValueOrDefault(nameof(LAST_OPENED_SETTINGS_PAGE), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int LAST_OPENED_FILES_PAGE
    {
        get { return AppSettings.GetValueOrDefault(nameof(LAST_OPENED_FILES_PAGE), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static string CALL_NOTIFICATIONS_CHANNEL
    {
        // Fixed text that is never stored: every read returns the same literal, so it cannot be
        // changed through the settings store.
        get { return "AIORCallNotificationsChannel"; }
    }
    public static string AVS_NOTIFICATIONS_CHANNEL
    {
        // Same pattern as CALL_NOTIFICATIONS_CHANNEL, with its own fixed literal and nothing
        // stored.
        get { return "AIORAVSNotificationsChannel"; }
    }
    public static bool SHOW_NOTIFICATIONS
    {
        // Reads as true while unset.
        get { return AppSettings.GetValueOrDefault(nameof(SHOW_NOTIFICATIONS), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static string BASE_APP_DATA_DIR
    {
        // Null until a directory is saved; as with FIRST_RUN_DATE, readers must handle the null
        // case.
        get { return AppSettings.GetValueOrDefault(nameof(BASE_APP_DATA_DIR), (string)null); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static int APP_RUN_COUNT
    {
        // Incrementing runs as a read through the getter followed by a write through the setter,
        // so APP_RUN_COUNT++ turns the stored 3 into 4. It starts from 0 when unset.
        get { return AppSettings.GetValueOrDefault(nameof(APP_RUN_COUNT), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static int FILE_PLAY_COUNT
    {
        // A counter that starts at 0, updated the same way by a read followed by a write.
        get { return AppSettings.GetValueOrDefault(nameof(FILE_PLAY_COUNT), 0); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }

    public static int LOAD_COUNT_TO_SHOW_ADS
    {
        // Defaults to 1.
        get { return AppSettings.GetValueOrDefault(nameof(LOAD_COUNT_TO_SHOW_ADS), 1); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    public static bool SHOW_ADS
    {
        // Reads as true while unset, until false is stored.
        get { return AppSettings.GetValueOrDefault(nameof(SHOW_ADS), true); }
        set { AppSettings.AddOrUpdateValue(MethodBase.GetCurrentMethod().Name.Replace(SET_STRING, string.Empty), value); }
    }
    private static readonly string SettingsDefaultString = string.Empty;
    #endregion
}
