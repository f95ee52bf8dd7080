/*
 * Records audio with Android's AudioRecord by reading fixed-size buffers in a loop on the thread
 * that calls Start_Audio_Record_Audio, which blocks until the loop ends. Each buffer passes a
 * loudness gate computed by Get_Decibel. It then goes either into a WAV file, through
 * Start_Raw_Recording and Write_Wave_File_Header, or into a clsMediaCodec encoder. Pause and
 * Resume only flip _isPaused, which the loop checks before every read. Stop_Audio_Record_Audio
 * clears _isRecording from another thread and waits on _readLoopEnded until the loop has finished.
 * It then releases the recorder and any media projection used for playback capture.
 */
using System;
using System.Threading.Tasks;
using AIORecorder.Enums;

using A = Android;
using App = Android.App;
using Content = Android.Content;
using Droid = AIORecorder.Droid;
using Global = AIORecorder.ResX;
using Helper = AIORecorder.Helpers;
using Media = Android.Media;
using Model = AIORecorder.Models;
using OS = Android.OS;
using R = AIORecorder.Droid.Resource;
using IO = System.IO;
using W = Xamarin.Forms;
using ProjectionMGR = Android.Media.Projection;

namespace AIORecorder.Droid.Helpers
{
    internal class clsAudioRecordAudio
    {
        /// <summary>
        /// Built anew by each Start, either with a playback-capture configuration or from a plain
        /// audio source, and set to null by Stop.
        /// </summary>
        private Media.AudioRecord _audioRecorder;
        /// <summary>
        /// Held only for internal-audio capture so that Stop can end the projection.
        /// </summary>
        private Media.Projection.MediaProjection? _mediaProjection;

        /// <summary>
        /// Read by the loop in Start and cleared by Stop on another thread; besides the breaks
        /// inside the loop, clearing it is the only way the loop ends.
        /// </summary>
        private bool _isRecording = false;
        private bool _isPaused = false;
        /// <summary>
        /// Starts signalled so that a Stop with no loop running does not block. Start resets it
        /// just before its loop and sets it in finally, so Stop's Wait returns only after the loop
        /// has exited.
        /// </summary>
        private readonly System.Threading.ManualResetEventSlim _readLoopEnded = new System.Threading.ManualResetEventSlim(true);

        /// <summary>
        /// Start returns at once only when this is Audio_Record_Started, and its finally always
        /// sets it back to Record_Stopped.
        /// </summary>
        public enRecordingState RecordState { get; set; } = enRecordingState.Record_Stopped;

        /// <summary>
        /// Blocking call that returns only after the read loop ends and the output file is
        /// finished. bufferSize is the byte count of each read and of the recorder buffer. A buffer
        /// is kept only when its level lies between dcbThresholdStart and dcbThresholdStop
        /// inclusive. maxDuration, in milliseconds, and maxFileSize are checked only in raw mode.
        /// </summary>
        public void Start_Audio_Record_Audio(string strFilePath, enAudioSourceAudio audioSource = enAudioSourceAudio.Default,
        enFileFormat fileFormat = enFileFormat.Default, Media.ChannelIn channelIn = Media.ChannelIn.Stereo,
        Media.Encoding encoding = Media.Encoding.Pcm16bit, int bitRate = (int)enAudioBitRate.Default, int sampleRateInHz = (int)enAudioSampleRate.Default,
        enAudioCodec audioCodec = enAudioCodec.Default, int maxDuration = (int)enMaxDuration.One_Hour, long maxFileSize = (long)enMaxFileSize.One_GB, A.Content.Intent? permissionIntent = null, int permissionResult = 0, int bufferSize = 1024, double dcbThresholdStart = 0, double dcbThresholdStop = 150, bool blnRawFormat = false)
        {
            byte[]? audioBuffer = null;

            try
            {
                //Start to recording.
                if (RecordState == enRecordingState.Audio_Record_Started)
                    return;

                // Example: if GetMinBufferSize returns 3584 for the chosen rate, channels and
                // encoding, each read uses a 5632-byte buffer.
                if (bufferSize == 0)
                    bufferSize = Media.AudioRecord.GetMinBufferSize(sampleRateInHz, channelIn, encoding) + 2048;

                // Playback capture needs API 29 or higher and a granted projection result. Without
                // both, even InternalAudio falls through to the plain AudioSource constructor below.
                if (audioSource == enAudioSourceAudio.InternalAudio && OS.Build.VERSION.SdkInt >= OS.BuildVersionCodes.Q && permissionIntent != null && permissionResult != 0)
                {
                    // The projection service is looked up through the current activity; with no
                    // activity the manager is null, and so is the projection.
                    Media.Projection.MediaProjectionManager? mediaProjectionManager = (Media.Projection.MediaProjectionManager?)clsGeneralDroid.Get_Current_Activity()
                                                        ?.GetSystemService(Android.App.Activity.MediaProjectionService);

                    _mediaProjection = mediaProjectionManager?.GetMediaProjection(permissionResult, permissionIntent);
                    // Only playback tagged with the unknown, media or game usage is captured.
                    Media.AudioPlaybackCaptureConfiguration captureConfig = new Media.AudioPlaybackCaptureConfiguration.Builder(_mediaProjection!)
                                                                    .AddMatchingUsage(Media.AudioUsageKind.Unknown)
                                                                    .AddMatchingUsage(Media.AudioUsageKind.Media)
                                                                    .AddMatchingUsage(Media.AudioUsageKind.Game)
                                                                    .Build();

                    var builderFormat = new Media.AudioFormat.Builder().SetSampleRate(sampleRateInHz);
                    // The capture format takes an output channel mask, so mono input maps to mono
                    // and any other ChannelIn value maps to stereo.
                    Media.ChannelOut channels = channelIn == Media.ChannelIn.Mono ? Media.ChannelOut.Mono : Media.ChannelOut.Stereo;
                    Media.AudioFormat audioFormat = builderFormat.SetChannelMask(channels).SetEncoding(encoding).Build();

                    _audioRecorder = new Media.AudioRecord.Builder().SetAudioFormat(audioFormat).SetAudioPlaybackCaptureConfig(captureConfig)
                                                                      .SetBufferSizeInBytes(bufferSize).Build();
                }
                else
                {
                    // The cast requires enAudioSourceAudio values to match Android's AudioSource
                    // constants.
                    _audioRecorder = new Media.AudioRecord((Media.AudioSource)audioSource, sampleRateInHz, channelIn, encoding, bufferSize);
                }
                // One buffer is reused for every read, and each write uses only the count that
                // read returned.
                audioBuffer = new byte[bufferSize];
                // Mono gives 1 channel and every other mask counts as 2, for both the encoder and
                // its ADTS headers.
                int numberOfChannels = channelIn == Media.ChannelIn.Mono ? 1 : 2;
                // Taken before recording begins, so the raw-mode duration limit also counts the
                // setup time.
                DateTime dtmStart = DateTime.Now;

                // The state and the started message come before the loop, because Start does not
                // return until recording ends.
                RecordState = enRecordingState.Audio_Record_Started;
                W.MessagingCenter.Send(string.Format("{0} @ {1:HH:mm:ss}", Global.AppResource.MsgAudioRecordStarted, DateTime.Now),
                                       Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STARTED, new object[] { this });

                if (blnRawFormat)
                {
                    Start_Raw_Recording(audioBuffer, strFilePath, channelIn, sampleRateInHz, maxDuration, maxFileSize, dcbThresholdStart, dcbThresholdStop, dtmStart);
                }
                else
                {
                    // The encoded file gets the codec's extension in place of the one in
                    // strFilePath.
                    string audioFilePath = IO.Path.ChangeExtension(strFilePath, Helper.clsFrequent.Get_Audio_File_Extension_From_Codec(audioCodec));

                    clsMediaCodec mediaCodec = new clsMediaCodec();
                    // The codec and the output file are opened before the recorder starts, so the
                    // first read already has an encoder to feed.
                    mediaCodec.Prepare_File_And_Codec(audioFilePath, bufferSize, numberOfChannels, bitRate, sampleRateInHz, Get_Mime_Type_From_Codec(audioCodec));

                    _audioRecorder.StartRecording();

                    _isRecording = true;
                    _readLoopEnded.Reset();
                    while (_isRecording)
                    {
                        try
                        {
                            if (!_isPaused)
                            {
                                int read = _audioRecorder.Read(audioBuffer, 0, audioBuffer.Length);
                                double decibels = Get_Decibel(audioBuffer, read);

                                // A failed read returns a negative count. Get_Decibel then returns
                                // 0, which passes the default start threshold of 0, so
                                // Encode_Buffer is still called. There, clsMediaCodec drops the
                                // two AudioRecord error codes it knows.
                                if (decibels >= dcbThresholdStart && decibels <= dcbThresholdStop) mediaCodec.Encode_Buffer(read, audioBuffer, bufferSize);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure inside the loop shows a toast and ends recording without
                            // propagating, so the file is still finished below.
                            Helper.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                            break;
                        }
                    }

                    // Drains the encoder's remaining frames and closes the encoded file.
                    mediaCodec.Finish_Recording();
                }

                // The read loop has ended (Stop, a limit or a failed read): the recorder is stopped
                // and released here, on the thread that reads from it.
                _audioRecorder.Stop();
                _audioRecorder.Release();
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }
            finally
            {
                if (audioBuffer != null) audioBuffer = null;
                // Runs on both success and failure, so a Stop waiting on _readLoopEnded is
                // released even when setup threw.
                RecordState = enRecordingState.Record_Stopped;
                _readLoopEnded.Set();
            }
        }

        /// <summary>
        /// Writes 16-bit PCM into a .wav file beside strFilePath. It writes a header with zero
        /// lengths first, appends each accepted buffer and finally rewrites the header with the
        /// real totals.
        /// </summary>
        private void Start_Raw_Recording(byte[] audioBuffer, string strFilePath, Media.ChannelIn channelIn, int sampleRateInHz,
                                               int maxDuration, long maxFileSize, double dcbThresholdStart, double dcbThresholdStop,
                                                  DateTime dtmStartTime)
        {
            IO.FileStream? audioFile = null;
            IO.BinaryWriter? writer = null;

            try
            {
                long longTotalAudioLen = 0;
                // The RIFF chunk size counts everything after its own 8-byte field: the 36
                // remaining header bytes plus the audio.
                long longTotalDataLen = longTotalAudioLen + 36;
                int numberOfChannels = channelIn == Media.ChannelIn.Mono ? 1 : 2;
                // Example: 44100 Hz stereo gives 16 * 44100 * 2 / 8 = 176400 bytes per second. The
                // 16 bits are fixed whatever encoding was passed to Start.
                long longByteRate = 16 * sampleRateInHz * numberOfChannels / 8;
                strFilePath = IO.Path.ChangeExtension(strFilePath, "wav");

                // Create truncates an older file of the same name.
                audioFile = IO.File.Open(strFilePath, IO.FileMode.Create);
                writer = new IO.BinaryWriter(audioFile);
                // Placeholder header, so that audio starts at byte 44; the totals are filled in
                // after the loop.
                Write_Wave_File_Header(writer, longTotalAudioLen, longTotalDataLen, sampleRateInHz, numberOfChannels, longByteRate);

                _audioRecorder.StartRecording();

                _isRecording = true;
                _readLoopEnded.Reset();
                while (_isRecording)
                {
                    try
                    {
                        if (!_isPaused)
                        {
                            int read = _audioRecorder.Read(audioBuffer, 0, audioBuffer.Length);
                            double decibels = Get_Decibel(audioBuffer, read);

                            // read > 0 keeps failed and empty reads out of both the file and the
                            // totals.
                            if (read > 0 && decibels >= dcbThresholdStart && decibels <= dcbThresholdStop)
                            {
                                //Reach the maximum size of media.
                                if (longTotalDataLen + read > maxFileSize) break;

                                //Maximum recording is reached. 
                                if ((DateTime.Now - dtmStartTime).TotalMilliseconds > maxDuration) break;

                                // Both limits are checked before the buffer is counted, so a
                                // buffer that would cross maxFileSize is dropped and recording
                                // ends. The size test includes the 36 header bytes held in
                                // longTotalDataLen.
                                longTotalDataLen += read;
                                longTotalAudioLen += read;

                                // Appends after whatever the file holds, so audio never overwrites
                                // the header.
                                writer.BaseStream.Position = writer.BaseStream.Length;
                                // Only the `read` bytes are written, as the header totals count.
                                writer.Write(audioBuffer, 0, read);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                        break;
                    }
                }

                // Pushes buffered audio to the file before the header write seeks back to the
                // start.
                writer.Flush();

                /* Write 44 bytes of wav file header if everything was ok. 
                 * If something fails, dummy data 44 bytes header is written just so that the file
                 * can be played forwards to the point the fault occurred. 
                 */
                Write_Wave_File_Header(writer, longTotalAudioLen, longTotalDataLen, sampleRateInHz, numberOfChannels, longByteRate);

                writer.Close();
                audioFile.Close();
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }
            finally
            {
                writer?.Dispose();
                audioFile?.Dispose();
            }
        }

        /// <summary>
        /// Only sets the flag the loop checks. The recorder keeps running and the loop keeps
        /// cycling without reading until Resume or Stop. Returns true whatever the current state.
        /// </summary>
        public Task<bool> Pause_Audio_Record_Audio()
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                _isPaused = true;
                RecordState = enRecordingState.Record_Paused;

                retVal = Task.FromResult(true);
                W.MessagingCenter.Send($"{Global.AppResource.MsgRecordPaused} @ {DateTime.Now:HH:mm:ss}.",
                                        Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_PAUSED, new object[] { this });
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }

            return retVal;
        }

        /// <summary>
        /// Clears the pause flag so the next pass of the loop reads again; returns true in any
        /// state.
        /// </summary>
        public Task<bool> Resume_Audio_Record_Audio()
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                _isPaused = false;
                RecordState = enRecordingState.Audio_Record_Started;

                retVal = Task.FromResult(true);

                W.MessagingCenter.Send($"{Global.AppResource.MsgRecordResumed} @ {DateTime.Now:HH:mm:ss}.",
                                        Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_RESUMED, new object[] { this });
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }

            return retVal;
        }

        public Task<bool> Stop_Audio_Record_Audio()
        {
            Task<bool> retVal = Task.FromResult(false);

            try
            {
                // Clearing _isRecording makes the loop in Start exit after its current read; the
                // recorder is released here only once that loop has ended.
                _isRecording = false;
                _isPaused = false;
                // Blocks the caller until Start's finally has run; with no loop running, the event
                // is already set and this returns at once.
                _readLoopEnded.Wait();

                // Returns false and sends no message when no recorder was ever built.
                if (_audioRecorder != null)
                {
                    if (RecordState != enRecordingState.Record_Stopped) { _audioRecorder.Stop(); }
                    _audioRecorder.Release();
                    _audioRecorder.Dispose();
                    _audioRecorder = null!;
                    RecordState = enRecordingState.Record_Stopped;

                    retVal = Task.FromResult(true);
                    W.MessagingCenter.Send($"{Global.AppResource.MsgAudioRecordStopped} @ {DateTime.Now:HH:mm:ss}.",
                                            Model.clsServiceMsgs.Current.ON_AUDIO_RECORDING_STOPPED, new object[] { this });
                }

                // The projection is stopped even when no recorder exists, which ends the
                // playback-capture session.
                if (_mediaProjection != null)
                {
                    _mediaProjection.Stop();
                    _mediaProjection = null;
                }
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }

            return retVal;
        }

        /// <summary>
        /// Builds the standard 44-byte little-endian PCM WAV header and writes it at offset 0, so a
        /// second call overwrites the first header in place. The masks cut each length to 32 bits.
        /// Example: a totalDataLen of 88236 (36 + 88200) is written as the bytes AC 58 01 00 at
        /// offsets 4 to 7.
        /// </summary>
        private void Write_Wave_File_Header(IO.BinaryWriter bWriter, long totalAudioLen, long totalDataLen, long sampleRateInHz,
                                            int channels, long byteRate)
        {
            byte[] header = new byte[44];
            header[0] = (byte)'R';  // RIFF/WAVE header
            header[1] = (byte)'I';
            header[2] = (byte)'F';
            header[3] = (byte)'F';
            header[4] = (byte)(totalDataLen & 0xff);
            header[5] = (byte)((totalDataLen >> 8) & 0xff);
            header[6] = (byte)((totalDataLen >> 16) & 0xff);
            header[7] = (byte)((totalDataLen >> 24) & 0xff);
            header[8] = (byte)'W';
            header[9] = (byte)'A';
            header[10] = (byte)'V';
            header[11] = (byte)'E';
            header[12] = (byte)'f';  // 'fmt ' chunk
            header[13] = (byte)'m';
            header[14] = (byte)'t';
            header[15] = (byte)' ';
            header[16] = 16;  // 4 bytes: size of 'fmt ' chunk
            header[17] = 0;
            header[18] = 0;
            header[19] = 0;
            header[20] = 1;  // format = 1
            header[21] = 0;
            header[22] = (byte)channels;
            header[23] = 0;
            header[24] = (byte)(sampleRateInHz & 0xff);
            header[25] = (byte)((sampleRateInHz >> 8) & 0xff);
            header[26] = (byte)((sampleRateInHz >> 16) & 0xff);
            header[27] = (byte)((sampleRateInHz >> 24) & 0xff);
            header[28] = (byte)(byteRate & 0xff);
            header[29] = (byte)((byteRate >> 8) & 0xff);
            header[30] = (byte)((byteRate >> 16) & 0xff);
            header[31] = (byte)((byteRate >> 24) & 0xff);
            header[32] = (byte)(channels * 2);  // block align: 16-bit samples of every channel
            header[33] = 0;
            header[34] = 16;  // bits per sample
            header[35] = 0;
            header[36] = (byte)'d';
            header[37] = (byte)'a';
            header[38] = (byte)'t';
            header[39] = (byte)'a';
            header[40] = (byte)(totalAudioLen & 0xff);
            header[41] = (byte)((totalAudioLen >> 8) & 0xff);
            header[42] = (byte)((totalAudioLen >> 16) & 0xff);
            header[43] = (byte)((totalAudioLen >> 24) & 0xff);

            bWriter.BaseStream.Position = 0;
            bWriter.Write(header, 0, 44);
        }

        /// <summary>
        /// Patches only the two length fields, the RIFF size at offset 4 and the data size at
        /// offset 40, and leaves the rest of the header as written. The stream position ends at 44.
        /// </summary>
        private void Update_Data_Audio_Len_In_Header(IO.BinaryWriter bWriter, long totalDataLen, long totalAudioLen)
        {
            byte[] totalDataByte = new byte[4];
            totalDataByte[0] = (byte)(totalDataLen & 0xff);
            totalDataByte[1] = (byte)((totalDataLen >> 8) & 0xff);
            totalDataByte[2] = (byte)((totalDataLen >> 16) & 0xff);
            totalDataByte[3] = (byte)((totalDataLen >> 24) & 0xff);

            byte[] totalAudioByte = new byte[4];
            totalAudioByte[0] = (byte)(totalAudioLen & 0xff);
            totalAudioByte[1] = (byte)((totalAudioLen >> 8) & 0xff);
            totalAudioByte[2] = (byte)((totalAudioLen >> 16) & 0xff);
            totalAudioByte[3] = (byte)((totalAudioLen >> 24) & 0xff);

            bWriter.BaseStream.Position = 4;
            bWriter.Write(totalDataByte, 0, 4);
            bWriter.BaseStream.Position = 40;
            bWriter.Write(totalAudioByte);
        }

        /// <summary>
        /// Reads the buffer as 16-bit samples and averages their absolute values scaled to 0..1. It
        /// returns 20 * log10(average) + 90, so full scale gives 90. Example: an average of 0.5
        /// gives about 84, and an average of one step (1/32768) gives about -0.3, below the default
        /// start threshold. A silent or empty buffer returns 0 instead of negative infinity.
        /// </summary>
        public double Get_Decibel(byte[] audioBuffer, int dataLen)
        {
            double amplitudeSum = 0;

            for (int i = 0; i < dataLen; i += 2)
            {
                short sValue = BitConverter.ToInt16(audioBuffer, i);
                amplitudeSum += Math.Abs((sValue / 32768.0));
            }

            if (amplitudeSum != 0)
            {
                double avgAmp = amplitudeSum / (dataLen / 2);
                return (20 * Math.Log10(avgAmp) + 90);
            }
            else return 0;
        }

        /// <summary>
        /// Aac, He_Aac and every unlisted codec map to the AAC MIME type.
        /// </summary>
        private string Get_Mime_Type_From_Codec(enAudioCodec audioCodec)
        {
            switch (audioCodec)
            {
                case enAudioCodec.Aac:
                    return "audio/mp4a-latm";
                case enAudioCodec.He_Aac:
                    return "audio/mp4a-latm";
                case enAudioCodec.Ac3:
                    return "audio/ac3";
                case enAudioCodec.Ac4:
                    return "audio/ac4";
                case enAudioCodec.Amr_Nb:
                    return "audio/3gpp";
                case enAudioCodec.Amr_Wb:
                    return "audio/amr-wb";
                case enAudioCodec.Opus:
                    return "audio/opus";
                case enAudioCodec.Vorbis:
                    return "audio/vorbis";
                default:
                    return "audio/mp4a-latm";
            }
        }
    }
}
