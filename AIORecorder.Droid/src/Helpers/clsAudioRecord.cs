/*
 * Wraps an Android MediaRecorder in a fragment that records audio to a file and reports every
 * state change through Xamarin.Forms MessagingCenter. Start_Media_Record_Audio creates and
 * configures the recorder and moves RecordState from Record_Stopped to Audio_Record_Started. Pause
 * and Resume switch between that state and Record_Paused, and Stop tears the recorder down and
 * returns to Record_Stopped. The recorder calls back into OnInfo and OnError, which only forward
 * limit and error events as messages. The four record methods return already completed tasks, true
 * only when they acted.
 */
using System;
using System.Threading.Tasks;
using AIORecorder.Enums;

using A = Android;
using Content = Android.Content;
using Droid = AIORecorder.Droid;
using Fragment = AndroidX.Fragment.App;
using Global = AIORecorder.ResX;
using Helper = AIORecorder.Helpers;
using Hardware = Android.Hardware;
using Media = Android.Media;
using OS = Android.OS;
using View = Android.Views;
using W = Xamarin.Forms;
using Widget = Android.Widget;
using Model = AIORecorder.Models;

namespace AIORecorder.Droid.Helpers
{
    public class clsAudioRecord : Fragment.Fragment, Media.MediaRecorder.IOnInfoListener, Media.MediaRecorder.IOnErrorListener
    {
        /// <summary>
        /// OnError compares the reported error code with this value to pick its message text.
        /// </summary>
        private const int MEDIA_RECORDER_ERROR_UNSUPPORTED_VIDEO_CODEC = 268435556;

        /// <summary>
        /// Created lazily by Start and set back to null by Stop or by a failed Start, so a non-null
        /// value means a recorder that still has to be released.
        /// </summary>
        private Media.MediaRecorder? _mrecorder;

        /// <summary>
        /// Gates the record methods: Start runs only from Record_Stopped, Pause only from
        /// Audio_Record_Started and Resume only from Record_Paused.
        /// </summary>
        public enRecordingState RecordState { get; set; } = enRecordingState.Record_Stopped;

        /// <summary>
        /// Does nothing and returns false unless a recorder exists and is recording, so a second
        /// Pause while already paused returns false and sends no message.
        /// </summary>
        public Task<bool> Pause_Media_Record_Audio()
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null && RecordState == enRecordingState.Audio_Record_Started)
                {
                    _mrecorder.Pause();
                    RecordState = enRecordingState.Record_Paused;

                    retVal = Task.FromResult(true);
                    W.MessagingCenter.Send($"{Global.AppResource.MsgRecordPaused} @ {DateTime.Now:HH:mm:ss}", Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_PAUSED, new object[] { this });
                }
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }

            return retVal;
        }

        /// <summary>
        /// Acts only from Record_Paused and puts the state back to Audio_Record_Started, so a later
        /// Stop sees a running state and calls Stop on the recorder.
        /// </summary>
        public Task<bool> Resume_Media_Record_Audio()
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null && RecordState == enRecordingState.Record_Paused)
                {
                    _mrecorder.Resume();
                    RecordState = enRecordingState.Audio_Record_Started;

                    retVal = Task.FromResult(true);
                    W.MessagingCenter.Send($"{Global.AppResource.MsgRecordResumed} @ {DateTime.Now:HH:mm:ss}", Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_RESUMED, new object[] { this });
                }
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }

            return retVal;
        }

        /// <summary>
        /// Returns false without touching the recorder while a recording is started or paused. The
        /// enum arguments are cast straight to the Android types, so their numeric values must
        /// match Android's AudioSource, OutputFormat and AudioEncoder constants.
        /// </summary>
        public Task<bool> Start_Media_Record_Audio(bool blnCallRecorder, string strFilePath, enAudioSource audioSource = enAudioSource.Default, 
        enFileFormat outputFormat = enFileFormat.Default, enAudioChannels audioChannels = enAudioChannels.Stereo, int audioBitRate = (int)enAudioBitRate.Default, 
        int audioSampleRate = (int)enAudioSampleRate.Default, enAudioCodec audioCodec = enAudioCodec.Default, int maxDuration = (int)enMaxDuration.One_Hour, long maxFileSize = (long)enMaxFileSize.One_GB, A.Content.Intent? permissionIntent = null, int permissionResult = 0)
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                //Start to recording.
                if (RecordState != enRecordingState.Record_Stopped)
                    return retVal;

                if (_mrecorder == null)
                    _mrecorder = new Media.MediaRecorder();

                //SetAudioSource(AudioSource.Mic) must be called before setOutputFormat()
                _mrecorder.SetAudioSource((Media.AudioSource)audioSource);
                // MediaRecorder needs this order: source, then output format, then encoder and the
                // other encoding settings, then Prepare and Start. A setter moved outside that
                // order makes the platform throw, which ends in the catch below.
                _mrecorder.SetOutputFormat((Media.OutputFormat)outputFormat);
                _mrecorder.SetAudioEncoder((Media.AudioEncoder)audioCodec);
                _mrecorder.SetOutputFile(strFilePath);
                _mrecorder.SetAudioChannels((int)audioChannels);
                _mrecorder.SetAudioEncodingBitRate(audioBitRate);
                _mrecorder.SetAudioSamplingRate(audioSampleRate);

                // Call recordings get no duration or size cap, so OnInfo receives no limit event
                // for them.
                if (!blnCallRecorder) 
                {
                    //Set the max duration in ms.
                    _mrecorder.SetMaxDuration(maxDuration);

                    //Set the approximate maximum file size limit in bytes.
                    _mrecorder.SetMaxFileSize(maxFileSize);
                }

                // Registered before Prepare, so limit and error events reach OnInfo and OnError
                // for the whole session.
                _mrecorder.SetOnInfoListener(this);
                _mrecorder.SetOnErrorListener(this);

                _mrecorder.Prepare();
                _mrecorder.Start();

                // The state changes only after Start has succeeded. If any step above throws, the
                // catch releases and clears the recorder and the state stays Record_Stopped, so
                // the next Start builds a fresh recorder.
                RecordState = enRecordingState.Audio_Record_Started;

                retVal = Task.FromResult(true);
                W.MessagingCenter.Send($"{Global.AppResource.MsgAudioRecordStarted} @ {DateTime.Now:HH:mm:ss}", Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STARTED, new object[] { this });
            }
            catch (Exception ex) { _mrecorder?.Release(); _mrecorder = null; throw new Exception(ex.Message, ex); }

            return retVal;
        }

        /// <summary>
        /// Both limits are sent under the same message key with different text. The recorder is not
        /// stopped here, and other info codes are ignored.
        /// </summary>
        public void OnInfo(Media.MediaRecorder mr, [Android.Runtime.GeneratedEnum] Media.MediaRecorderInfo what, int extra)
        {
            if (what == Media.MediaRecorderInfo.MaxDurationReached)
            {
                W.MessagingCenter.Send($"{Global.AppResource.SetTimeoutReached} @ {DateTime.Now:HH:mm:ss}", Model.clsServiceMsgs.Current.ON_AUDIO_SIZE_TIME_OUT_REACHED, new object[] { this });
                return;
            }

            if (what == Media.MediaRecorderInfo.MaxFileSizeReached)
                W.MessagingCenter.Send($"{Global.AppResource.SetFileSizeReached} @ {DateTime.Now:HH:mm:ss}", Model.clsServiceMsgs.Current.ON_AUDIO_SIZE_TIME_OUT_REACHED, new object[] { this });
        }

        public void OnError(Media.MediaRecorder mr, Media.MediaRecorderError what, int extra)
        {
            // Only the code equal to the constant gets the codec text; every other code reuses the
            // stopped message. The raw what and extra values travel with the message for its
            // subscriber.
            string strMsg = (int)what == MEDIA_RECORDER_ERROR_UNSUPPORTED_VIDEO_CODEC ? "Video codec not supported. Change from settings and try again."
                                                                                                 : Global.AppResource.MsgAudioRecordStopped;

            W.MessagingCenter.Send("ERROR: " + strMsg, Model.clsServiceMsgs.Current.ON_AVS_MEDIA_RECORD_ERROR, new object[] { this, what, extra });
        }

        /// <summary>
        /// Returns false and sends nothing when no recorder exists. Each teardown call has its own
        /// empty catch, so a throwing Stop or Reset still lets the later steps run.
        /// </summary>
        public Task<bool> Stop_Media_Record_Audio()
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                if (_mrecorder != null)
                {
                    if (RecordState != enRecordingState.Record_Stopped)
                    {
                        try
                        {
                            // Clearing the listeners shares this try, so it is skipped when Stop
                            // throws.
                            _mrecorder.Stop();
                            _mrecorder.SetOnInfoListener(null);
                            _mrecorder.SetOnErrorListener(null);
                        }
                        catch (Exception) { }
                    }

                    try { _mrecorder.Reset(); } catch (Exception) { }

                    try { _mrecorder.Release(); } catch (Exception) { } 
                    
                    try { _mrecorder.Dispose(); } catch (Exception) { } 
                    
                    // Cleared even when a release step failed, so the next Start creates a new
                    // recorder.
                    _mrecorder = null;
                    RecordState = enRecordingState.Record_Stopped;
                    
                    retVal = Task.FromResult(true);
                    W.MessagingCenter.Send($"{Global.AppResource.MsgAudioRecordStopped} @ {DateTime.Now:HH:mm:ss}.", 
                                            Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STOPPED, new object[] { this });
                }

            }
            catch (Exception ex) { 
                _mrecorder = null;

                throw new Exception(ex.Message, ex); 
            }

            return retVal;
        }
    }
}
