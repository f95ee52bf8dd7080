/*
 * Runs a foreground Android service that owns the audio, camera-video and screen recorder objects
 * and the floating overlay windows used to drive them. OnStartCommand promotes the service to the
 * foreground and adds a small draggable record button. Tapping that button fans out a radial tools
 * menu whose buttons call Start_, Pause_ and Resume_AVS_Recording_Async. Stop requests go through
 * Stop_AVS_Recording_UI_Async, which removes the overlays and then stops and clears each recorder
 * that is set. Recorder progress and errors come back as MessagingCenter messages that refresh the
 * notification, toasts and menu icons. The static instance, the saved screen-capture permission
 * and the overlay positions written back to clsSettings are shared with the rest of the app and
 * last beyond a single recording.
 */
using AIORecorder.Droid.Helpers;
using AIORecorder.Droid.Renderer.Camera2;
using AIORecorder.Enums;
using AIORecorder.Helpers;
using AIORecorder.ResX;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware.Camera2;
using Android.Media.Projection;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Android.Provider.Settings;
using static AIORecorder.ResX.AppResource;
using View = Android.Views.View;
using ImageButton = Android.Widget.ImageButton;


namespace AIORecorder.Droid.Services
{
    /// <summary>
    /// The foreground service types declared here are the same three flags passed to
    /// StartForeground on Android Q and later, so the manifest entry and the runtime call agree on
    /// microphone, camera and media projection use.
    /// </summary>
    [Service(Label = "Audio, Video & Screen Recording Service",
        Name = "in.mirenor.aior.avsrecorder.svc",
        Icon = "@drawable/callselect96",
        ForegroundServiceType = ForegroundService.TypeMicrophone | ForegroundService.TypeCamera | ForegroundService.TypeMediaProjection)]
    public class AVRecorderService : Service, View.IOnTouchListener, ISurfaceHolderCallback
    {
        #region Variables

        /// <summary>
        /// The two audio engines. Start_AVS_Recording_Async creates at most one of them per call,
        /// chosen by _audioEngine, and Stop_AVS_Recording_Async nulls both. A non-null field
        /// therefore means that engine was created since the last stop, which is what the menu
        /// handlers and Update_AVS_UI test.
        /// </summary>
        private clsAudioRecord _audioRecord;
        private clsAudioRecordAudio _audioRecordAudio;
        /// <summary>
        /// Only a starting value: each audio start overwrites it from
        /// clsSettings.AUDIO_RECORD_RECORD_ENGINE before deciding which recorder object to create.
        /// </summary>
        private AudioRecordingEngine _audioEngine = AudioRecordingEngine.MediaRecorder;
        private clsScreenRecord _screenRecord;
        private clsVideoRecord _videoRecord;
        /// <summary>
        /// Created whenever a recording starts with AVS_SHOW_RECORD_TIMER on, paused and resumed
        /// together with the recorder, and stopped and nulled by Stop_AVS_Recording_Async.
        /// Record_Timer_Callback reads its ElapsedTimeText.
        /// </summary>
        private clsTimer _timer;

        /// <summary>
        /// Fetched again by each Show_ method and used by each Close_ method to remove the view it
        /// added, so all overlays go through the same window manager reference.
        /// </summary>
        private IWindowManager _windowManager;
        private View _camPreviewVideo;
        private WindowManagerLayoutParams _lpCamPreviewVideo;
        /// <summary>
        /// Kept from SurfaceCreated so Close_Camera_Preview_Video can detach this service as
        /// callback and dispose the holder when the video preview closes.
        /// </summary>
        private ISurfaceHolder _sh;

        private View _camViewScreen;
        private WindowManagerLayoutParams _lpCamViewScreen;
        /// <summary>
        /// Drives the live camera preview inside the screen-record overlay; the overlay's switch
        /// button calls SwitchCamera on it.
        /// </summary>
        private CameraDroid _cameraDroid;

        /// <summary>
        /// The always-on floating record button. _lpRecord holds its window position, which OnTouch
        /// moves and saves to AVS_RECORD_X and AVS_RECORD_Y.
        /// </summary>
        private View _recordView;
        private WindowManagerLayoutParams _lpRecord;
        private TextView _txtElapsed;
        private ImageButton _ibRecord;

        private View _avsToolsView;
        private View _counterView;
        private WindowManagerLayoutParams _lpTools;
        /// <summary>
        /// One source per opening of the tools menu. Close_AVS_Tools_View cancels it so the menu's
        /// auto-close timer from an earlier opening does nothing.
        /// </summary>
        private CancellationTokenSource _cancellation;
        private readonly DateTime _tsLastClicked = DateTime.Now;
        /// <summary>
        /// Set when opening the tools menu paused a running screen recording, so closing the menu
        /// knows to resume it; cleared when the user pauses or resumes explicitly.
        /// </summary>
        private bool _temporaryAutoPaused = false;
        private TextView _txtCounterSecs;

        /// <summary>
        /// Last raw screen coordinates seen by OnTouch; each Move event moves the overlay by the
        /// difference from these and then stores the new point.
        /// </summary>
        private int _x;
        private int _y;
        /// <summary>
        /// Time of the last Down in milliseconds, used on Up to tell a tap from a press.
        /// </summary>
        private long _startTime = 0;
        /// <summary>
        /// Counts Down events since the last Up. Move only drags while it is non-zero, and Up
        /// treats the gesture as a tap only when it is exactly 1.
        /// </summary>
        private int _clickCount = 0;
        private long _duration = 0;

        #endregion Variables


        #region Properties

        /// <summary>
        /// Static so other components can ask whether the service is running without holding an
        /// instance; set true once the service is in the foreground and false in OnDestroy.
        /// </summary>
        public static bool IsServiceStarted { get; set; }

        /// <summary>
        /// Reports the kind of the first recorder, in the order audio, second audio engine, video,
        /// screen, whose state is anything but Record_Stopped. With no live instance, or with every
        /// recorder null or stopped, the answer is None.
        /// </summary>
        public static RecordingType CurrentlyRecording
        {
            get
            {
                if (AVServiceInstance != null)
                {
                    if (AVServiceInstance._audioRecord != null && AVServiceInstance._audioRecord.RecordState != enRecordingState.Record_Stopped)
                        return RecordingType.AudioRecorder;
                    if (AVServiceInstance._audioRecordAudio != null && AVServiceInstance._audioRecordAudio.RecordState != enRecordingState.Record_Stopped)
                        return RecordingType.AudioRecorder;
                    if (AVServiceInstance?._videoRecord != null && AVServiceInstance._videoRecord.RecordState != enRecordingState.Record_Stopped)
                        return RecordingType.VideoRecorder;
                    if (AVServiceInstance._screenRecord != null && AVServiceInstance._screenRecord.RecordState != enRecordingState.Record_Stopped)
                        return RecordingType.ScreenRecorder;
                }
                return RecordingType.None;
            }
        }

        /// <summary>
        /// Returns the state of the first non-null recorder in the same order as
        /// CurrentlyRecording, even when that state is stopped, and Record_Stopped when all four
        /// are null.
        /// </summary>
        public static enRecordingState RecordingState
        {
            get
            {
                if (AVServiceInstance._audioRecord != null)
                    return AVServiceInstance._audioRecord.RecordState;
                if (AVServiceInstance._audioRecordAudio != null)
                    return AVServiceInstance._audioRecordAudio.RecordState;
                if (AVServiceInstance._videoRecord != null)
                    return AVServiceInstance._videoRecord.RecordState;
                if (AVServiceInstance._screenRecord != null)
                    return AVServiceInstance._screenRecord.RecordState;
                return enRecordingState.Record_Stopped;
            }
        }

        /// <summary>
        /// Set in OnCreate and cleared in OnDestroy's finally block, so it points at the running
        /// service only between those two calls.
        /// </summary>
        public static AVRecorderService AVServiceInstance { get; set; }

        /// <summary>
        /// The screen-capture result intent and result code are static, so after one grant they are
        /// reused by later screen starts, by later service instances and are also handed to the
        /// audio and video recorders.
        /// </summary>
        public static Intent _screenRecorderPermissionIntent { get; set; }

        public static int _screenRecorderPermissionResult { get; set; }

        #endregion Properties



        #region Service Events    

        /// <summary>
        /// Clearing before subscribing keeps this instance from holding a second copy of any
        /// handler; setting AVServiceInstance first makes the static properties work as soon as
        /// messages arrive.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            AVServiceInstance = this;
            UnSubscribe_Messages();
            Subscribe_Messages();
        }

        /// <summary>
        /// Each start command builds the notification, enters the foreground with notification id
        /// 64 and shows the record button. Show_Record_View returns early when the button already
        /// exists, so repeated start commands do not stack overlays. Errors are reported through
        /// ON_AVS_SERVICE_ERROR rather than thrown.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                base.OnStartCommand(intent, flags, startId);
                clsCommon common = new clsCommon();
                // The notification is built from the current static state; on the first start
                // IsServiceStarted is still false here because it is set only after
                // StartForeground.
                Notification notification = common.Prepare_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL,
                    AppResource.AVSRecorder,
                    AppResource.SvcStarted,
                    Resource.Drawable.callselect96,
                    false,
                    AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_SERVICE_STARTED,
                    AIORAccessibilityService.IsServiceStarted,
                    IsServiceStarted,
                    CurrentlyRecording,
                    RecordingState,
                    clsGeneralDroid.Get_Current_Activity()
                );
                // The three-argument StartForeground overload, which takes explicit service types,
                // is used from Android Q; older versions use the two-argument form.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                {
                    StartForeground(64, notification, ForegroundService.TypeMicrophone | ForegroundService.TypeCamera | ForegroundService.TypeMediaProjection);
                }
                else
                {
                    StartForeground(64, notification);
                }
                IsServiceStarted = true;
                Show_Record_View();
                // The service passes itself in the object array so subscribers can reach the
                // running instance.
                MessagingCenter.Send(AppResource.MsgAVSSvcStarted, AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_SERVICE_STARTED, new object[] { this });
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(ex.Message, AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_SERVICE_ERROR, new object[] { ex });
            }
            // NotSticky asks the system not to recreate the service on its own after it is killed;
            // it comes back only through a new start request.
            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// Returning null means clients cannot bind; the service is controlled by start commands
        /// and MessagingCenter messages.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Unsubscribes first so recorder messages raised while stopping are not handled by this
        /// instance, then queues the stop, removes the menu and the record button and clears the
        /// started flag. The finally block clears the static instance and announces the stop even
        /// when teardown threw.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                UnSubscribe_Messages();
                Stop_AVS_Recording_UI_Async();
                Close_AVS_Tools_View();
                Close_Record_View();
                IsServiceStarted = false;
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(ex.Message, AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_SERVICE_ERROR, new object[] { ex });
            }
            finally
            {
                AVServiceInstance = null;
                MessagingCenter.Send(AppResource.MsgAVSSvcStopped, AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_SERVICE_STOPPED, new object[] { this });
                base.OnDestroy();
            }
        }

        #endregion Service Events



        #region Private Methods

        /// <summary>
        /// Creates the recorder object for the requested kind if needed, then starts it with the
        /// matching clsSettings values. A recorder is started only when its state is
        /// Record_Stopped, so calling this while one is running does nothing for that kind. The
        /// result is the recorder's own task, a completed true task where that task is null, or the
        /// initial completed false task on the paths that start work later or not at all.
        /// </summary>
        public Task<bool> Start_AVS_Recording_Async(RecordingType enRecorderType, string strDefaultFileName = "")
        {
            Task<bool> tsk = Task.FromResult(false);

            try
            {
                // Only the engine selected in settings gets an object. If an engine's field is
                // already set, nothing new is created and the start below reuses it.
                if (enRecorderType == RecordingType.AudioRecorder)
                {
                    _audioEngine = (AudioRecordingEngine)clsSettings.AUDIO_RECORD_RECORD_ENGINE;
                    if (_audioEngine == AudioRecordingEngine.MediaRecorder && _audioRecord == null)
                    {
                        _audioRecord = new clsAudioRecord();
                    }
                    else if (_audioEngine == AudioRecordingEngine.AudioRecorder && _audioRecordAudio == null)
                    {
                        _audioRecordAudio = new clsAudioRecordAudio();
                    }
                }
                else if (enRecorderType == RecordingType.VideoRecorder)
                {
                    if (_videoRecord == null)
                    {
                        _videoRecord = new clsVideoRecord();
                    }
                }
                else if (enRecorderType == RecordingType.ScreenRecorder)
                {
                    if (_screenRecord == null)
                    {
                        _screenRecord = new clsScreenRecord();
                    }
                }

                // Start recording
                if (enRecorderType == RecordingType.AudioRecorder)
                {
                    // The file path uses the configured audio format; strDefaultFileName is passed
                    // through and may be empty.
                    string strPath = clsFrequent.Get_Audio_File_Full_Path((enFileFormat)clsSettings.AUDIO_RECORD_FILE_FORMAT, strDefaultFileName);

                    if (_audioRecord != null && _audioRecord.RecordState == enRecordingState.Record_Stopped)
                    {
                        tsk = _audioRecord.Start_Media_Record_Audio(false, strPath,
                            (enAudioSource)clsSettings.AUDIO_RECORD_AUDIO_SOURCE,
                            (enFileFormat)clsSettings.AUDIO_RECORD_FILE_FORMAT,
                            (enAudioChannels)clsSettings.AUDIO_RECORD_AUDIO_CHANNEL,
                            clsSettings.AUDIO_RECORD_AUDIO_BITRATE,
                            clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE,
                            (enAudioCodec)clsSettings.AUDIO_RECORD_AUDIO_CODEC,
                            clsSettings.AUDIO_RECORD_MAX_DURATION,
                            clsSettings.AUDIO_RECORD_MAX_FILE_SIZE,
                            _screenRecorderPermissionIntent,
                            _screenRecorderPermissionResult);
                    }
                    else if (_audioRecordAudio != null && _audioRecordAudio.RecordState == enRecordingState.Record_Stopped)
                    {
                        // The second engine is started detached on the thread pool, so this path
                        // leaves tsk as the initial completed false task and failures surface only
                        // through the catch inside.
                        _ = Task.Run(() =>
                        {
                            try
                            {
                                _audioRecordAudio.Start_Audio_Record_Audio(strPath,
                                    (enAudioSourceAudio)clsSettings.AUDIO_RECORD_AUDIO_SOURCE,
                                    (enFileFormat)clsSettings.AUDIO_RECORD_FILE_FORMAT,
                                    clsSettings.AUDIO_RECORD_AUDIO_CHANNEL == (int)enAudioChannels.Mono ? Android.Media.ChannelIn.Mono : Android.Media.ChannelIn.Stereo,
                                    Android.Media.Encoding.Pcm16bit,
                                    clsSettings.AUDIO_RECORD_AUDIO_BITRATE,
                                    clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE,
                                    (enAudioCodec)clsSettings.AUDIO_RECORD_AUDIO_CODEC,
                                    clsSettings.AUDIO_RECORD_MAX_DURATION,
                                    clsSettings.AUDIO_RECORD_MAX_FILE_SIZE,
                                    _screenRecorderPermissionIntent,
                                    _screenRecorderPermissionResult,
                                    0,
                                    clsSettings.AUDIO_RECORD_DB_THRESHOLD_START,
                                    clsSettings.AUDIO_RECORD_DB_THRESHOLD_STOP,
                                    false);
                            }
                            catch (System.Exception ex)
                            {
                                // Stop and toast run on the worker thread here;
                                // Stop_AVS_Recording_UI_Async itself posts its work to the main
                                // thread.
                                Stop_AVS_Recording_UI_Async();
                                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                            }
                        });
                    }

                    if (clsSettings.AVS_SHOW_RECORD_TIMER)
                    {
                        // The timer is created whichever engine was chosen, even in the detached
                        // path whose start may still fail.
                        _timer = new clsTimer(Record_Timer_Callback, 1000, 1000);
                    }

                    // Start_Media_Record_Audio may return null; that case is reported to the
                    // caller as success.
                    if (tsk == null)
                    {
                        tsk = Task.FromResult(true);
                    }

                    // Switches the floating button to its recording image; this needs
                    // Show_Record_View to have run, as OnStartCommand does.
                    _ibRecord.SetImageResource(Resource.Drawable.micredng96);
                }
                else if (enRecorderType == RecordingType.VideoRecorder)
                {
                    if (_videoRecord != null && _videoRecord.RecordState == enRecordingState.Record_Stopped)
                    {
                        clsCommon common = new clsCommon();
                        // A negative id means the configured lens does not exist on the device;
                        // the method then stops and returns the initial false task.
                        int intCameraId = common.Get_Camera_Id((LensFacing)clsSettings.VIDEO_RECORD_CAMERA);
                        if (intCameraId < 0)
                        {
                            clsFrequent.Toast_Message(AppResource.MsgCameraDoesntExist, true, true, true);
                            Stop_AVS_Recording_UI_Async();
                            return tsk;
                        }

                        // With the preview enabled only the overlay is shown here; recording
                        // starts later in SurfaceCreated once the preview surface exists, so this
                        // path returns the initial false task and sets no timer.
                        if (clsSettings.VIDEO_RECORD_SHOW_PREVIEW)
                        {
                            Show_Video_Record_Camera_Preview();
                        }
                        else
                        {
                            // Get the file name and the camera id
                            string strPath = clsFrequent.Get_Video_File_Full_Path((enFileFormat)clsSettings.VIDEO_RECORD_FILE_FORMAT, strDefaultFileName);
                            // The resolution setting is an enCameraResolutions value; its enum
                            // name is turned into a size by clsFrequent.
                            Size size = clsFrequent.Get_Size_From_Resolution_Text(System.Enum.GetName(typeof(enCameraResolutions), clsSettings.VIDEO_RECORD_RESOLUTION));

                            // Without a preview the recorder gets null in place of a surface
                            // holder.
                            tsk = _videoRecord.Start_Media_Record_Video(strPath, intCameraId, clsSettings.VIDEO_RECORD_RECORD_AUDIO,
                                (enVideoSource)clsSettings.VIDEO_RECORD_VIDEO_SOURCE, (enAudioSource)clsSettings.VIDEO_RECORD_AUDIO_SOURCE,
                                (enFileFormat)clsSettings.VIDEO_RECORD_FILE_FORMAT, (enAudioChannels)clsSettings.VIDEO_RECORD_AUDIO_CHANNEL,
                                clsSettings.VIDEO_RECORD_AUDIO_BITRATE, clsSettings.VIDEO_RECORD_AUDIO_SAMPLERATE,
                                (enAudioCodec)clsSettings.VIDEO_RECORD_AUDIO_CODEC, clsSettings.VIDEO_RECORD_VIDEO_BITRATE,
                                clsSettings.VIDEO_RECORD_VIDEO_FRAMERATE, (enVideoCodec)clsSettings.VIDEO_RECORD_VIDEO_CODEC,
                                size.Width, size.Height, clsSettings.VIDEO_RECORD_MAX_DURATION, clsSettings.VIDEO_RECORD_MAX_FILE_SIZE,
                                (enOrientationHint)clsSettings.VIDEO_RECORD_ORIENTATION_HINT, null,
                                _screenRecorderPermissionIntent, _screenRecorderPermissionResult);

                            if (clsSettings.AVS_SHOW_RECORD_TIMER)
                            {
                                _timer = new clsTimer(Record_Timer_Callback, 1000, 1000);
                            }

                            _ibRecord.SetImageResource(Resource.Drawable.micredng96);
                        }

                    }
                }
                else if (enRecorderType == RecordingType.ScreenRecorder)
                {
                    if (_screenRecord != null && _screenRecord.RecordState == enRecordingState.Record_Stopped)
                    {
                        // Screen capture needs a user grant. Without a saved grant the current
                        // activity shows the system capture dialog and the recording starts from
                        // the result message; with a saved grant it starts at once.
                        if (_screenRecorderPermissionIntent == null)
                        {
                            var mediaProjectionManager = (MediaProjectionManager)clsGeneralDroid.Get_Current_Activity()
                                .GetSystemService(Context.MediaProjectionService);

                            clsGeneralDroid.Get_Current_Activity().StartActivityForResult(mediaProjectionManager.CreateScreenCaptureIntent(), clsCommon.REQUEST_MEDIA_PROJECTION);
                            // This one-shot handler removes itself before doing anything, so a
                            // later result message reaches it only after a new subscribe. Anything
                            // it assigns to tsk happens after this method has returned, so the
                            // caller still gets the initial false task.
                            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION, (msg, objs) =>
                            {
                                MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION);
                                if (msg == "Success")
                                {
                                    try
                                    {
                                        // The handler expects the result code at index 1 and the
                                        // data intent at index 2 of the message array; a bad cast
                                        // or short array lands in the catch, which stops and
                                        // toasts.
                                        _screenRecorderPermissionResult = (int)objs[1];
                                        _screenRecorderPermissionIntent = (Intent)objs[2];
                                        tsk = Start_Screen_Recording_Async(strDefaultFileName, _screenRecorderPermissionIntent, _screenRecorderPermissionResult);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        Stop_AVS_Recording_UI_Async();
                                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                                    }
                                }
                                else if (msg == "Cancelled")
                                {
                                    // A refused dialog tears down the UI and sends the same
                                    // stopped message that recorder code uses, with the current
                                    // time in the text.
                                    Stop_AVS_Recording_UI_Async();
                                    MessagingCenter.Send(string.Format("{0} @ {1:HH:mm:ss}", AppResource.MsgScreenRecordStopped, DateTime.Now), AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STOPPED, new object[] { this });
                                }
                            });
                        }
                        else
                        {
                            tsk = Start_Screen_Recording_Async(strDefaultFileName, _screenRecorderPermissionIntent, _screenRecorderPermissionResult);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are rethrown wrapped with the same message, unlike pause and resume,
                // which toast and stop.
                throw new System.Exception(ex.Message, ex);
            }

            return tsk;
        }

        /// <summary>
        /// Reads the screen settings, opens the camera overlay when one is configured, then starts
        /// the screen recorder with the given grant. The overlay is opened before the recorder
        /// starts. It needs _screenRecord to be non-null, which Start_AVS_Recording_Async ensures
        /// before calling it.
        /// </summary>
        private Task<bool> Start_Screen_Recording_Async(string strDefaultFileName, Intent permissionIntent, int permissionResult)
        {
            Task<bool> tsk = Task.FromResult(false);
            try
            {
                string strPath = clsFrequent.Get_Screen_File_Full_Path((enFileFormat)clsSettings.SCREEN_RECORD_FILE_FORMAT, strDefaultFileName);
                // The resolution setting is an enScreenRecordResolutions value converted through
                // its enum name, the same way the video path uses enCameraResolutions.
                Size size = clsFrequent.Get_Size_From_Resolution_Text(System.Enum.GetName(typeof(enScreenRecordResolutions), clsSettings.SCREEN_RECORD_RESOLUTION));

                // PreviewCamera.None turns the camera overlay off; any other value picks front or
                // rear in Show_Screen_Record_Camera_Preview.
                if (clsSettings.SCREEN_RECORD_PREVIEW_CAMERA != (int)AIORecorder.Enums.PreviewCamera.None)
                {
                    Show_Screen_Record_Camera_Preview((PreviewCamera)clsSettings.SCREEN_RECORD_PREVIEW_CAMERA);
                }

                tsk = _screenRecord.Start_Media_Record_Screen(strPath, clsSettings.SCREEN_RECORD_RECORD_AUDIO,
                    (enVideoSource)clsSettings.SCREEN_RECORD_VIDEO_SOURCE, (enAudioSource)clsSettings.SCREEN_RECORD_AUDIO_SOURCE,
                    (enFileFormat)clsSettings.SCREEN_RECORD_FILE_FORMAT, (enAudioChannels)clsSettings.SCREEN_RECORD_AUDIO_CHANNEL,
                    clsSettings.SCREEN_RECORD_AUDIO_BITRATE, clsSettings.SCREEN_RECORD_AUDIO_SAMPLERATE,
                    (enAudioCodec)clsSettings.SCREEN_RECORD_AUDIO_CODEC, clsSettings.SCREEN_RECORD_VIDEO_BITRATE,
                    clsSettings.SCREEN_RECORD_VIDEO_FRAMERATE, (enVideoCodec)clsSettings.SCREEN_RECORD_VIDEO_CODEC,
                    size.Width, size.Height, clsSettings.SCREEN_RECORD_DISPLAY_DENSITY_V1,
                    clsSettings.SCREEN_RECORD_MAX_DURATION, clsSettings.SCREEN_RECORD_MAX_FILE_SIZE, (enOrientationHint)clsSettings.SCREEN_RECORD_ORIENTATION_HINT, permissionIntent, permissionResult);

                if (clsSettings.AVS_SHOW_RECORD_TIMER)
                {
                    _timer = new clsTimer(Record_Timer_Callback, 1000, 1000);
                }

                _ibRecord.SetImageResource(Resource.Drawable.micredng96);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message, ex);
            }

            return tsk;
        }

        /// <summary>
        /// Pauses the recorder of the given kind and the on-screen timer. For audio the first
        /// engine wins when both fields are set. A null field in the ?. calls leaves tsk null,
        /// which is turned into a completed true task. On an exception the recording is stopped and
        /// the initial false task is returned.
        /// </summary>
        public Task<bool> Pause_AVS_Recording_Async(RecordingType currentRecordingType)
        {
            Task<bool> tsk = Task.FromResult(false);
            try
            {
                if (currentRecordingType == RecordingType.AudioRecorder)
                {
                    if (_audioRecord != null)
                    {
                        tsk = _audioRecord.Pause_Media_Record_Audio();
                    }
                    else if (_audioRecordAudio != null) {
                        tsk = _audioRecordAudio.Pause_Audio_Record_Audio();
                    }
                }
                else if (currentRecordingType == RecordingType.VideoRecorder)
                {
                    tsk = _videoRecord?.Pause_Media_Record_Video();
                }
                else if (currentRecordingType == RecordingType.ScreenRecorder)
                {
                    tsk = _screenRecord?.Pause_Media_Record_Screen();
                }

                // The timer is paused whatever kind was asked for, even when the matching recorder
                // was null.
                _timer?.Pause();

                if (tsk == null)
                {
                    tsk = Task.FromResult(true);
                }
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                Stop_AVS_Recording_UI_Async();
            }
            return tsk;
        }

        /// <summary>
        /// Mirror of Pause_AVS_Recording_Async: same engine priority, null handling and
        /// stop-on-error, calling the resume methods and resuming the timer instead.
        /// </summary>
        public Task<bool> Resume_AVS_Recording_Async(RecordingType currentRecordingType)
        {
            Task<bool> tsk = Task.FromResult(false);
            try
            {
                if (currentRecordingType == RecordingType.AudioRecorder)
                {
                    if (_audioRecord != null)
                    {
                        tsk = _audioRecord.Resume_Media_Record_Audio();
                    }
                    else if (_audioRecordAudio != null)
                    {
                        tsk = _audioRecordAudio.Resume_Audio_Record_Audio();
                    }
                }
                else if (currentRecordingType == RecordingType.VideoRecorder)
                {
                    tsk = _videoRecord?.Resume_Media_Record_Video();
                }
                else if (currentRecordingType == RecordingType.ScreenRecorder)
                {
                    tsk = _screenRecord?.Resume_Media_Record_Screen();
                }

                _timer?.Resume();

                if (tsk == null)
                {
                    tsk = Task.FromResult(true);
                }
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                Stop_AVS_Recording_UI_Async();
            }
            return tsk;
        }

        /// <summary>
        /// Despite the name this returns nothing. It posts one block to the main thread that first
        /// removes the overlays and resets the record button, then starts stopping the recorders
        /// without waiting for the result. Most error paths and stop requests in the service end
        /// here.
        /// </summary>
        private void Stop_AVS_Recording_UI_Async()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Stop_AVS_Recording_UI();
                    _ = Stop_AVS_Recording_Async();
                });
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Stops the timer and then each recorder that is set, nulling each field so
        /// CurrentlyRecording reports None and the next start creates fresh objects. If several
        /// recorders were set, the task returned is from the last one stopped in the order audio,
        /// second audio engine, video, screen; if none was set it is the initial completed false
        /// task.
        /// </summary>
        private Task<bool> Stop_AVS_Recording_Async()
        {
            Task<bool> tsk = Task.FromResult(false);
            try
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }

                if (_audioRecord != null)
                {
                    tsk = _audioRecord.Stop_Media_Record_Audio();
                    _audioRecord = null;
                }
                if (_audioRecordAudio != null)
                {
                    tsk = _audioRecordAudio.Stop_Audio_Record_Audio();
                    _audioRecordAudio = null;
                }
                if (_videoRecord != null)
                {
                    tsk = _videoRecord.Stop_Media_Record_Video();
                    _videoRecord = null;
                }
                if (_screenRecord != null)
                {
                    tsk = _screenRecord.Stop_Media_Record_Screen();
                    _screenRecord = null;
                }
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
            return tsk;
        }

        /// <summary>
        /// Only touches views: it closes the tools menu, restores the idle record image, clears the
        /// elapsed text and removes both camera overlays. The recorders are left to
        /// Stop_AVS_Recording_Async, so callers run the two together.
        /// </summary>
        private void Stop_AVS_Recording_UI()
        {
            try
            {
                Close_AVS_Tools_View();

                _ibRecord?.SetImageResource(Resource.Drawable.mic96);

                if (_txtElapsed != null) _txtElapsed.Text = string.Empty;

                Close_Camera_Preview_Video();
                Close_Camera_Preview_Screen();

            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        #endregion Private Methods


        #region Subscribe and Unsubscribe

        /// <summary>
        /// Registers this instance, as subscriber, for recorder status messages and for control
        /// messages from other parts of the app. Every status handler shows its notification with
        /// id 64, the id passed to StartForeground. UnSubscribe_Messages must list the same message
        /// names for teardown to remove them all.
        /// </summary>
        private void Subscribe_Messages()
        {
            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_MEDIA_RECORD_ERROR, (msg, objs) =>
            {
                // Error messages are expected to carry at least three objects; entries 1 and 2
                // become the extra detail text of the toast.
                string strExtra = $"ERROR: RecorderInfo: {objs[1]}, Extra: {objs[2]}";
                clsFrequent.Toast_Message(msg, true, true, true, strExtra);
                Stop_AVS_Recording_UI_Async();
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STARTED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                // Audio start, pause, resume and stop update the notification with the same icon
                // and then toast the message when SHOW_INFO_MSGS is on.
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, AudioRecorder, msg, Resource.Drawable.audiorecordingpausedwhite96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STARTED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_PAUSED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, AudioRecorder, msg, Resource.Drawable.audiorecordingpausedwhite96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_PAUSED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_RESUMED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, AudioRecorder, msg, Resource.Drawable.audiorecordingpausedwhite96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_RESUMED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STOPPED, (msg, objs) =>
            {
                // Refreshing the menu first lets an open tools menu reflect the stopped state
                // before the notification changes.
                Update_AVS_UI();

                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, AudioRecorder, msg, Resource.Drawable.audiorecordingpausedwhite96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STOPPED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            // Reaching the configured size or time limit ends the recording the same way as a user
            // stop.
            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_SIZE_TIME_OUT_REACHED, (msg, objs) =>
            {
                Stop_AVS_Recording_UI_Async();
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_STARTED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, VideoRecorder, msg, Resource.Drawable.videocamredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_STARTED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_PAUSED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, VideoRecorder, msg, Resource.Drawable.videocamredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_PAUSED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_RESUMED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, VideoRecorder, msg, Resource.Drawable.videocamredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_RESUMED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_STOPPED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, VideoRecorder, msg, Resource.Drawable.videocamredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_STOPPED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_SIZE_TIME_OUT_REACHED, (msg, objs) =>
            {
                Stop_AVS_Recording_UI_Async();
            });

            // The screen start, pause and resume handlers only update the notification; unlike the
            // audio and video ones they show no toast.
            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STARTED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, ScreenRecorder, msg, Resource.Drawable.screenredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STARTED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_PAUSED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, ScreenRecorder, msg, Resource.Drawable.screenredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_PAUSED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_RESUMED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, ScreenRecorder, msg, Resource.Drawable.screenredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_RESUMED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STOPPED, (msg, objs) =>
            {
                clsCommon common = new clsCommon();
                common.Show_Notification(clsSettings.AVS_NOTIFICATIONS_CHANNEL, 64, ScreenRecorder, msg, Resource.Drawable.screenredng96,
                    false, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STOPPED, AIORAccessibilityService.IsServiceStarted, IsServiceStarted, CurrentlyRecording,
                    RecordingState, MainApplication.CurrentActivity);
                clsFrequent.Toast_Message(msg, clsSettings.SHOW_INFO_MSGS, false, true);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_SIZE_TIME_OUT_REACHED, (msg, objs) =>
            {
                Stop_AVS_Recording_UI_Async();
            });

            // Stop, pause and resume can be requested from elsewhere, for example from the
            // notification. Pause and resume act on the kind CurrentlyRecording reports at the
            // time the message arrives.
            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.STOP_AVS_RECORDING, (msg, objs) =>
            {
                Stop_AVS_Recording_UI_Async();
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.PAUSE_AVS_RECORDING, (msg, objs) =>
            {
                _ = Pause_AVS_Recording_Async(CurrentlyRecording);
            });

            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.RESUME_AVS_RECORDING, (msg, objs) =>
            {
                _ = Resume_AVS_Recording_Async(CurrentlyRecording);
            });

            // Reopens the screen-record camera overlay using the camera saved in settings; it does
            // nothing while the overlay is already shown.
            MessagingCenter.Subscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.SHOW_SCREEN_RECORD_PREVIEW_CAMERA, (msg, objs) =>
            {
                Show_Screen_Record_Camera_Preview((PreviewCamera)clsSettings.SCREEN_RECORD_PREVIEW_CAMERA);
            });
        }

        /// <summary>
        /// Removes every subscription made by Subscribe_Messages plus the one-shot media projection
        /// result handler, in case the permission dialog never answered.
        /// </summary>
        private void UnSubscribe_Messages()
        {
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AVS_MEDIA_RECORD_ERROR);

            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STARTED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_PAUSED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_RESUMED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STOPPED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_AUDIO_SIZE_TIME_OUT_REACHED);

            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_STARTED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_PAUSED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_RESUMED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_RECORDING_STOPPED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_VIDEO_SIZE_TIME_OUT_REACHED);

            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STARTED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_PAUSED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_RESUMED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_RECORDING_STOPPED);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_SCREEN_SIZE_TIME_OUT_REACHED);

            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.STOP_AVS_RECORDING);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.PAUSE_AVS_RECORDING);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.RESUME_AVS_RECORDING);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.SHOW_SCREEN_RECORD_PREVIEW_CAMERA);
            MessagingCenter.Unsubscribe<string, object[]>(this, AIORecorder.Models.clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION);
        }

        #endregion Subscribe anu Unsubscribe


        #region Timer Callback

        /// <summary>
        /// Runs from the timer and posts to the main thread, because the TextView may only be
        /// changed there. The null checks cover a tick that arrives after a stop has already
        /// cleared the timer or the view.
        /// </summary>
        private void Record_Timer_Callback()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (_timer != null && _txtElapsed != null)
                    _txtElapsed.Text = _timer.ElapsedTimeText;
            });
        }

        #endregion Timer Callback


        #region Video Record Camera 1 Preview

        /// <summary>
        /// Adds the draggable video preview overlay and registers this service as callback of its
        /// surface, so SurfaceCreated can start recording into it. It returns early when the
        /// overlay already exists. Any failure stops the recording and is rethrown.
        /// </summary>
        private void Show_Video_Record_Camera_Preview()
        {
            try
            {
                if (_camPreviewVideo != null)
                    return;

                _windowManager = GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

                var layoutInflater = LayoutInflater.From(ApplicationContext);
                _camPreviewVideo = layoutInflater.Inflate(Resource.Layout.cameravideoview, null);
                _camPreviewVideo.SetOnTouchListener(this);
                _camPreviewVideo.FindViewById<ImageButton>(Resource.Id.ibMove).SetOnTouchListener(this);
                var ibCloseCamera = _camPreviewVideo.FindViewById<ImageButton>(Resource.Id.ibStop);
                var ibSwitchCamera = _camPreviewVideo.FindViewById<ImageButton>(Resource.Id.ibSwitchCamera);

                // The close button hides the overlay controls and then ends the whole video
                // recording, not only the preview.
                ibCloseCamera.Click += (c, e) =>
                {
                    try
                    {
                        Toggle_Camera_On_Video_Controls(_camPreviewVideo);
                        Stop_AVS_Recording_UI_Async();
                    }
                    catch (System.Exception ex)
                    {
                        Stop_AVS_Recording_UI_Async();
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                // Switching toggles between front and back lenses. It first checks that the other
                // lens exists, so a phone with one camera keeps recording and only gets a toast.
                ibSwitchCamera.Click += (c, e) =>
                {
                    try
                    {
                        LensFacing newCamera = (LensFacing)clsSettings.VIDEO_RECORD_CAMERA;
                        if (newCamera == LensFacing.Front)
                        {
                            newCamera = LensFacing.Back;
                        }
                        else
                        {
                            newCamera = LensFacing.Front;
                        }

                        var common = new clsCommon();
                        int iCameraId = common.Get_Camera_Id(newCamera);
                        if (iCameraId >= 0)
                        {
                            // The stop runs synchronously here instead of through the posted UI
                            // variant so the preview and _videoRecord are cleared before the
                            // restart. Close_Camera_Preview_Video nulls _camPreviewVideo, which
                            // lets the start below add a fresh overlay and start again through
                            // SurfaceCreated.
                            Toggle_Camera_On_Video_Controls(_camPreviewVideo);
                            Stop_AVS_Recording_UI();
                            Stop_AVS_Recording_Async();

                            // The lens is saved before restarting because both the start path and
                            // SurfaceCreated read VIDEO_RECORD_CAMERA.
                            clsSettings.VIDEO_RECORD_CAMERA = (int)newCamera;

                            _ = Start_AVS_Recording_Async(RecordingType.VideoRecorder);
                        }
                        else
                        {
                            clsFrequent.Toast_Message(AppResource.MsgCameraDoesntExist, true, true, true);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Stop_AVS_Recording_UI_Async();
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                SurfaceView videoCaptureSurfaceView = _camPreviewVideo.FindViewById<SurfaceView>(Resource.Id.vidCaptureSurface);

                // NotFocusable keeps the overlay from taking key input, and NotTouchModal passes
                // touches outside it to the windows beneath. ApplicationOverlay is the overlay
                // window type from Android O; older versions use SystemAlert.
                var dflag = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal;
                var dparam = Build.VERSION.SdkInt >= BuildVersionCodes.O ? WindowManagerTypes.ApplicationOverlay : WindowManagerTypes.SystemAlert;
                _lpCamPreviewVideo = new WindowManagerLayoutParams(dparam, dflag);
                // Size and position come from settings that OnTouch updates when the user resizes
                // or drags the preview, so the overlay reopens where it was left.
                _lpCamPreviewVideo.Width = clsSettings.VIDEO_RECORD_PREVIEW_WIDTH_PX;
                _lpCamPreviewVideo.Height = clsSettings.VIDEO_RECORD_PREVIEW_HEIGHT_PX;
                _lpCamPreviewVideo.Gravity = GravityFlags.Left | GravityFlags.Top;
                _lpCamPreviewVideo.X = clsSettings.VIDEO_RECORD_PREVIEW_POS_X;
                _lpCamPreviewVideo.Y = clsSettings.VIDEO_RECORD_PREVIEW_POS_Y;
                _windowManager.AddView(_camPreviewVideo, _lpCamPreviewVideo);

                // The callback is added after the window is attached; SurfaceCreated then starts
                // the recorder with this surface.
                videoCaptureSurfaceView.Holder.AddCallback(this);
            }
            catch (System.Exception ex)
            {
                Stop_AVS_Recording_UI_Async();
                throw new System.Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// The close button's visibility decides the new state for all three controls, so they flip
        /// together between visible and invisible. If any of the three is missing from the layout
        /// nothing changes.
        /// </summary>
        private void Toggle_Camera_On_Video_Controls(View v)
        {
            var ibCloseCamera = v.FindViewById<ImageButton>(Resource.Id.ibStop);
            var ibMove = v.FindViewById<ImageButton>(Resource.Id.ibMove);
            var ibSwitchCamera = v.FindViewById<ImageButton>(Resource.Id.ibSwitchCamera);
            if (ibCloseCamera != null && ibMove != null && ibSwitchCamera != null)
            {
                ibMove.Visibility = ibSwitchCamera.Visibility = ibCloseCamera.Visibility =
                    ibCloseCamera.Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Called when the preview surface is ready; this is where a preview video recording
        /// actually starts. It repeats the camera lookup because the lens may be gone, and it needs
        /// _videoRecord to have been created by Start_AVS_Recording_Async. Errors stop the
        /// recording and toast.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                _sh = holder;

                // An empty default name is passed, so clsFrequent chooses the file name for every
                // recording started from the preview.
                string strPath = string.Empty;
                strPath = clsFrequent.Get_Video_File_Full_Path((enFileFormat)clsSettings.VIDEO_RECORD_FILE_FORMAT, strPath);

                clsCommon common = new clsCommon();
                int intCameraId = common.Get_Camera_Id((LensFacing)clsSettings.VIDEO_RECORD_CAMERA);
                if (intCameraId < 0)
                {
                    clsFrequent.Toast_Message(AppResource.MsgCameraDoesntExist, true, true, true);
                    Stop_AVS_Recording_UI_Async();
                    return;
                }

                Size size = clsFrequent.Get_Size_From_Resolution_Text(System.Enum.GetName(typeof(enCameraResolutions), clsSettings.VIDEO_RECORD_RESOLUTION));

                // The holder is passed to the recorder so the video goes to the visible preview
                // surface; the returned task is not awaited.
                _ = _videoRecord.Start_Media_Record_Video(strPath, intCameraId, clsSettings.VIDEO_RECORD_RECORD_AUDIO,
                    (enVideoSource)clsSettings.VIDEO_RECORD_VIDEO_SOURCE, (enAudioSource)clsSettings.VIDEO_RECORD_AUDIO_SOURCE,
                    (enFileFormat)clsSettings.VIDEO_RECORD_FILE_FORMAT, (enAudioChannels)clsSettings.VIDEO_RECORD_AUDIO_CHANNEL,
                    clsSettings.VIDEO_RECORD_AUDIO_BITRATE, clsSettings.VIDEO_RECORD_AUDIO_SAMPLERATE,
                    (enAudioCodec)clsSettings.VIDEO_RECORD_AUDIO_CODEC, clsSettings.VIDEO_RECORD_VIDEO_BITRATE,
                    clsSettings.VIDEO_RECORD_VIDEO_FRAMERATE, (enVideoCodec)clsSettings.VIDEO_RECORD_VIDEO_CODEC,
                    size.Width, size.Height, clsSettings.VIDEO_RECORD_MAX_DURATION, clsSettings.VIDEO_RECORD_MAX_FILE_SIZE,
                    (enOrientationHint)clsSettings.VIDEO_RECORD_ORIENTATION_HINT, holder, _screenRecorderPermissionIntent, _screenRecorderPermissionResult);

                if (clsSettings.AVS_SHOW_RECORD_TIMER)
                {
                    _timer = new clsTimer(Record_Timer_Callback, 1000, 1000);
                }

                _ibRecord.SetImageResource(Resource.Drawable.micredng96);
            }
            catch (System.Exception ex)
            {
                Stop_AVS_Recording_UI_Async();
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// No work is needed when the surface changes or is destroyed; teardown happens in
        /// Close_Camera_Preview_Video.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height)
        {
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
        }

        /// <summary>
        /// Hides the preview, detaches this callback and disposes the saved holder, then removes
        /// the window and clears the field so the next preview starts fresh. Each step is guarded,
        /// so calling it when no preview exists is harmless.
        /// </summary>
        private void Close_Camera_Preview_Video()
        {
            if (_camPreviewVideo != null)
            {
                _camPreviewVideo.Visibility = ViewStates.Invisible;

            }

            if (_sh != null)
            {
                _sh.RemoveCallback(this);
                _sh.Dispose();
                _sh = null;
            }

            if (_windowManager != null && _camPreviewVideo != null)
            {
                _windowManager.RemoveView(_camPreviewVideo);
            }
            _camPreviewVideo = null;
        }

        #endregion Video Record Camera 1 Preview



        #region Screen Record Camera Preview


        /// <summary>
        /// Adds the camera overlay shown during screen recording, with a live preview from
        /// CameraDroid on its texture view. It returns early when the overlay already exists, and
        /// failures stop the recording and toast instead of throwing.
        /// </summary>
        private void Show_Screen_Record_Camera_Preview(PreviewCamera previewCamera)
        {
            try
            {
                if (_camViewScreen != null)
                    return;

                _windowManager = GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

                var layoutInflater = LayoutInflater.From(ApplicationContext);
                _camViewScreen = layoutInflater.Inflate(Resource.Layout.cameraview3, null);
                _camViewScreen.SetOnTouchListener(this);
                var ibClose = _camViewScreen.FindViewById<ImageButton>(Resource.Id.ibClose);
                var ibStop = _camViewScreen.FindViewById<ImageButton>(Resource.Id.ibStop);
                var ibSwitch = _camViewScreen.FindViewById<ImageButton>(Resource.Id.ibSwitch);
                _camViewScreen.FindViewById<ImageButton>(Resource.Id.ibMove).SetOnTouchListener(this);

                // Close only removes the overlay; the screen recording goes on. Stop, by contrast,
                // ends the recording as well.
                ibClose.Click += (c, e) =>
                {
                    try
                    {
                        Close_Camera_Preview_Screen();
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                ibStop.Click += (c, e) =>
                {
                    try
                    {
                        Toggle_Camera_On_Screen_Controls(_camViewScreen);
                        Stop_AVS_Recording_UI_Async();
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                // The switch is passed to CameraDroid when one exists, and the controls are then
                // hidden again.
                ibSwitch.Click += (c, e) =>
                {
                    try
                    {
                        if (_cameraDroid != null)
                        {
                            _cameraDroid.SwitchCamera();
                        }
                        Toggle_Camera_On_Screen_Controls(_camViewScreen);
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                var textureView = _camViewScreen.FindViewById<TextureView>(Resource.Id.texturePreview);
                // Front selects the front camera; any other PreviewCamera value reaching here
                // gives the rear one.
                var cameraOption = previewCamera == AIORecorder.Enums.PreviewCamera.Front ? AIORecorder.Controls.CameraOptions.Front : AIORecorder.Controls.CameraOptions.Rear;
                _cameraDroid = new CameraDroid(this, _camViewScreen, textureView, cameraOption);

                var dflag = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal;
                var dparam = Build.VERSION.SdkInt >= BuildVersionCodes.O ? WindowManagerTypes.ApplicationOverlay : WindowManagerTypes.SystemAlert;
                _lpCamViewScreen = new WindowManagerLayoutParams(dparam, dflag);
                // Size and position come from the settings OnTouch writes while the overlay is
                // resized or dragged.
                _lpCamViewScreen.Width = clsSettings.SCREEN_RECORD_CAMERA_WIDTH_PX;
                _lpCamViewScreen.Height = clsSettings.SCREEN_RECORD_CAMERA_HEIGHT_PX;
                _lpCamViewScreen.Gravity = GravityFlags.Left | GravityFlags.Top;
                _lpCamViewScreen.X = clsSettings.SCREEN_RECORD_CAMERA_X;
                _lpCamViewScreen.Y = clsSettings.SCREEN_RECORD_CAMERA_Y;
                _windowManager.AddView(_camViewScreen, _lpCamViewScreen);
            }
            catch (System.Exception ex)
            {
                Stop_AVS_Recording_UI_Async();
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Hides and removes the overlay and clears the field, so the next Show call builds a new
        /// one. Every step is guarded, so calling it with no overlay does nothing.
        /// </summary>
        private void Close_Camera_Preview_Screen()
        {
            if (_camViewScreen != null)
            {
                _camViewScreen.Visibility = ViewStates.Invisible;
            }

            if (_windowManager != null && _camViewScreen != null)
            {
                _windowManager.RemoveView(_camViewScreen);
            }

            _camViewScreen = null;
        }

        /// <summary>
        /// Same flip as the video overlay, keyed on the close button's visibility, but over four
        /// controls and without null checks, so the layout must contain all of them.
        /// </summary>
        private void Toggle_Camera_On_Screen_Controls(View v)
        {
            var ibClose = v.FindViewById<ImageButton>(Resource.Id.ibClose);
            var ibSwitch = v.FindViewById<ImageButton>(Resource.Id.ibSwitch);
            var ibStop = v.FindViewById<ImageButton>(Resource.Id.ibStop);
            var ibMove = v.FindViewById<ImageButton>(Resource.Id.ibMove);

            ibMove.Visibility = ibSwitch.Visibility = ibStop.Visibility = ibClose.Visibility =
                ibClose.Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
        }

        #endregion Screen Record Camera Preview


        #region Record View

        /// <summary>
        /// Creates the floating record button once; later calls return at once. The button image
        /// alpha comes from settings, and both the button and its layout take touches, so dragging
        /// either moves the window.
        /// </summary>
        private void Show_Record_View()
        {
            if (_recordView != null)
                return;

            _windowManager = GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            var layoutInflater = LayoutInflater.From(ApplicationContext);
            _recordView = layoutInflater.Inflate(Resource.Layout.avsrecording, null);
            _recordView.SetOnTouchListener(this);
            _ibRecord = _recordView.FindViewById<ImageButton>(Resource.Id.ibRecord);
            _ibRecord.ImageAlpha = clsSettings.AVS_RECORD_BUTTON_ALPHA;
            _ibRecord.SetOnTouchListener(this);
            _txtElapsed = _recordView.FindViewById<TextView>(Resource.Id.txtElapsed);

            // A tap opens the tools menu at the button's position on screen. The button is
            // disabled while the menu is built so a second tap cannot start a second build, and
            // the catch re-enables it if building fails.
            _ibRecord.Click += (c, e) =>
            {
                try
                {
                    if (_avsToolsView == null)
                    {
                        _ibRecord.Enabled = false;

                        int[] coords = new int[2];
                        // GetLocationOnScreen gives absolute coordinates including the status bar;
                        // Position_AVS_Buttons subtracts the status bar height before laying out
                        // the arc.
                        _ibRecord.GetLocationOnScreen(coords);
                        Show_AVS_Tools_View(coords[0], coords[1]);
                        _ibRecord.Enabled = true;
                    }
                }
                catch (System.Exception ex)
                {
                    _ibRecord.Enabled = true;
                    clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                }
            };

            var flag = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal;
            var param = Build.VERSION.SdkInt >= BuildVersionCodes.O ? WindowManagerTypes.ApplicationOverlay : WindowManagerTypes.SystemAlert;
            // Translucent format lets the round button show over other apps without an opaque
            // square behind it. The window is fixed at 42 dp square.
            _lpRecord = new WindowManagerLayoutParams(param, flag, Format.Translucent);
            _lpRecord.Width = clsFrequent.dp_to_px(42);
            _lpRecord.Height = clsFrequent.dp_to_px(42);
            _lpRecord.Gravity = GravityFlags.Left | GravityFlags.Top;
            _lpRecord.X = clsSettings.AVS_RECORD_X;
            _lpRecord.Y = clsSettings.AVS_RECORD_Y;
            _windowManager.AddView(_recordView, _lpRecord);
        }

        /// <summary>
        /// Public so a change to the alpha setting can be applied to the visible button; with no
        /// button shown it does nothing.
        /// </summary>
        public void Set_Record_Image_Alpha()
        {
            if (_ibRecord != null)
            {
                _ibRecord.ImageAlpha = clsSettings.AVS_RECORD_BUTTON_ALPHA;
            }
        }

        /// <summary>
        /// Hides, removes and clears the record button window; guarded, so it is harmless when
        /// nothing was shown.
        /// </summary>
        private void Close_Record_View()
        {
            if (_recordView != null)
            {
                _recordView.Visibility = ViewStates.Invisible;

            }
            if (_windowManager != null && _recordView != null)
            {
                _windowManager.RemoveView(_recordView);
            }
            _recordView = null;
        }

        #endregion Record View



        #region AVS Tools View

        /// <summary>
        /// Builds the radial tools menu around the point where the record button was tapped.
        /// Opening it pauses a running screen recording so the menu itself is not captured. Every
        /// action button first closes the menu through ibClose, except screen, which closes it
        /// last. It returns early when a menu is already open.
        /// </summary>
        private void Show_AVS_Tools_View(float startX, float startY)
        {
            try
            {
                if (_avsToolsView != null)
                    return;

                // Audio_Record_Started is the running state for all recorder kinds. A screen
                // recording that the user had already paused is marked as not auto-paused, so
                // closing the menu leaves it paused.
                if (_screenRecord != null)
                {
                    if (_screenRecord.RecordState == enRecordingState.Audio_Record_Started)
                    {
                        _temporaryAutoPaused = true;
                        _ = Pause_AVS_Recording_Async(RecordingType.ScreenRecorder);
                    }
                    else if (_screenRecord.RecordState == enRecordingState.Record_Paused)
                    {
                        _temporaryAutoPaused = false;
                    }
                }

                // A new cancellation source is created for this opening of the menu, before any
                // timer is set up.
                _cancellation = new CancellationTokenSource();
                _windowManager = GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

                var layoutInflater = LayoutInflater.From(ApplicationContext);
                _avsToolsView = layoutInflater?.Inflate(Resource.Layout.avstools, null);

                var ibClose = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibClose);
                var ibAudio = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibAudio);
                var ibVideo = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibVideo);
                var ibScreen = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibScreen);
                var ibStop = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibStop);
                var ibHome = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibHome);
                var ibFiles = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibFiles);
                var ibSettings = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibSettings);

                // Runs before the click handlers are attached so the icons and enabled states
                // match the current recording.
                Update_AVS_UI();

                // The timer captures this opening's source. Close_AVS_Tools_View cancels it, so a
                // timer left from a closed menu returns without touching a newer one.
                CancellationTokenSource cts = _cancellation;
                // The callback returns false, so it runs once, five seconds after opening, and
                // then compares the elapsed time with FLOAT_VIEW_AUTO_CLOSE_SECONDS.
                Device.StartTimer(TimeSpan.FromSeconds(5.0), () =>
                {
                    try
                    {
                        if (cts != null && cts.IsCancellationRequested)
                            return false;

                        if ((DateTime.Now - _tsLastClicked).TotalSeconds >= clsSettings.FLOAT_VIEW_AUTO_CLOSE_SECONDS)
                            ibClose?.PerformClick();
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }

                    return false;
                });

                // A tap on the menu background outside the buttons closes it like the close
                // button.
                _avsToolsView.Click += (c, e) =>
                {
                    ibClose?.PerformClick();
                };

                // Closes the menu and, when opening it had paused a screen recording, resumes that
                // recording after a short delay so the menu is gone before capture continues. The
                // flag is cleared after the resume.
                ibClose.Click += async (c, e) =>
                {
                    try
                    {
                        Close_AVS_Tools_View();

                        if (_screenRecord != null && _temporaryAutoPaused)
                        {
                            await Task.Run(async () => { await Task.Delay(20); });
                            await Resume_AVS_Recording_Async(RecordingType.ScreenRecorder);
                            _temporaryAutoPaused = false;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                // With no audio object yet, a tap starts audio recording; a running recording is
                // paused, and a paused one is resumed. The menu is closed first.
                ibAudio.Click += (c, e) =>
                {
                    try
                    {
                        ibClose?.PerformClick();

                        if (_audioRecord == null && _audioRecordAudio == null)
                        {
                            _ = Start_AVS_Recording_Async(RecordingType.AudioRecorder);
                        }
                        else if ((_audioRecord != null && _audioRecord.RecordState == enRecordingState.Audio_Record_Started) ||
                            (_audioRecordAudio != null && _audioRecordAudio.RecordState == enRecordingState.Audio_Record_Started))
                        {
                            _ = Pause_AVS_Recording_Async(RecordingType.AudioRecorder);
                        }
                        else if ((_audioRecord != null && _audioRecord.RecordState == enRecordingState.Record_Paused) ||
                            (_audioRecordAudio != null && _audioRecordAudio.RecordState == enRecordingState.Record_Paused))
                        {
                            _ = Resume_AVS_Recording_Async(RecordingType.AudioRecorder);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Stop_AVS_Recording_UI_Async();
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }

                };

                // Same start, pause and resume cycle for video.
                ibVideo.Click += (c, e) =>
                {
                    try
                    {
                        ibClose?.PerformClick();

                        if (_videoRecord == null)
                        {
                            _ = Start_AVS_Recording_Async(RecordingType.VideoRecorder);
                        }
                        else if (_videoRecord.RecordState == enRecordingState.Audio_Record_Started)
                        {
                            _ = Pause_AVS_Recording_Async(RecordingType.VideoRecorder);
                            _temporaryAutoPaused = false;
                        }
                        else if (_videoRecord.RecordState == enRecordingState.Record_Paused)
                        {
                            _ = Resume_AVS_Recording_Async(RecordingType.VideoRecorder);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Stop_AVS_Recording_UI_Async();
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }

                };

                // With no screen recorder yet this starts one, after a countdown when
                // SCREEN_RECORD_START_SECONDS is positive. Otherwise it pauses a running recording
                // or resumes one the user paused. The menu is closed at the end instead of the
                // start so its auto-pause flag is settled before the close handler reads it.
                ibScreen.Click += (c, e) =>
                {
                    try
                    {
                        if (_screenRecord == null)
                        {
                            if (clsSettings.SCREEN_RECORD_START_SECONDS > 0)
                            {
                                // The countdown is capped at 5: a setting of 3 gives 3, a setting
                                // of 9 gives 5.
                                int iCounter = clsSettings.SCREEN_RECORD_START_SECONDS > 5 ? 5 : clsSettings.SCREEN_RECORD_START_SECONDS;

                                Show_Counter_View();

                                clsMyTimer myTimer = new clsMyTimer();

                                myTimer.Start((object state) =>
                                {
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            try
                                            {
                                                // Each timer callback shows the current number and
                                                // fades it over 950 ms, then counts down. With
                                                // iCounter 3 the runs show 3, 2, 1 and 0, and on the
                                                // run that shows 0 the timer stops, the counter
                                                // closes and recording starts.
                                                _txtCounterSecs.Text = iCounter.ToString();
                                                _txtCounterSecs.Alpha = 1f;
                                                _txtCounterSecs.Animate().SetDuration(950).Alpha(0f);

                                                if (iCounter <= 0)
                                                {
                                                    myTimer?.Stop();
                                                    Close_Counter_View();
                                                    _ = Start_AVS_Recording_Async(RecordingType.ScreenRecorder);
                                                }

                                                iCounter--;
                                            }
                                            catch (System.Exception ex)
                                            {
                                                myTimer?.Stop();
                                                Close_Counter_View();
                                                Stop_AVS_Recording_UI_Async();
                                                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                                            }
                                        });
                                    }
                                    catch (System.Exception ex)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Close_Counter_View();
                                        });
                                        Stop_AVS_Recording_UI_Async();
                                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                                    }
                                }, 1000, 1000, true);
                            }
                            else
                            {
                                _ = Start_AVS_Recording_Async(RecordingType.ScreenRecorder);
                            }
                        }
                        else if (_screenRecord.RecordState == enRecordingState.Audio_Record_Started)
                        {
                            _ = Pause_AVS_Recording_Async(RecordingType.ScreenRecorder);
                        }
                        else if (_screenRecord.RecordState == enRecordingState.Record_Paused && !_temporaryAutoPaused)
                        {
                            // The menu is hidden before resuming so it is not captured in the
                            // first resumed frames.
                            if (_avsToolsView != null)
                                _avsToolsView.Visibility = ViewStates.Invisible;
                            _ = Resume_AVS_Recording_Async(RecordingType.ScreenRecorder);
                        }
                        else if (_temporaryAutoPaused)
                        {
                            // Reached when opening the menu auto-paused the recording. The pause
                            // is confirmed and the flag cleared, so the close below leaves the
                            // recording paused instead of resuming it.
                            _ = Pause_AVS_Recording_Async(RecordingType.ScreenRecorder);
                            _temporaryAutoPaused = false;
                        }

                        ibClose?.PerformClick();
                    }
                    catch (System.Exception ex)
                    {
                        Stop_AVS_Recording_UI_Async();
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                // Closes the menu and ends whichever recording is active.
                ibStop.Click += (c, e) =>
                {
                    try
                    {
                        ibClose?.PerformClick();
                        Stop_AVS_Recording_UI_Async();
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                ibHome.Click += (c, e) =>
                {
                    try
                    {
                        ibClose?.PerformClick();

                        // Starting an activity from a service needs NewTask; ClearTop reuses an
                        // existing MainActivity, and the StartPage extra names the page to open.
                        Intent mainActivityIntent = new Intent(this, typeof(MainActivity));
                        mainActivityIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        mainActivityIntent.PutExtra("StartPage", "Home");
                        StartActivity(mainActivityIntent);
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                ibFiles.Click += (c, e) =>
                {
                    try
                    {
                        ibClose?.PerformClick();

                        Intent mainActivityIntent = new Intent(this, typeof(MainActivity));
                        mainActivityIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        mainActivityIntent.PutExtra("StartPage", "Files");
                        StartActivity(mainActivityIntent);
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                ibSettings.Click += (c, e) =>
                {
                    try
                    {
                        ibClose?.PerformClick();

                        Intent mainActivityIntent = new Intent(this, typeof(MainActivity));
                        mainActivityIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        mainActivityIntent.PutExtra("StartPage", "Settings");
                        StartActivity(mainActivityIntent);
                    }
                    catch (System.Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                };

                var flag = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal;
                var param = Build.VERSION.SdkInt >= BuildVersionCodes.O ? WindowManagerTypes.ApplicationOverlay : WindowManagerTypes.SystemAlert;
                // The menu window takes the default size and is placed by gravity only; the
                // buttons themselves are moved inside it by Position_AVS_Buttons before the view
                // is attached.
                _lpTools = new WindowManagerLayoutParams(param, flag, Format.Translucent);
                _lpTools.Gravity = GravityFlags.Left | GravityFlags.Top;
                Position_AVS_Buttons(startX, startY, ibClose, ibAudio, ibVideo, ibScreen, ibStop, ibHome, ibFiles, ibSettings);

                _windowManager.AddView(_avsToolsView, _lpTools);
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Places the eight menu buttons on an arc around the tap point, choosing the arc so it
        /// stays on screen. The geometry is computed on a worker thread, then a main-thread block
        /// sets positions, shows the buttons and animates them to their places. Buttons are
        /// unclickable until that block runs.
        /// </summary>
        private void Position_AVS_Buttons(float startX, float startY, ImageButton ibClose, ImageButton ibAudio, ImageButton ibVideo,
            ImageButton ibScreen, ImageButton ibStop, ImageButton ibHome, ImageButton ibFiles, ImageButton ibSettings)
        {
            // The close button is left clickable so the menu can be dismissed while the others are
            // still moving.
            ibAudio.Clickable =
            ibVideo.Clickable =
            ibScreen.Clickable =
            ibStop.Clickable =
            ibHome.Clickable =
            ibFiles.Clickable =
            ibSettings.Clickable = false;

            Task.Run(() =>
            {
                try
                {
                    // System bar heights in pixels. The status bar is removed from startY because
                    // the tap point was taken in screen coordinates.
                    int statusBarHeight = clsGeneralDroid.Get_Statusbar_Height_px();
                    int navBarHeight = clsGeneralDroid.Get_System_Navigationbar_Height_px();

                    startY = startY - statusBarHeight;

                    // For landscape tablets, the navigation bar appears at the side.
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
                        {
                            if (DeviceDisplay.MainDisplayInfo.Rotation == DisplayRotation.Rotation90)
                            { // Right
                                startX = startX - navBarHeight;
                            }
                        }
                    }

                    // The default arc runs from 270 down to 180 degrees, a 90 degree span, with
                    // radius twice the close button's height.
                    double startAngle = 270;
                    double endAngle = startAngle - 45 - 45;
                    int r = 2 * ibClose.LayoutParameters.Height; // Radius of arc
                    // iPts divides the span into steps. In the default case 90 / 7 is about 12.86
                    // degrees, so the seven buttons reach 77.1 degrees from the start.
                    int iPts = 7; // Number of points
                    // The integer value of rt multiplies each step below, which is how Clockwise
                    // and AntiClockwise choose the direction around the arc.
                    RotationType rt = RotationType.Clockwise;


                    // Corners are tested first with the default radius. For example, with a 120 px
                    // close button r is 240, and a tap at 100, 150 is too close to both left and
                    // top, so the arc runs from 0 to 135 degrees.
                    if ((startX - r < 0) && (startY - r < 0))
                    {
                        startAngle = 0;
                        endAngle = startAngle + 45 + 45 + 45;
                        // Corner arcs use four times the button height and six steps, so the seven
                        // points span the full 135 degrees in steps of 22.5.
                        r = (int)(2.0 * 2.0 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.Clockwise;
                    }
                    else if ((startX + r > DeviceDisplay.MainDisplayInfo.Width) && (startY - r < 0))
                    {
                        // Top-right corner: the same 135 degree span from 180, turned the other
                        // way.
                        startAngle = 180;
                        endAngle = startAngle + 45 + 45 + 45;
                        r = (int)(2.0 * 2.0 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.AntiClockwise;
                    }
                    else if (((startX - r) < 0) && ((startY + r + statusBarHeight + navBarHeight) > DeviceDisplay.MainDisplayInfo.Height))
                    {
                        // Left
                        if ((startY + r + statusBarHeight + navBarHeight) > DeviceDisplay.MainDisplayInfo.Height)
                        {
                            //Left and Bottom
                            startAngle = -90;
                            // Bottom corners add both bar heights to the vertical check, since the
                            // navigation bar covers the bottom of the display.
                            endAngle = startAngle + 45 + 45 + 45;
                            r = (int)(2.0 * 2.0 * ibClose.LayoutParameters.Height);
                            iPts = 6;
                            rt = RotationType.Clockwise;
                        }
                    }
                    else if (((startX + r) > DeviceDisplay.MainDisplayInfo.Width) && ((startY + r + statusBarHeight + navBarHeight) > DeviceDisplay.MainDisplayInfo.Height))
                    {
                        // Right
                        if ((startY + r + statusBarHeight + navBarHeight) > DeviceDisplay.MainDisplayInfo.Height)
                        {
                            //Right and Bottom
                            startAngle = 270;
                            endAngle = startAngle + 45 + 45 + 45;
                            r = (int)(2.0 * 2.0 * ibClose.LayoutParameters.Height);
                            iPts = 6;
                            rt = RotationType.AntiClockwise;
                        }
                    }
                    else if ((startY + r + statusBarHeight + navBarHeight) > DeviceDisplay.MainDisplayInfo.Height)
                    {
                        // Bottom
                        startAngle = -180;
                        // Single-edge arcs span 90 degrees in six steps of 15 with a radius of
                        // three button heights; for the bottom edge that runs from -180 to -90.
                        endAngle = startAngle + 45 + 45;
                        r = (int)(2.0 * 1.5 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.Clockwise;
                    }
                    else if ((startY - r) < 0)
                    {
                        // Top
                        startAngle = 180;
                        endAngle = startAngle + 45 + 45;
                        r = (int)(2.0 * 1.5 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.AntiClockwise;
                    }
                    else if ((startX - r) < 0)
                    {
                        // Left
                        startAngle = -90;
                        endAngle = startAngle + 45 + 45;
                        r = (int)(2.0 * 1.5 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.Clockwise;
                    }
                    else if ((startY + r + statusBarHeight) > DeviceDisplay.MainDisplayInfo.Height)
                    {
                        // Bottom
                        startAngle = -180;
                        endAngle = startAngle + 45 + 45;
                        r = (int)(2.0 * 1.5 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.Clockwise;
                    }
                    else if ((startX + r) > DeviceDisplay.MainDisplayInfo.Width)
                    {
                        // Right
                        startAngle = 270;
                        endAngle = startAngle + 45 + 45;
                        r = (int)(2.0 * 1.5 * ibClose.LayoutParameters.Height);
                        iPts = 6;
                        rt = RotationType.AntiClockwise;
                    }
                    else
                    {
                        // Far from every edge the default 270 degree arc is kept, with the radius
                        // set again to twice the button height.
                        r = 2 * ibClose.LayoutParameters.Height;
                    }
                    // The step is the absolute span divided by iPts: 135 / 6 = 22.5 for corners
                    // and 90 / 6 = 15 for edges.
                    double angleAtArc = System.Math.Abs(startAngle - endAngle) / iPts;

                    // Row k holds the x and y from clsFrequent for point k on the arc, in button
                    // order audio, video, screen, stop, home, files, settings.
                    double[,] coords = new double[7, 2];

                    double[] d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (0 * angleAtArc));
                    coords[0, 0] = d[0];
                    coords[0, 1] = d[1];

                    d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (((int)rt) * angleAtArc));
                    coords[1, 0] = d[0];
                    coords[1, 1] = d[1];

                    d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (((int)rt) * 2 * angleAtArc));
                    coords[2, 0] = d[0];
                    coords[2, 1] = d[1];

                    d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (((int)rt) * 3 * angleAtArc));
                    coords[3, 0] = d[0];
                    coords[3, 1] = d[1];

                    d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (((int)rt) * 4 * angleAtArc));
                    coords[4, 0] = d[0];
                    coords[4, 1] = d[1];

                    d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (((int)rt) * 5 * angleAtArc));
                    coords[5, 0] = d[0];
                    coords[5, 1] = d[1];

                    d = clsFrequent.Get_Point_On_A_Circle(startX, startY, r, startAngle + (((int)rt) * 6 * angleAtArc));
                    coords[6, 0] = d[0];
                    coords[6, 1] = d[1];

                    // Set own initial positions with respect to calculated positions
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // All buttons start stacked at the tap point; the close button stays there
                        // while the others move out.
                        ibAudio.SetX(startX);
                        ibVideo.SetX(startX);
                        ibScreen.SetX(startX);
                        ibHome.SetX(startX);
                        ibStop.SetX(startX);
                        ibFiles.SetX(startX);
                        ibSettings.SetX(startX);
                        ibClose.SetX(startX);

                        ibAudio.SetY(startY);
                        ibVideo.SetY(startY);
                        ibScreen.SetY(startY);
                        ibHome.SetY(startY);
                        ibStop.SetY(startY);
                        ibFiles.SetY(startY);
                        ibSettings.SetY(startY);
                        ibClose.SetY(startY);
                        
                        // Buttons become visible before they move, so they appear to fan out from
                        // the record button.
                        ibAudio.Visibility = ibVideo.Visibility = ibScreen.Visibility = ibHome.Visibility = ibStop.Visibility = ibFiles.Visibility = ibSettings.Visibility = ibClose.Visibility = ViewStates.Visible;
                        
                        // Each button animates its translation to its arc point over 140 ms.
                        ibAudio.Animate().SetDuration(140).TranslationX((float)coords[0, 0]);
                        ibAudio.Animate().SetDuration(140).TranslationY((float)coords[0, 1]);
                        ibVideo.Animate().SetDuration(140).TranslationX((float)coords[1, 0]);
                        ibVideo.Animate().SetDuration(140).TranslationY((float)coords[1, 1]);
                        ibScreen.Animate().SetDuration(140).TranslationX((float)coords[2, 0]);
                        ibScreen.Animate().SetDuration(140).TranslationY((float)coords[2, 1]);
                        ibStop.Animate().SetDuration(140).TranslationX((float)coords[3, 0]);
                        ibStop.Animate().SetDuration(140).TranslationY((float)coords[3, 1]);
                        ibHome.Animate().SetDuration(140).TranslationX((float)coords[4, 0]);
                        ibHome.Animate().SetDuration(140).TranslationY((float)coords[4, 1]);
                        ibFiles.Animate().SetDuration(140).TranslationX((float)coords[5, 0]);
                        ibFiles.Animate().SetDuration(140).TranslationY((float)coords[5, 1]);
                        ibSettings.Animate().SetDuration(140).TranslationX((float)coords[6, 0]);
                        ibSettings.Animate().SetDuration(140).TranslationY((float)coords[6, 1]);
                        // Clickability is restored in the same main-thread block that starts the
                        // animation.
                        ibClose.Clickable =
                        ibAudio.Clickable =
                        ibVideo.Clickable =
                        ibScreen.Clickable =
                        ibStop.Clickable =
                        ibHome.Clickable =
                        ibFiles.Clickable =
                        ibSettings.Clickable = true;
                    });               
                }
                catch (System.Exception ex)
                {
                    clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Sets enabled state, image, alpha and scale of the menu buttons from which recorder is
        /// active. The active kind and stop are enlarged to 1.1 and the other two are disabled and
        /// dimmed to half alpha. With nothing recording all three kinds are enabled and stop is
        /// disabled. It does nothing when the menu is closed or any button is missing.
        /// </summary>
        private void Update_AVS_UI()
        {
            if (_avsToolsView == null)
                return;

            ImageButton ibAudio = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibAudio);
            ImageButton ibVideo = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibVideo);
            ImageButton ibScreen = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibScreen);
            ImageButton ibStop = _avsToolsView?.FindViewById<ImageButton>(Resource.Id.ibStop);
            if (ibAudio == null || ibVideo == null || ibScreen == null || ibStop == null)
                return;

            // Audio is tested before video and screen, matching the order CurrentlyRecording uses.
            if (_audioRecord != null || _audioRecordAudio != null)
            {
                ibVideo.Enabled = ibScreen.Enabled = false;
                ibVideo.SetImageResource(Resource.Drawable.videocameralightoverlay96);
                ibScreen.SetImageResource(Resource.Drawable.screenwhiteoverlay96);
                ibVideo.Alpha = ibScreen.Alpha = 0.5f;
                ibStop.Enabled = true;
                ibAudio.ScaleX = ibAudio.ScaleY = ibStop.ScaleX = ibStop.ScaleY = 1.1f;

                // The running state shows the pause image on the audio button and the paused state
                // shows the record image, so the icon names the action a tap will perform.
                if ((_audioRecord != null && _audioRecord.RecordState == enRecordingState.Audio_Record_Started) ||
                    (_audioRecordAudio != null && _audioRecordAudio.RecordState == enRecordingState.Audio_Record_Started))
                {
                    ibAudio.SetImageResource(Resource.Drawable.screenredngpausedoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
                else if ((_audioRecord != null && _audioRecord.RecordState == enRecordingState.Record_Paused) ||
                    (_audioRecordAudio != null && _audioRecordAudio.RecordState == enRecordingState.Record_Paused))
                {
                    ibAudio.SetImageResource(Resource.Drawable.screenrecoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
            }
            else if (_videoRecord != null)
            {
                ibAudio.Enabled = ibScreen.Enabled = false;
                ibAudio.SetImageResource(Resource.Drawable.audiorecordingwhiteoverlay96);
                ibScreen.SetImageResource(Resource.Drawable.screenwhiteoverlay96);
                ibAudio.Alpha = ibScreen.Alpha = 0.5f;
                ibStop.Enabled = true;
                ibVideo.ScaleX = ibVideo.ScaleY = ibStop.ScaleX = ibStop.ScaleY = 1.1f;

                if (_videoRecord.RecordState == enRecordingState.Audio_Record_Started)
                {
                    ibVideo.SetImageResource(Resource.Drawable.screenredngpausedoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
                else if (_videoRecord.RecordState == enRecordingState.Record_Paused)
                {
                    ibVideo.SetImageResource(Resource.Drawable.screenrecoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
            }
            else if (_screenRecord != null)
            {
                // Screen mode also resets the audio and video scale to 1, since an earlier audio
                // or video session may have enlarged them.
                ibAudio.Enabled = ibVideo.Enabled = false;
                ibAudio.SetImageResource(Resource.Drawable.audiorecordingwhiteoverlay96);
                ibVideo.SetImageResource(Resource.Drawable.videocameralightoverlay96);
                ibAudio.Alpha = ibVideo.Alpha = 0.5f;
                ibStop.Enabled = true;
                ibAudio.ScaleX = ibAudio.ScaleY = ibVideo.ScaleX = ibVideo.ScaleY = 1f;
                ibScreen.ScaleX = ibScreen.ScaleY = ibStop.ScaleX = ibStop.ScaleY = 1.1f;

                if (_screenRecord.RecordState == enRecordingState.Audio_Record_Started)
                {
                    ibScreen.SetImageResource(Resource.Drawable.screenredngpausedoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
                else if (_screenRecord.RecordState == enRecordingState.Record_Paused && !_temporaryAutoPaused)
                {
                    ibScreen.SetImageResource(Resource.Drawable.screenrecoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
                else if (_temporaryAutoPaused)
                {
                    ibScreen.SetImageResource(Resource.Drawable.screenredngpausedoverlay96);
                    ibStop.SetImageResource(Resource.Drawable.stopoverlay96);
                }
            }
            else
            {
                ibAudio.Enabled = ibVideo.Enabled = ibScreen.Enabled = true;
                ibAudio.Alpha = ibVideo.Alpha = ibScreen.Alpha = 100;
                ibStop.Enabled = false;
                ibAudio.SetImageResource(Resource.Drawable.audiorecordingpausedwhiteoverlay96);
                ibVideo.SetImageResource(Resource.Drawable.videocamredngoverlay96);
                ibScreen.SetImageResource(Resource.Drawable.screenredngoverlay96);
                ibStop.SetImageResource(Resource.Drawable.stopdisabledoverlay96);
                ibAudio.ScaleX = ibAudio.ScaleY = ibVideo.ScaleX = ibVideo.ScaleY = ibScreen.ScaleX = ibScreen.ScaleY = ibStop.ScaleX = ibStop.ScaleY = 1f;
            }
        }

        /// <summary>
        /// Hides the menu, cancels its auto-close timer, removes the window and clears the field.
        /// Safe to repeat: after the first call the view is null and only the cancellation swap
        /// runs.
        /// </summary>
        private void Close_AVS_Tools_View()
        {
            if (_avsToolsView != null)
            {
                _avsToolsView.Visibility = ViewStates.Invisible;
            }

            if (_cancellation != null)
            {
                // Exchange puts a fresh source in place and cancels the old one, so _cancellation
                // stays non-null and any timer holding the old source stops.
                Interlocked.Exchange(ref _cancellation, new CancellationTokenSource()).Cancel();
            }

            if (_windowManager != null && _avsToolsView != null)
            {
                _windowManager.RemoveView(_avsToolsView);
            }
            _avsToolsView = null;
        }

        /// <summary>
        /// Shows the centred countdown overlay used before a delayed screen recording; the number
        /// itself is written by the countdown timer in the screen button handler.
        /// </summary>
        private void Show_Counter_View()
        {
            if (_counterView != null)
                return;

            _windowManager = GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            var layoutInflater = LayoutInflater.From(ApplicationContext);
            _counterView = layoutInflater.Inflate(Resource.Layout.avscountersec, null);
            _txtCounterSecs = _counterView.FindViewById<TextView>(Resource.Id.txtCounterSecs);

            var flag = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal;
            var param = Build.VERSION.SdkInt >= BuildVersionCodes.O ? WindowManagerTypes.ApplicationOverlay : WindowManagerTypes.SystemAlert;
            var lp = new WindowManagerLayoutParams(param, flag, Format.Translucent);
            lp.Gravity = GravityFlags.Center;
            _windowManager.AddView(_counterView, lp);
        }

        /// <summary>
        /// Clears the text field as well as the view, so a countdown callback that runs after
        /// closing fails into its catch instead of writing to a removed view.
        /// </summary>
        private void Close_Counter_View()
        {
            if (_counterView != null)
            {
                _counterView.Visibility = ViewStates.Invisible;
            }

            if (_txtCounterSecs != null)
            {
                _txtCounterSecs.Visibility = ViewStates.Invisible;
                _txtCounterSecs = null;
            }

            if (_windowManager != null && _counterView != null)
            {
                _windowManager.RemoveView(_counterView);
            }
            _counterView = null;
        }

        #endregion Float View

        #region OnTouchEvents

        /// <summary>
        /// Touch handler shared by the record button, its layout and both camera overlays. The work
        /// runs on the UI thread while the event is valid, and every change to a view or window
        /// layout is posted to the main thread. retVal is returned once the work is done.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            // Stays false unless a Down on a non-clickable view or a drag of a known overlay sets
            // it; resizing through a move button leaves it false.
            var retVal = false;
            try
            {
                switch (e.Action)
                {
                    // Every Down records the start point and time and counts one press; a second
                    // Down before an Up makes the gesture no longer count as a tap.
                    case MotionEventActions.Down:
                        _x = (int)e.RawX;
                        _y = (int)e.RawY;
                        _startTime = JavaSystem.CurrentTimeMillis();
                        _clickCount++;
                        // A view that does not take touches itself (a camera overlay's frame)
                        // gets the rest of the gesture only if its down is consumed.
                        retVal = !v.Clickable;
                        break;
                    case MotionEventActions.Up:
                            long upTime = JavaSystem.CurrentTimeMillis();
                            // The press length decides tap versus drag. With a Down at 1000 ms, an
                            // Up at 1120 gives 120, which is within 150, so a single press toggles
                            // the camera overlay controls; an Up at 1200 gives 200 and does
                            // nothing.
                            long lngPressDuration = upTime - _startTime;
                        if ((lngPressDuration + _duration <= 150) && (_clickCount == 1))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Only the camera overlays react to a tap here; taps on the
                                    // record button are handled by its Click handler.
                                    if (v == _camViewScreen)
                                    {
                                        Toggle_Camera_On_Screen_Controls(_camViewScreen);
                                    }
                                    else if (v == _camPreviewVideo)
                                    {
                                        Toggle_Camera_On_Video_Controls(_camPreviewVideo);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    clsFrequent.Toast_Message(ex.Message, false, true, true);
                                }
                            });
                        }
                        // Resetting the count ends the gesture, so later Move events do not drag
                        // until the next Down.
                        _clickCount = 0;
                        _duration = 0;
                        break;
                    case MotionEventActions.Move:
                        // Each Move shifts the window by the difference from the last point and
                        // then stores the new point. For example, from 500, 800 to 520, 790 the
                        // window moves by 20 and -10.
                        if (_clickCount != 0)
                        {
                            var newX = (int)e.RawX;
                            var newY = (int)e.RawY;

                            var movedX = newX - _x;
                            var movedY = newY - _y;

                            _x = newX;
                            _y = newY;

                            // A touched button moves its parent window; a touched FrameLayout is
                            // the window itself. Any other view is not moved.
                            View pv = null;
                            if (v is ImageButton)
                                pv = (View)v.Parent;
                            else if (v is FrameLayout) pv = v;

                            if (pv != null)
                            {
                                WindowManagerLayoutParams wmlp = null;
                                // The parent's layout id selects which window parameters move: the
                                // record button, the screen camera overlay or the video preview.
                                if (pv.Id == Resource.Id.avsLinearView)
                                {
                                    wmlp = _lpRecord;
                                }
                                else if (pv.Id == Resource.Id.frameLayout)
                                {
                                    wmlp = _lpCamViewScreen;

                                    // On a camera overlay the move button resizes instead of
                                    // moving. The new size is saved to settings, and the break
                                    // leaves the switch, so the position code below does not run
                                    // for it.
                                    if (v.Id == Resource.Id.ibMove)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            try
                                            {
                                                wmlp = Get_New_Height_And_Width(wmlp, movedX, movedY);
                                                clsSettings.SCREEN_RECORD_CAMERA_WIDTH_PX = wmlp.Width;
                                                clsSettings.SCREEN_RECORD_CAMERA_HEIGHT_PX = wmlp.Height;

                                                if (pv.IsAttachedToWindow)
                                                {
                                                    _windowManager.UpdateViewLayout(pv, wmlp);
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                clsFrequent.Toast_Message(ex.Message, false, true, true);
                                            }
                                        });
                                        break;
                                    }
                                }
                                else if (pv.Id == Resource.Id.frameLayout2)
                                {
                                    wmlp = _lpCamPreviewVideo;

                                    if (v.Id == Resource.Id.ibMove)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            try
                                            {
                                                wmlp = Get_New_Height_And_Width(wmlp, movedX, movedY);
                                                clsSettings.VIDEO_RECORD_PREVIEW_WIDTH_PX = wmlp.Width;
                                                clsSettings.VIDEO_RECORD_PREVIEW_HEIGHT_PX = wmlp.Height;

                                                if (pv.IsAttachedToWindow)
                                                {
                                                    _windowManager.UpdateViewLayout(pv, wmlp);
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                clsFrequent.Toast_Message(ex.Message, false, true, true);
                                            }
                                        });
                                        break;
                                    }
                                }
                                // The layout parameters are changed here on the touch path and
                                // handed to the main thread only for UpdateViewLayout; the
                                // IsAttachedToWindow check skips windows already removed.
                                wmlp.X += movedX;
                                wmlp.Y += movedY;

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        if (pv.IsAttachedToWindow)
                                        {
                                            _windowManager.UpdateViewLayout(pv, wmlp);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        clsFrequent.Toast_Message(ex.Message, false, true, true);
                                    }
                                });

                                // The new position is saved to the setting for that window, so the
                                // next Show call reopens it at the same place.
                                if (pv.Id == Resource.Id.avsLinearView)
                                {
                                    clsSettings.AVS_RECORD_X = wmlp.X;
                                    clsSettings.AVS_RECORD_Y = wmlp.Y;
                                }
                                else if (pv.Id == Resource.Id.frameLayout)
                                {
                                    clsSettings.SCREEN_RECORD_CAMERA_X = wmlp.X;
                                    clsSettings.SCREEN_RECORD_CAMERA_Y = wmlp.Y;
                                }
                                else if (pv.Id == Resource.Id.frameLayout2)
                                {
                                    clsSettings.VIDEO_RECORD_PREVIEW_POS_X = wmlp.X;
                                    clsSettings.VIDEO_RECORD_PREVIEW_POS_Y = wmlp.Y;
                                }
                                retVal = true;
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, false, true, false, ex.StackTrace);
            }

            return retVal;
        }

        /// <summary>
        /// Grows or shrinks the given layout parameters by the drag deltas, changing the object
        /// passed in and returning it. Each axis changes only if the new size is above 60 dp in
        /// pixels and below the display limit. For example, width 400 with movedX 30 becomes 430,
        /// while a change that crosses either limit is dropped and the old size kept.
        /// </summary>
        private WindowManagerLayoutParams Get_New_Height_And_Width(WindowManagerLayoutParams currentWMLP, int movedX, int movedY)
        {
            if (movedX != 0)
            {
                var newWidth = currentWMLP.Width + movedX;
                // The 60 dp lower bound keeps the overlay big enough to hold its buttons; the
                // upper bound is the full display width in pixels.
                if (newWidth > clsFrequent.dp_to_px(60))
                {
                    if (newWidth < DeviceDisplay.MainDisplayInfo.Width)
                    {
                        currentWMLP.Width = newWidth;
                    }
                }
            }

            if (movedY != 0)
            {
                var newHeight = currentWMLP.Height + movedY;
                var iStatusBarHeight = clsGeneralDroid.Get_Statusbar_Height_px();
                var iNavigationBarHeight = clsGeneralDroid.Get_System_Navigationbar_Height_px();
                if (newHeight > clsFrequent.dp_to_px(60))
                {
                    // The height limit is the display height minus the status and navigation bars,
                    // so the overlay cannot grow under them.
                    if (newHeight < DeviceDisplay.MainDisplayInfo.Height - iStatusBarHeight - iNavigationBarHeight)
                    {
                        currentWMLP.Height = newHeight;
                    }
                }
            }

            return currentWMLP;
        }

        #endregion OnTouchEvents
    }
}
