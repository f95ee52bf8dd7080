/*
 * Records camera video, optionally with audio, to a file by unlocking a Camera and handing it to a
 * MediaRecorder. Start_Media_Record_Video opens the camera, configures the recorder with a preview
 * surface and starts it. Pause and Resume switch the recorder while RecordState tracks the phase,
 * and Stop_Media_Record_Video releases the recorder, the preview surface and the camera. A camera
 * error sets a shared flag and requests a stop through MessagingCenter. That flag makes Stop skip
 * the recorder calls that would touch the failed camera. Every public method finishes
 * synchronously and returns a completed task.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using Android.Graphics;
using Android.Views;
using Android.Hardware;
using AIORecorder.Enums;
using AndroidX.Fragment.App;
using Xamarin.Forms;
using AIORecorder.ResX;
using AIORecorder.Models;

namespace AIORecorder.Droid.Helpers
{
    /// <summary>
    /// Implements both recorder listeners and the camera error callback itself, so all three kinds
    /// of event arrive on this instance.
    /// </summary>
    public class clsVideoRecord : Fragment, MediaRecorder.IOnInfoListener, MediaRecorder.IOnErrorListener, Camera.IErrorCallback
    {
        #region Properties
        /// <summary>
        /// Error code that the recorder OnError matches to show a codec-specific message; any other
        /// code gets the generic stopped text.
        /// </summary>
        private const int MEDIA_RECORDER_ERROR_UNSUPPORTED_VIDEO_CODEC = 268435556;

        private MediaRecorder _mrecorder;
        private Camera _cam;
        /// <summary>
        /// The texture and the surface on the next line are set only when Start gets no preview
        /// holder. Stop releases both.
        /// </summary>
        private SurfaceTexture _previewTexture;
        private Surface _previewSurface;
        private int _intCameraId;

        /// <summary>
        /// Set by the camera error callback and cleared at each Start. While it is true, Stop skips
        /// the recorder's Stop, Reset and Release and only disposes it.
        /// </summary>
        private bool _blnCameraError;

        /// <summary>
        /// Start and Resume set Audio_Record_Started, Pause sets Record_Paused and Stop sets
        /// Record_Stopped. The pause and resume checks both depend on this value.
        /// </summary>
        public enRecordingState RecordState { get; set; }
        #endregion

        #region Pause and Resume Video Recording
        /// <summary>
        /// Pauses only from Audio_Record_Started. A paused, stopped or missing recorder gives false
        /// and no message.
        /// </summary>
        public Task<bool> Pause_Media_Record_Video()
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null && RecordState == enRecordingState.Audio_Record_Started)
                {
                    _mrecorder.Pause();
                    RecordState = enRecordingState.Record_Paused;
                    tRetVal = Task.FromResult(true);

                    MessagingCenter.Send<string, object[]>
                        ($"{AppResource.MsgRecordPaused} @ {DateTime.Now:HH:mm:ss}",
                        clsServiceMsgs.Current.ON_VIDEO_RECORDING_PAUSED, new[] { this });
                }
            }
            catch (Exception e)
            {
                // Rewraps with the same message and keeps the original as the inner exception.
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }

        /// <summary>
        /// Resumes only from Record_Paused and then returns to Audio_Record_Started, the state
        /// Pause accepts.
        /// </summary>
        public Task<bool> Resume_Media_Record_Video()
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
                        clsServiceMsgs.Current.ON_VIDEO_RECORDING_RESUMED, new[] { this });
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }
        #endregion

        #region Start Stop Video Recording

        /// <summary>
        /// camWidth and camHeight are truncated to int, and a 0 in either one switches both to the
        /// camera's default size. orientationHint sets only the camera's display orientation; the
        /// recorder's hint is chosen from the camera's facing. The call order Open, Unlock,
        /// SetCamera, sources, format, encoders, output, size, Prepare, Start follows
        /// MediaRecorder's state rules and must be kept.
        /// </summary>
        public Task<bool> Start_Media_Record_Video
        (
            string strFilePath,
            int intCameraId,
            bool blnRecordAudio = true,
            enVideoSource videoSource = enVideoSource.Camera,
            enAudioSource audioSource = enAudioSource.Mic,
            enFileFormat fileFormat = enFileFormat.Mpeg4,
            enAudioChannels audioChannels = enAudioChannels.Stereo,
            int audioBitRate = (int)enAudioBitRate.Default,
            int audioSampleRate = (int)enAudioSampleRate.Default,
            enAudioCodec audioCodec = enAudioCodec.Aac,
            int videoBitRate = (int)enVideoBitRate.Default,
            int videoFrameRate = (int)enVideoFrameRate.Default,
            enVideoCodec videoCodec = enVideoCodec.H264,
            double camWidth = 480,
            double camHeight = 800,
            int maxDuration = (60 * 60) * 1000, //60 Minutes
            long maxFileSize = 1024 * 1024 * 1024, //1 GB
            enOrientationHint orientationHint = enOrientationHint.Orientation_0,
            ISurfaceHolder shPreview = null,
            Android.Content.Intent permissionIntent = null,
            int permissionResult = 0
        ) 
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                // Cleared here so an error from an earlier session does not make the next Stop
                // skip recorder teardown.
                _blnCameraError = false;

                if (_mrecorder == null)
                {
                    _mrecorder = new MediaRecorder();
                }

                _intCameraId = intCameraId;
                // Camera.Open throws if the id is invalid or the camera is in use. The catch below
                // rewraps that exception.
                _cam = Camera.Open(_intCameraId);

                _cam.SetDisplayOrientation((int)orientationHint);
                _cam.SetErrorCallback(this);
                // Unlock hands the camera to the MediaRecorder, and Stop calls Lock again before
                // releasing it.
                _cam.Unlock();

                _mrecorder.SetCamera(_cam);

                //Set Sources
                if (blnRecordAudio)
                {
                    _mrecorder.SetAudioSource((AudioSource)audioSource);
                }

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

                var common = new clsCommon();
                // For example, 0 × 800 becomes the default width and height together, and the 800
                // is discarded.
                if (camWidth == 0 || camHeight == 0)
                {
                    Size camDefaultSize = common.Get_Camera_Default_Size(intCameraId);
                    camWidth = camDefaultSize.Width;
                    camHeight = camDefaultSize.Height;
                }

                //Set Video Dimensions
                _mrecorder.SetVideoSize((int)camWidth, (int)camHeight);
                _mrecorder.SetVideoFrameRate(videoFrameRate);
                _mrecorder.SetVideoEncodingBitRate(videoBitRate);

                // Front cameras get 270 degrees and all others get 90, whatever the
                // orientationHint argument is.
                if (common.Is_Front_Facing_Camera(intCameraId))
                {
                    _mrecorder.SetOrientationHint((int)enOrientationHint.Orientation_270);
                }
                else
                {
                    _mrecorder.SetOrientationHint((int)enOrientationHint.Orientation_90);
                }

                _mrecorder.SetMaxDuration(maxDuration);
                _mrecorder.SetMaxFileSize(maxFileSize);

                // A holder supplied by the caller shows a live preview while recording.
                if (shPreview != null)
                {
                    _mrecorder.SetPreviewDisplay(shPreview.Surface);
                }
                else
                {
                    // MediaRecorder with a camera needs a preview surface; without a caller holder
                    // a SurfaceTexture with texture name 0 is used, which Stop releases.
                    _mrecorder.SetPreviewDisplay(_previewSurface = new Surface(_previewTexture = new SurfaceTexture(0)));
                }

                _mrecorder.SetOnInfoListener(this);
                _mrecorder.SetOnErrorListener(this);
                _mrecorder.Prepare();
                _mrecorder.Start();

                RecordState = enRecordingState.Audio_Record_Started;
                tRetVal = Task.FromResult(true);
                
                MessagingCenter.Send<string, object[]>
                    ($"{AppResource.MsgVideoRecordStarted} @ {DateTime.Now:HH:mm:ss}",
                    clsServiceMsgs.Current.ON_VIDEO_RECORDING_STARTED, new[] { this });
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }
        #endregion

        #region MediaRecorder and Camer Interface Methods
        /// <summary>
        /// Both limits post the same video message key with different text. RecordState is not
        /// changed, so the receiver must still call Stop_Media_Record_Video to free the recorder
        /// and the camera.
        /// </summary>
        public void OnInfo(MediaRecorder mr, MediaRecorderInfo what, int extra)
        {
            if (what == MediaRecorderInfo.MaxDurationReached)
            {
                MessagingCenter.Send<string, object[]>
                    ($"{AppResource.SetTimeoutReached} @ {DateTime.Now:HH:mm:ss}",
                    clsServiceMsgs.Current.ON_VIDEO_SIZE_TIME_OUT_REACHED, new[] { this });
            }
            else if (what == MediaRecorderInfo.MaxFileSizeReached)
            {
                MessagingCenter.Send<string, object[]>
                    ($"{AppResource.SetFileSizeReached} @ {DateTime.Now:HH:mm:ss}",
                    clsServiceMsgs.Current.ON_VIDEO_SIZE_TIME_OUT_REACHED, new[] { this });
            }
        }

        /// <summary>
        /// The payload carries this instance plus the raw what and extra codes, so receivers can
        /// tell the failures apart.
        /// </summary>
        public void OnError(MediaRecorder mr, MediaRecorderError what, int extra)
        {
            string strMsg = what switch
            {
                (MediaRecorderError)MEDIA_RECORDER_ERROR_UNSUPPORTED_VIDEO_CODEC
                => "Video codec not supported. Change from settings and try again.",
                _ => AppResource.MsgVideoRecordStopped,
            };

            MessagingCenter.Send<string, object[]>
                    ($"ERROR: {strMsg}",
                    clsServiceMsgs.Current.ON_AVS_MEDIA_RECORD_ERROR,
                    new object[] { this, what, extra });
        }

        /// <summary>
        /// Runs when the camera fails. The flag makes the next Stop avoid recorder calls on the
        /// dead camera. The stop request carries empty text and a single null element rather than
        /// this instance.
        /// </summary>
        public void OnError(CameraError error, Camera camera)
        {
            _blnCameraError = true;
            MessagingCenter.Send<string, object[]>
                (string.Empty,
                clsServiceMsgs.Current.STOP_AVS_RECORDING, new object[1]);
        }
        #endregion

        #region Stop Media Recorder
        /// <summary>
        /// Detaches the listeners and the preview first, so no callback fires during teardown. With
        /// no recorder, nothing is released, not even the camera, and the result is false.
        /// </summary>
        public Task<bool> Stop_Media_Record_Video()
        {
            Task<bool> tRetVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null)
                {
                    try
                    {
                        _mrecorder.SetOnErrorListener(null);
                        _mrecorder.SetOnInfoListener(null);
                        _mrecorder.SetPreviewDisplay(null);
                    }
                    catch (Exception) { }

                    if (!_blnCameraError)
                    {
                        if (RecordState != enRecordingState.Record_Stopped)
                        {
                            // Stop throws if nothing was recorded yet. The exception is swallowed
                            // so Reset and Release still run.
                            try { _mrecorder.Stop(); } catch (Exception) { }
                        }

                        try { _mrecorder.Reset(); } catch (Exception) { }

                        try { _mrecorder.Release(); } catch (Exception) { }
                    }

                    // Dispose runs even after a camera error, so the managed wrapper is always
                    // dropped.
                    try { _mrecorder.Dispose(); } catch (Exception) { }

                    _mrecorder = null;
                    // The fallback preview surface and texture are released only after the
                    // recorder has been detached from them.
                    _previewSurface?.Release();
                    _previewTexture?.Release();

                    if (_cam != null)
                    {
                        _cam.SetErrorCallback(null);
                        try { _cam.StopPreview(); } catch (Exception) { }
                        // Lock takes the camera back from the recorder before Release. StopPreview
                        // and Lock are each wrapped so that a failure in one does not block
                        // Release.
                        try { _cam.Lock(); } catch (Exception) { }
                        _cam.Release();

                        _cam = null;
                    }

                    RecordState = enRecordingState.Record_Stopped;
                    tRetVal = Task.FromResult(true);

                    MessagingCenter.Send
                        <string, object[]>
                        ($"{AppResource.MsgVideoRecordStopped} @ {DateTime.Now:HH:mm:ss}.",
                        clsServiceMsgs.Current.ON_VIDEO_RECORDING_STOPPED, new[] { this });
                }
            }
            catch (Exception e)
            {
                // Both handles are dropped before rethrowing, so a later Start opens a new camera
                // and a new recorder.
                _mrecorder = null;
                _cam = null;
                throw new Exception(e.Message, e);
            }

            return tRetVal;
        }
        #endregion
    }
}
