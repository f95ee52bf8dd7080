/*
 * Records the device screen, and optionally audio, to a file by routing a MediaProjection virtual
 * display into a MediaRecorder's input surface. Start_Media_Record_Screen configures and starts
 * the recorder, the pause and resume methods switch it, and Stop_Media_Record_Screen tears
 * everything down. All four share the recorder, projection and display fields plus RecordState,
 * and each announces a successful change through MessagingCenter. The recorder sends its duration,
 * size and error events back to this instance, which forwards them as messages. Every public
 * method returns an already completed task, so the work runs synchronously on the calling thread.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using Android.Media.Projection;
using Android.Hardware.Display;
using Android.Views;
using AIORecorder.Enums;
using AndroidX.Fragment.App;
using Xamarin.Forms;
using AIORecorder.ResX;
using AIORecorder.Models;

namespace AIORecorder.Droid.Helpers
{
    /// <summary>
    /// Acts as its own MediaRecorder info and error listener, so those callbacks arrive on this
    /// instance and carry it as the message payload.
    /// </summary>
    public class clsScreenRecord : Fragment, MediaRecorder.IOnInfoListener, MediaRecorder.IOnErrorListener
    {
        #region Properties

        /// <summary>
        /// Error code that OnError matches to show a codec-specific message instead of the generic
        /// stopped text.
        /// </summary>
        private const int MEDIA_RECORDER_ERROR_UNSUPPORTED_VIDEO_CODEC = 268435556;

        private MediaRecorder _mrecorder;
        private MediaProjection _mediaProjection;
        private VirtualDisplay _virtualDisplay;

        /// <summary>
        /// Start and Resume set Audio_Record_Started, Pause sets Record_Paused and Stop sets
        /// Record_Stopped. Stop calls the recorder's Stop only when this is not Record_Stopped, so
        /// setting it from outside changes teardown.
        /// </summary>
        public enRecordingState RecordState { get; set; }

        #endregion
        
        #region Pause and Resume Screen Recording
        /// <summary>
        /// Pauses without checking RecordState. With no recorder the result is false and no message
        /// is sent. A recorder in the wrong state throws, and the catch rewraps the exception.
        /// </summary>
        public Task<bool> Pause_Media_Record_Screen()
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null)
                {
                    _mrecorder.Pause();
                    RecordState = enRecordingState.Record_Paused;
                    tRetVal = Task.FromResult(true);

                    MessagingCenter.Send<string, object[]>
                        ($"{AppResource.MsgRecordPaused} @ {DateTime.Now:HH:mm:ss}",
                        clsServiceMsgs.Current.ON_SCREEN_RECORDING_PAUSED, new[] { this });
                }
            }
            catch (Exception e)
            {
                // Rewraps with the same message and the original as the inner exception, so
                // callers see the platform failure rather than a false result.
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }

        /// <summary>
        /// Resumes only from Record_Paused. In any other state, or with no recorder, it returns
        /// false without touching the recorder.
        /// </summary>
        public Task<bool> Resume_Media_Record_Screen()
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null && RecordState == enRecordingState.Record_Paused)
                {
                    _mrecorder.Resume();
                    RecordState = enRecordingState.Audio_Record_Started;
                    tRetVal = Task.FromResult(true);

                    MessagingCenter.Send<string, object[]>
                        ($"{AppResource.MsgRecordResumed} @ {DateTime.Now:HH:mm:ss}",
                        clsServiceMsgs.Current.ON_SCREEN_RECORDING_RESUMED, new[] { this });
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }
        #endregion

        #region Start Stop Screen Recording
        /// <summary>
        /// Callers must pass the result code and data intent from the screen-capture permission
        /// activity, because both go straight to GetMediaProjection. Width, height and density are
        /// doubles truncated to int, so 720.9 becomes 720. The same truncated size drives both the
        /// encoder and the virtual display, so frames fill the encoded picture. The enum arguments
        /// are cast directly to Android's types, so their numeric values must match the platform
        /// constants.
        /// </summary>
        public Task<bool> Start_Media_Record_Screen
        (
            string strFilePath,
            bool blnRecordAudio = true,
            enVideoSource videoSource = enVideoSource.Surface,
            enAudioSource audioSource = enAudioSource.Mic,
            enFileFormat fileFormat = enFileFormat.Default,
            enAudioChannels audioChannels = enAudioChannels.Stereo,
            int audioBitRate = (int)enAudioBitRate.Default,
            int audioSampleRate = (int)enAudioSampleRate.Default,
            enAudioCodec audioCodec = enAudioCodec.Aac,
            int videoBitRate = (int)enVideoBitRate.Default,
            int videoFrameRate = (int)enVideoFrameRate.Default,
            enVideoCodec videoCodec = enVideoCodec.H264,
            double screenWidth = 480,
            double screenHeight = 800,
            double displayDensity = (int)enDisplayDensity.Default,
            int maxDuration = (60 * 60) * 1000, //60 Minutes
            long maxFileSize = 1024 * 1024 * 1024, //1 GB
            enOrientationHint orientationHint = enOrientationHint.Orientation_0,
            Android.Content.Intent permissionIntent = null,
            int permissionResult = 0
        )
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                // An existing recorder is reused rather than replaced. Stop nulls the field, so a
                // start after a stop builds a new one.
                if (_mrecorder == null)
                {
                    _mrecorder = new MediaRecorder();
                }

                MediaProjectionManager manager = (MediaProjectionManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Android.Content.Context.MediaProjectionService);
                _mediaProjection = manager.GetMediaProjection(permissionResult, permissionIntent);

                //Set Sources
                if (blnRecordAudio)
                {
                    // MediaRecorder needs sources set before SetOutputFormat and encoders after
                    // it. Changing this order makes the setters throw.
                    _mrecorder.SetAudioSource((AudioSource)audioSource);
                }

                // For the projection to feed _mrecorder.Surface, videoSource must be the surface
                // source.
                _mrecorder.SetVideoSource((VideoSource)videoSource);

                //Set Formats
                _mrecorder.SetOutputFormat((OutputFormat)fileFormat);

                //Set Encoders
                if (blnRecordAudio)
                {
                    _mrecorder.SetAudioEncoder((AudioEncoder)audioCodec);
                    _mrecorder.SetAudioChannels((int)audioChannels);
                    _mrecorder.SetAudioEncodingBitRate(audioBitRate);
                    _mrecorder.SetAudioSamplingRate(audioSampleRate);
                }
                _mrecorder.SetVideoEncoder((VideoEncoder)videoCodec);

                //Set File Path
                _mrecorder.SetOutputFile(strFilePath);

                //Set Video Dimensions
                _mrecorder.SetVideoSize((int)screenWidth, (int)screenHeight);
                _mrecorder.SetVideoFrameRate(videoFrameRate);
                _mrecorder.SetVideoEncodingBitRate(videoBitRate);
                _mrecorder.SetOrientationHint((int)orientationHint);

                // The defaults are 3,600,000 ms (60 × 60 × 1000) and 1,073,741,824 bytes (1024³).
                // Reaching either one raises OnInfo.
                _mrecorder.SetMaxDuration(maxDuration);
                _mrecorder.SetMaxFileSize(maxFileSize);
                _mrecorder.SetOnInfoListener(this);
                _mrecorder.SetOnErrorListener(this);

                // Prepare must come before _mrecorder.Surface is read. The input surface exists
                // only between Prepare and Start, so the virtual display is created between the
                // two.
                _mrecorder.Prepare();
                _virtualDisplay = _mediaProjection.CreateVirtualDisplay
                ("AIOScreenRecorder",
                    (int)screenWidth, (int)screenHeight, (int)displayDensity,
                    DisplayFlags.Round, _mrecorder.Surface,
                    null, null);

                // Start runs after the display is attached to the recorder surface, so the encoder
                // receives frames as soon as recording begins.
                _mrecorder.Start();
                RecordState = enRecordingState.Audio_Record_Started;
                tRetVal = Task.FromResult(true);

                MessagingCenter.Send<string, object[]>
                    ($"{AppResource.MsgScreenRecordStarted} @ {DateTime.Now:HH:mm:ss}",
                    clsServiceMsgs.Current.ON_SCREEN_RECORDING_STARTED, new[] { this });
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }
        #endregion

        #region MediaRecorder Interface Methods
        /// <summary>
        /// Both limits post the same message key and differ only in their text. Other info codes
        /// are ignored. RecordState is left as it was, so a receiver must still call
        /// Stop_Media_Record_Screen to release the recorder, projection and display.
        /// </summary>
        public void OnInfo(MediaRecorder mr, MediaRecorderInfo what, int extra)
        {
            if (what == MediaRecorderInfo.MaxDurationReached)
            {
                MessagingCenter.Send<string, object[]>
                    ($"{AppResource.SetTimeoutReached} @ {DateTime.Now:HH:mm:ss}",
                    clsServiceMsgs.Current.ON_SCREEN_SIZE_TIME_OUT_REACHED, new[] { this });
            }
            else if (what == MediaRecorderInfo.MaxFileSizeReached)
            {
                MessagingCenter.Send<string, object[]>
                    ($"{AppResource.SetFileSizeReached} @ {DateTime.Now:HH:mm:ss}",
                    clsServiceMsgs.Current.ON_SCREEN_SIZE_TIME_OUT_REACHED, new[] { this });
            }
        }

        /// <summary>
        /// The payload carries this instance plus the raw what and extra codes, so receivers can
        /// inspect the exact failure. Only the named codec error gets its own text.
        /// </summary>
        public void OnError(MediaRecorder mr, MediaRecorderError what, int extra)
        {
            string strMsg = what switch
            {
                (MediaRecorderError)MEDIA_RECORDER_ERROR_UNSUPPORTED_VIDEO_CODEC
                => "Video codec not supported. Change from settings and try again.",
                _ => AppResource.MsgScreenRecordStopped,
            };

            MessagingCenter.Send<string, object[]>
                    ($"ERROR: {strMsg}",
                    clsServiceMsgs.Current.ON_AVS_MEDIA_RECORD_ERROR,
                    new object[] { this, what, extra });
        }
        #endregion

        #region Stop Media Recorder
        /// <summary>
        /// Tears down in reverse order of setup: the virtual display first, then the projection,
        /// then the recorder. With no recorder, the display and projection are still released, but
        /// the result is false and no stopped message is sent.
        /// </summary>
        public Task<bool> Stop_Media_Record_Screen()
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                MessagingCenter.Unsubscribe<string, object[]>
                    (this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION);

                if (_virtualDisplay != null)
                {
                    _virtualDisplay.Release();
                    _virtualDisplay = null;
                }

                if (_mediaProjection != null)
                {
                    _mediaProjection.Stop();
                    _mediaProjection = null;
                }

                if (_mrecorder != null)
                {
                    if (RecordState != enRecordingState.Record_Stopped)
                    {
                        // Stop throws when called before any data was recorded, and swallowing
                        // that lets Reset, Release and Dispose still run. The listeners are
                        // cleared only if Stop returns, because they share its try block.
                        try { _mrecorder.Stop(); 
                            _mrecorder.SetOnInfoListener(null);
                            _mrecorder.SetOnErrorListener(null);
                        } catch (Exception) { }
                    }

                    try { _mrecorder.Reset(); }
                    catch (Exception) { }

                    try { _mrecorder.Release(); }
                    catch (Exception) { }

                    try { _mrecorder.Dispose(); } catch (Exception) { }

                    // Nulling the field makes the next Start create a fresh recorder instead of
                    // using the released one.
                    _mrecorder = null;
                    RecordState = enRecordingState.Record_Stopped;
                    tRetVal = Task.FromResult(true);

                    MessagingCenter.Send
                        <string, object[]>
                        ($"{AppResource.MsgScreenRecordStopped} @ {DateTime.Now:HH:mm:ss}.",
                        clsServiceMsgs.Current.ON_SCREEN_RECORDING_STOPPED, new[] { this });
                }
            }
            catch (Exception e)
            {
                // The field is dropped before rethrowing, so a later Start does not reuse a
                // half-released recorder.
                _mrecorder = null;
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }
        #endregion

    }
}
