/*
 * Gathers a fixed set of message-name strings into one object, so callers can refer to them by
 * property instead of repeating literals. Each name is a get-only auto-property with an
 * initializer, so its value is set when an instance is built and cannot be reassigned. Current is
 * a shared instance created with the type. Every instance initializes the same literals, so any
 * instance yields identical values.
 */
namespace AIORecorder.Models
{
    public class clsServiceMsgs
    {
        /// <summary>
        /// Built once, when the type is first used. The field is public static and not readonly, so
        /// assigning to it replaces the instance for all later readers. The string values stay the
        /// same either way, because every instance initializes them identically.
        /// </summary>
        public static clsServiceMsgs Current = new clsServiceMsgs();

        /// <summary>
        /// The initializers on this and the following properties run before the constructor body.
        /// With no setter, nothing can change the values afterwards. Anything comparing against
        /// these names matches on the string value, so renaming a property leaves matching
        /// unchanged, but editing a literal changes what it matches.
        /// </summary>
        public string ON_REQUEST_PERMISSION_RESULT { get; }
            = "OnRequestPermissionResult";
        public string ON_ACTIVITY_RESULT_OVERLAY_PERMISSION { get; }
            = "OnActivityResultOverlayPermission";
        public string ON_ACTIVITY_RESULT_CALL_ACCESSIBILITY { get; }
            = "OnActivityResultCallAccessibility";
        public string ON_ACTIVITY_RESULT_MEDIA_PROJECTION { get; }
            = "OnActivityResultMediaProjection";
        public string STOP_SERVICE { get; }
            = "StopService";
        public string ON_CALL_SERVICE_ERROR { get; }
            = "OnCallServiceError";
        public string ON_CALL_SERVICE_MESSAGE { get; }
            = "OnCallServiceMessage";
        public string ON_CALL_SERVICE_STARTED { get; }
           = "OnCallServiceStarted";
        public string ON_CALL_SERVICE_STOPPED { get; }
            = "OnCallServiceStopped";
        public string ON_CALL_RECORDING_STARTED { get; }
            = "OnCallRecordingStarted";
        public string ON_CALL_RECORDING_STOPPED { get; }
            = "OnCallRecordingStopped";
        public string ON_CALL_RECORDING_PAUSED { get; }
            = "OnCallRecordingPaused";
        public string ON_CALL_RECORDING_RESUMED { get; }
            = "OnCallRecordingResumed";
        public string SHOW_CALL_RECORDING_INTERFACE { get; }
            = "ShowCallRecordingInterface";
        /// <summary>
        /// Command-style names such as stop, pause and resume sit in the same set as the
        /// event-style names. All of them share one pool of strings, so each value needs to stay
        /// distinct from every other to avoid one being taken for another.
        /// </summary>
        public string STOP_AVS_RECORDING { get; }
            = "StopAVSRecording";
        public string PAUSE_AVS_RECORDING { get; }
            = "PauseAVSRecording";
        public string RESUME_AVS_RECORDING { get; }
            = "ResumeAVSRecording";
        public string SHOW_SCREEN_RECORD_PREVIEW_CAMERA { get; }
            = "ShowScreenRecordPreviewCamera";
        public string ON_AVS_SERVICE_ERROR { get; }
            = "OnAVSServiceError";
        public string ON_AVS_SERVICE_MESSAGE { get; }
            = "OnAVSServiceMessage";
        public string ON_AVS_SERVICE_STARTED { get; }
            = "OnAVSServiceStarted";
        public string ON_AVS_SERVICE_STOPPED { get; }
            = "OnAVSServiceStopped";
        public string ON_AVS_MEDIA_RECORD_ERROR { get; }
            = "OnAVSMediaRecordError";
        public string ON_AUDIO_RECORDING_STARTED { get; }
            = "OnAudioRecordingStarted";
        public string ON_AUDIO_RECORDING_PAUSED { get; }
            = "OnAudioRecordingPaused";
        public string ON_AUDIO_RECORDING_RESUMED { get; }
            = "OnAudioRecordingResumed";
        public string ON_AUDIO_RECORDING_STOPPED { get; }
            = "OnAudioRecordingStopped";
        public string ON_AUDIO_SIZE_TIME_OUT_REACHED { get; }
            = "OnAudioSizeTimeOutReached";
        public string ON_VIDEO_RECORDING_STARTED { get; }
            = "OnVideoRecordingStarted";
        public string ON_VIDEO_RECORDING_PAUSED { get; }
            = "OnAVideoRecordingPaused";
        public string ON_VIDEO_RECORDING_RESUMED { get; }
            = "OnVideoRecordingResumed";
        public string ON_VIDEO_RECORDING_STOPPED { get; }
            = "OnVideoRecordingStopped";
        public string ON_VIDEO_SIZE_TIME_OUT_REACHED { get; }
            = "OnVideoSizeTimeOutReached";
        public string ON_SCREEN_RECORDING_STARTED { get; }
            = "OnScreenRecordingStarted";
        public string ON_SCREEN_RECORDING_PAUSED { get; }
            = "OnScreenRecordingPaused";
        public string ON_SCREEN_RECORDING_RESUMED { get; }
            = "OnScreenRecordingResumed";
        public string ON_SCREEN_RECORDING_STOPPED { get; }
            = "OnScreenRecordingStopped";
        public string ON_SCREEN_SIZE_TIME_OUT_REACHED { get; }
            = "OnScreenSizeTimeOutReached";
        public string CHOOSE_FOLDER_RESULT { get; }
            = "ChooseFolderResult";

        /// <summary>
        /// Empty on purpose. Every value comes from the property initializers, which have already
        /// run by the time this body executes.
        /// </summary>
        public clsServiceMsgs()
        {

        }
    }

}
