/*
 * Encodes raw PCM buffers with an Android MediaCodec encoder and appends each encoded frame to a
 * file behind a 7-byte ADTS header. Prepare_File_And_Codec must run first to open the file and
 * start the codec. Encode_Buffer then queues each chunk and drains whatever output is ready.
 * Finish_Recording queues end of stream, drains the rest, stops the codec and closes the file, so
 * a later Prepare starts over. Every drain shares _bufferInfo, and its flags tell Finish_Recording
 * when the last frame has come out.
 */
using System;
using Media = Android.Media;
using Java.IO;

namespace AIORecorder.Droid.Helpers
{
    class clsMediaCodec
    {
        /// <summary>
        /// The ADTS sampling-frequency index of the sample rate the encoder is configured with;
        /// Prepare_File_And_Codec sets it from the ADTS table.
        /// </summary>
        int SAMPLE_RATE_INDEX = 0x04; //44100
        /// <summary>
        /// AudioRecord.read returns these codes on failure; Handle_Codec_Input treats them as
        /// nothing to encode.
        /// </summary>
        int ERROR_BAD_VALUE = -2;
        int ERROR_INVALID_OPERATION = -3;

        FileOutputStream _fileOutputStream;
        Media.MediaCodec _mediaCodec;
        /// <summary>
        /// Each DequeueOutputBuffer call fills this with the offset, size and flags of the frame it
        /// returns.
        /// </summary>
        Media.MediaCodec.BufferInfo _bufferInfo = new Media.MediaCodec.BufferInfo();
        int _channels = 1;
        bool _isRecordingToFilePrepared = false;

        public void Prepare_File_And_Codec(string fileFullPath, int bufferSize, int channels, int bitRate, int sampleRate, string mimeType)
        {
            _channels = channels;
            // Recomputed on every call. Example: 44100 is at index 4 and 16000 at index 8; a rate
            // missing from the table gives -1.
            SAMPLE_RATE_INDEX = Array.IndexOf(new[] { 96000, 88200, 64000, 48000, 44100, 32000, 24000, 22050, 16000, 12000, 11025, 8000 }, sampleRate);

            if (!_isRecordingToFilePrepared)
            {
                if (fileFullPath == null)
                    throw new Java.Lang.IllegalArgumentException("File is null");
                try
                {
                    // Opened in append mode, so an existing file at this path keeps its bytes and
                    // new frames follow them.
                    _fileOutputStream = new FileOutputStream(fileFullPath, true);
                }
                catch (FileNotFoundException ex) { throw new Java.Lang.RuntimeException(ex); }

                if (_mediaCodec == null)
                {
                    try
                    {
                        // The AAC LC profile key is set whatever MIME type is passed.
                        _mediaCodec = Create_Media_Codec(bufferSize, channels, bitRate, sampleRate, mimeType, Media.MediaCodecProfileType.Aacobjectlc);
                        _mediaCodec.Start();
                    }
                    catch (IOException ex) { throw new Java.Lang.RuntimeException(ex); }
                }
                // Once prepared, later calls until Finish_Recording only update the channel count
                // and do not reopen the file or the codec.
                _isRecordingToFilePrepared = true;
            }
        }

        public void Encode_Buffer(int nread, byte[] buffer, int bufferSize)
        {
            try
            {
                if (_fileOutputStream != null)
                {
                    // The input is flagged EndOfStream only when the current thread is not alive,
                    // which is always false here; Finish_Recording queues the end of stream.
                    var encodeDone = Handle_Codec_Input(nread, buffer, _mediaCodec, Java.Lang.Thread.CurrentThread().IsAlive);
                    if (encodeDone) Handle_Codec_Output(_mediaCodec, _bufferInfo, _fileOutputStream);
                }
            }
            catch (IOException ex) { throw new Java.Lang.RuntimeException(ex); }
        }

        public void Finish_Recording()
        {
            if (_fileOutputStream != null)
            {
                try
                {
                    // End of stream is queued and the codec drained of the frames it still holds
                    // before it is stopped and the stream is closed.
                    Handle_Codec_Input(0, new byte[0], _mediaCodec, false);
                    while ((_bufferInfo.Flags & Media.MediaCodecBufferFlags.EndOfStream) == 0) Handle_Codec_Output(_mediaCodec, _bufferInfo, _fileOutputStream);
                    Shutdown_Codec();
                    _fileOutputStream.Flush();
                    _fileOutputStream.Close();
                    _fileOutputStream = null;
                    _isRecordingToFilePrepared = false;
                }
                catch (IOException ex) { throw new Java.Lang.RuntimeException(ex); }
            }
        }

        Media.MediaCodec Create_Media_Codec(int bufferSize, int channels, int bitRate, int sampleRate, string mimeType = "audio/mp4a-latm", Media.MediaCodecProfileType codecProfileType = Media.MediaCodecProfileType.Aacobjectlc)
        {
            var retVal = Media.MediaCodec.CreateEncoderByType(mimeType);
            var mediaFormat = new Media.MediaFormat();
            mediaFormat.SetString(Media.MediaFormat.KeyMime, mimeType);
            mediaFormat.SetInteger(Media.MediaFormat.KeyMaxInputSize, bufferSize);
            mediaFormat.SetInteger(Media.MediaFormat.KeyChannelCount, channels);
            mediaFormat.SetInteger(Media.MediaFormat.KeyBitRate, bitRate);
            mediaFormat.SetInteger(Media.MediaFormat.KeySampleRate, sampleRate);
            mediaFormat.SetInteger(Media.MediaFormat.KeyAacProfile, ((int)codecProfileType));

            try
            {
                // A codec that cannot be configured is released before the exception is passed on,
                // so no codec instance is left open.
                retVal.Configure(mediaFormat, null, null, Media.MediaCodecConfigFlags.Encode);
            }
            catch (Java.Lang.Exception) // egal welche exception(auch wenn sie im code ist)
            {
                retVal.Release();
                throw;
            }

            return retVal;
        }

        void Shutdown_Codec()
        {
            if (_mediaCodec != null)
            {
                _mediaCodec.Stop();
                _mediaCodec.Release();
                _mediaCodec = null;
            }
        }

        bool Handle_Codec_Input(int length, byte[] buffer, Media.MediaCodec mediaCodec, bool running)
        {
            if (length == ERROR_BAD_VALUE || length == ERROR_INVALID_OPERATION)
                return false;

            // Waits up to 10000 microseconds (10 ms) for a free input buffer. If none frees up,
            // the chunk is not queued and true is still returned, so output is drained anyway.
            var inputBufferIndex = mediaCodec.DequeueInputBuffer(10000);
            //if the index is greater equal zero it is the dedicated index where can put our stuff in
            if (inputBufferIndex >= 0)
            {
                var inputBuffer = mediaCodec.GetInputBuffer(inputBufferIndex);
                inputBuffer.Clear();
                inputBuffer.Put(buffer, 0, length);
                // The presentation time is always 0.
                mediaCodec.QueueInputBuffer(inputBufferIndex, 0, length, 0, ((running) ? Media.MediaCodecBufferFlags.None : Media.MediaCodecBufferFlags.EndOfStream));
            }
            return true;
        }

        void Handle_Codec_Output(Media.MediaCodec mediaCodec, Media.MediaCodec.BufferInfo bufferInfo, Java.IO.OutputStream outputStream)
        {
            // A timeout of 0 takes only frames that are already finished, and the loop stops at
            // the first TryAgainLater.
            var outputBufferIndex = mediaCodec.DequeueOutputBuffer(bufferInfo, 0);

            while (outputBufferIndex != (int)Media.MediaCodecInfoState.TryAgainLater)
            {
                // Other negative results, such as a format-change notice, carry no data and are
                // dequeued past.
                if (outputBufferIndex >= 0)
                {
                    var outputBuffer = mediaCodec.GetOutputBuffer(outputBufferIndex);
                    // Position and limit restrict the buffer to this frame, so Remaining equals
                    // bufferInfo.Size.
                    outputBuffer.Position(bufferInfo.Offset);
                    outputBuffer.Limit(bufferInfo.Offset + bufferInfo.Size);

                    // Codec-config buffers hold setup data, not audio, so they are skipped rather
                    // than framed; so is an empty end-of-stream buffer.
                    if ((bufferInfo.Flags & Media.MediaCodecBufferFlags.CodecConfig) != Media.MediaCodecBufferFlags.CodecConfig && bufferInfo.Size > 0)
                    {
                        // The payload is the Size bytes from Offset to Offset+Size.
                        byte[] header = Create_Adts_Header(bufferInfo.Size);
                        outputStream.Write(header);

                        var payload = new byte[outputBuffer.Remaining()];
                        outputBuffer.Get(payload);
                        outputStream.Write(payload);
                    }

                    outputBuffer.Clear();
                    // Every dequeued buffer goes back to the codec, written or not; false means it
                    // is not rendered to a surface.
                    mediaCodec.ReleaseOutputBuffer(outputBufferIndex, false);
                }

                outputBufferIndex = mediaCodec.DequeueOutputBuffer(bufferInfo, 0);
            }
        }

        /// <summary>
        /// Packs an ADTS header without CRC. Bytes 0 and 1 hold the sync word and MPEG-4 flags, and
        /// 0x40 sets the AAC LC profile. The sample-rate index and the 3-bit channel count are
        /// split across bytes 2 and 3. The 13-bit frame length, which is the payload plus these 7
        /// bytes, spans bytes 3 to 5, and buffer fullness is all ones. Example: a 371-byte payload
        /// at 44100 Hz stereo gives a frame length of 378 and the bytes FF F1 50 80 2F 5F FC.
        /// </summary>
        byte[] Create_Adts_Header(int length)
        {
            int frameLength = length + 7;
            byte[] adtsHeader = new byte[] { 0xff, 0xf1, 0x40, 0, 0, 0, 0 };
            adtsHeader[2] = (byte)((adtsHeader[2] | (((byte)SAMPLE_RATE_INDEX) << 2)));
            adtsHeader[2] = (byte)((adtsHeader[2] | (((byte)_channels) >> 2)));
            adtsHeader[3] = (byte)(((_channels & 3) << 6) | ((frameLength >> 11) & 0x03));
            adtsHeader[4] = (byte)((frameLength >> 3) & 0xFF);
            adtsHeader[5] = (byte)(((frameLength & 0x07) << 5) | 0x1f);
            adtsHeader[6] = 0xfc;
            return adtsHeader;
        }
    }
}
