// Stand-in for the device's media hardware: the microphone (16-bit PCM read from
// DEVICE_DIR/mic.wav, silence when absent or used up), MediaRecorder, AudioRecord (sound left
// unread past its buffer is lost), MediaCodec, MediaProjection with its virtual display, and the
// audio manager's volumes. A recorder writes the file the app names: a short text header of
// every parameter the app set, then the PCM (or encoded) bytes actually taken in between start
// and stop, pauses left out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Stubs.Device;

namespace Stubs.Device
{
    /// <summary>The device's microphone: one continuous PCM stream, shared by whoever records.</summary>
    public static class Microphone
    {
        static byte[] _pcm;
        static string _strLoadedFrom;
        static long _position;

        public static void Reset() { _pcm = null; _strLoadedFrom = null; _position = 0; }

        static void Load()
        {
            string strFile = Path.Combine(DeviceState.Dir, "mic.wav");
            if (_strLoadedFrom == strFile) return;
            _strLoadedFrom = strFile;
            _position = 0;
            _pcm = File.Exists(strFile) ? WavData(File.ReadAllBytes(strFile)) : new byte[0];
        }

        /// <summary>The data chunk of a RIFF/WAVE file (or the whole file when it has no RIFF header).</summary>
        public static byte[] WavData(byte[] file)
        {
            if (file.Length < 12 || Encoding.ASCII.GetString(file, 0, 4) != "RIFF") return file;
            int i = 12;
            while (i + 8 <= file.Length)
            {
                string strId = Encoding.ASCII.GetString(file, i, 4);
                int intSize = BitConverter.ToInt32(file, i + 4);
                if (strId == "data") return file.Skip(i + 8).Take(Math.Min(intSize, file.Length - i - 8)).ToArray();
                i += 8 + intSize + (intSize & 1);
            }
            return new byte[0];
        }

        /// <summary>The next bytes the microphone hears.</summary>
        public static byte[] Take(int intCount)
        {
            lock (typeof(Microphone))
            {
                Load();
                var buffer = new byte[intCount];
                if (_position < _pcm.Length)
                {
                    int n = (int)Math.Min(intCount, _pcm.Length - _position);
                    Array.Copy(_pcm, _position, buffer, 0, n);
                }
                _position += intCount;
                return buffer;
            }
        }
    }
}

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }
    public enum Mode { Normal = 0, Ringtone = 1, InCall = 2, InCommunication = 3 }
    public enum GetDevicesTargets { Inputs = 1, Outputs = 2, All = 3 }
    public enum AudioDeviceType { BuiltinEarpiece = 1, BuiltinSpeaker = 2, WiredHeadset = 3, WiredHeadphones = 4, BuiltinMic = 15 }
    [Flags] public enum VolumeNotificationFlags { ShowUi = 1, PlaySound = 4 }
    public enum ChannelIn { Default = 1, Mono = 16, Stereo = 12 }
    public enum ChannelOut { Default = 1, Mono = 4, Stereo = 12 }
    public enum Encoding { Default = 1, Pcm16bit = 2, Pcm8bit = 3, PcmFloat = 4 }
    public enum AudioUsageKind { Unknown = 0, Media = 1, VoiceCommunication = 2, Game = 14 }
    public enum MediaRecorderInfo { Unknown = 1, MaxDurationReached = 800, MaxFileSizeReached = 801 }
    public enum MediaRecorderError { Unknown = 1, ServerDied = 100 }
    public enum RecordState { Stopped = 1, Recording = 3 }
    public enum State { Uninitialized = 0, Initialized = 1 }
    public enum MediaCodecProfileType { Aacobjectmain = 1, Aacobjectlc = 2, Aacobjecthe = 5 }
    [Flags] public enum MediaCodecBufferFlags { None = 0, KeyFrame = 1, CodecConfig = 2, EndOfStream = 4 }
    [Flags] public enum MediaCodecConfigFlags { None = 0, Encode = 1 }
    public enum MediaCodecInfoState { TryAgainLater = -1, OutputFormatChanged = -2, OutputBuffersChanged = -3 }

    public class AudioDeviceInfo : Java.Lang.Object
    {
        public AudioDeviceType Type { get; set; }
    }

    /// <summary>The device's volumes (each stream 0..max) and audio routing.</summary>
    public class AudioManager : Java.Lang.Object
    {
        static readonly Dictionary<Stream, int> _max = new Dictionary<Stream, int> { { Stream.VoiceCall, 5 }, { Stream.System, 7 }, { Stream.Ring, 7 }, { Stream.Music, 15 }, { Stream.Alarm, 7 }, { Stream.Notification, 7 } };
        readonly Dictionary<Stream, int> _volumes = _max.ToDictionary(kv => kv.Key, kv => kv.Value / 2 + 1);

        public int GetStreamVolume(Stream stream) => _volumes[stream];
        public int GetStreamMaxVolume(Stream stream) => _max[stream];
        public void SetStreamVolume(Stream stream, int index, VolumeNotificationFlags flags) => _volumes[stream] = Math.Max(0, Math.Min(_max[stream], index));
        public void SetStreamVolume(Stream stream, int index, int flags) => SetStreamVolume(stream, index, (VolumeNotificationFlags)flags);
        public bool MicrophoneMute { get; set; }
        public Mode Mode { get; set; }
        public bool BluetoothScoOn { get; set; }
        public void StartBluetoothSco() { }
        /// <summary>
        /// The flags are ignored: Inputs or Outputs alike give the speaker and the microphone,
        /// whereas Android returns only the devices of the kind asked for.
        /// </summary>
        public AudioDeviceInfo[] GetDevices(GetDevicesTargets flags) =>
            new[] { new AudioDeviceInfo { Type = AudioDeviceType.BuiltinSpeaker }, new AudioDeviceInfo { Type = AudioDeviceType.BuiltinMic } };
    }

    public class MediaRecorder : Java.Lang.Object
    {
        public interface IOnInfoListener { void OnInfo(MediaRecorder mr, MediaRecorderInfo what, int extra); }
        public interface IOnErrorListener { void OnError(MediaRecorder mr, MediaRecorderError what, int extra); }

        readonly List<string> _params = new List<string>();
        string _strFile, _strCameraId, _strPreview;
        IOnInfoListener _infoListener;
        IOnErrorListener _errorListener;
        bool _blnAudio, _blnVideo, _blnPrepared, _blnStarted, _blnPaused;
        int _intChannels = 1, _intSampleRate = 8000, _intFrameRate = 30, _intMaxDuration, _intVideoFrames;
        long _lngMaxFileSize;
        double _dblRecordedMs;
        Timer _timer;
        DateTime _dtLast;
        FileStream _file;
        readonly object _lock = new object();

        public Android.Views.Surface Surface { get; } = new Android.Views.Surface { Owner = "MediaRecorder" };

        void Set(string strName, object value)
        {
            if (_blnStarted) throw new Java.Lang.IllegalStateException(strName + " called after start()");
            _params.RemoveAll(p => p.StartsWith(strName + "="));
            _params.Add(strName + "=" + value);
        }

        public void SetAudioSource(AudioSource source) { Set("audioSource", source); _blnAudio = true; }
        public void SetVideoSource(VideoSource source) { Set("videoSource", source); _blnVideo = true; }
        public void SetOutputFormat(OutputFormat format) => Set("outputFormat", format);
        public void SetAudioEncoder(AudioEncoder encoder) => Set("audioEncoder", encoder);
        public void SetVideoEncoder(VideoEncoder encoder) => Set("videoEncoder", encoder);
        public void SetAudioChannels(int channels) { Set("audioChannels", channels); _intChannels = Math.Max(1, channels); }
        public void SetAudioEncodingBitRate(int bitRate) => Set("audioBitRate", bitRate);
        public void SetAudioSamplingRate(int rate) { Set("audioSampleRate", rate); _intSampleRate = rate; }
        public void SetVideoEncodingBitRate(int bitRate) => Set("videoBitRate", bitRate);
        public void SetVideoFrameRate(int rate) { Set("videoFrameRate", rate); _intFrameRate = Math.Max(1, rate); }
        public void SetVideoSize(int width, int height) => Set("videoSize", width + "x" + height);
        public void SetOrientationHint(int degrees) => Set("orientationHint", degrees);
        public void SetMaxDuration(int ms) { Set("maxDuration", ms); _intMaxDuration = ms; }
        public void SetMaxFileSize(long bytes) { Set("maxFileSize", bytes); _lngMaxFileSize = bytes; }
        public void SetOutputFile(string path) { Set("outputFile", Path.GetFileName(path)); _strFile = path; }
        public void SetPreviewDisplay(Android.Views.Surface surface) { Set("previewDisplay", surface?.Owner ?? "none"); _strPreview = surface?.Owner; }
        public void SetCamera(Android.Hardware.Camera camera) { Set("camera", camera.CameraId); _strCameraId = camera.CameraId; }
        public void SetOnInfoListener(IOnInfoListener listener) => _infoListener = listener;
        public void SetOnErrorListener(IOnErrorListener listener) => _errorListener = listener;

        /// <summary>
        /// Only the output file and a source are checked; Android also throws here when no output
        /// format was set.
        /// </summary>
        public void Prepare()
        {
            if (_strFile == null) throw new Java.Lang.IllegalStateException("No output file set");
            if (!_blnAudio && !_blnVideo) throw new Java.Lang.IllegalStateException("No audio or video source set");
            _blnPrepared = true;
        }

        public void Start()
        {
            if (!_blnPrepared) throw new Java.Lang.IllegalStateException("start called in an invalid state");
            if (_blnAudio && AndroidOS.CheckPermission(Android.Manifest.Permission.RecordAudio) != Android.Content.PM.Permission.Granted)
                throw new Java.Lang.RuntimeException("start failed: no permission to record audio");
            _file = new FileStream(_strFile, FileMode.Create, FileAccess.Write, FileShare.Read);
            byte[] header = System.Text.Encoding.ASCII.GetBytes(string.Join("\n", _params) + "\n--\n");
            _file.Write(header, 0, header.Length);
            _file.Flush();
            _blnStarted = true;
            // The camera handed over shows its preview in the given surface while recording.
            if (_strCameraId != null) Cameras.Open[_strCameraId] = _strPreview ?? "";
            _dtLast = DateTime.Now;
            _timer = new Timer(_ => Tick(), null, 50, 50);
        }

        void Tick()
        {
            MediaRecorderInfo? info = null;
            lock (_lock)
            {
                if (!_blnStarted || _file == null) return;
                DateTime dtNow = DateTime.Now;
                double dblMs = (dtNow - _dtLast).TotalMilliseconds;
                _dtLast = dtNow;
                if (_blnPaused) return;
                _dblRecordedMs += dblMs;
                if (_blnAudio)
                {
                    int intBytes = (int)(dblMs * _intSampleRate / 1000.0) * 2 * _intChannels;
                    byte[] pcm = Microphone.Take(intBytes);
                    _file.Write(pcm, 0, pcm.Length);
                }
                if (_blnVideo)
                {
                    int intFrames = (int)(_dblRecordedMs * _intFrameRate / 1000.0) - _intVideoFrames;
                    for (int i = 0; i < intFrames; i++)
                    {
                        byte[] frame = System.Text.Encoding.ASCII.GetBytes("[frame " + (++_intVideoFrames) + "]");
                        _file.Write(frame, 0, frame.Length);
                    }
                }
                _file.Flush();
                if (_intMaxDuration > 0 && _dblRecordedMs >= _intMaxDuration) info = MediaRecorderInfo.MaxDurationReached;
                else if (_lngMaxFileSize > 0 && _file.Length >= _lngMaxFileSize) info = MediaRecorderInfo.MaxFileSizeReached;
                if (info != null) { _blnStarted = false; Close(); }
            }
            // The recorder stops by itself at a limit and tells its listener on the main thread.
            if (info != null) { var listener = _infoListener; DeviceState.Post(() => listener?.OnInfo(this, info.Value, 0)); }
        }

        void Close()
        {
            _timer?.Dispose(); _timer = null;
            _file?.Dispose(); _file = null;
        }

        public void Pause() { Tick(); lock (_lock) { if (!_blnStarted) throw new Java.Lang.IllegalStateException("pause called in an invalid state"); _blnPaused = true; } }
        public void Resume() { lock (_lock) { if (!_blnStarted) throw new Java.Lang.IllegalStateException("resume called in an invalid state"); _dtLast = DateTime.Now; _blnPaused = false; } }

        /// <summary>
        /// A started recording always stops cleanly here, even with no data taken in; Android
        /// throws a RuntimeException from stop() then.
        /// </summary>
        public void Stop()
        {
            if (!_blnPaused) Tick();
            lock (_lock)
            {
                if (!_blnStarted) throw new Java.Lang.IllegalStateException("stop called in an invalid state");
                _blnStarted = false;
                Close();
            }
        }

        public void Reset() { lock (_lock) { _blnStarted = false; Close(); _params.Clear(); _blnPrepared = false; _blnAudio = _blnVideo = false; } }
        /// <summary>
        /// Release only resets here, so the recorder can be set up again; on Android a released
        /// recorder cannot be used.
        /// </summary>
        public void Release() => Reset();
    }

    public class AudioFormat : Java.Lang.Object
    {
        public int SampleRate { get; private set; }
        public ChannelOut ChannelMask { get; private set; }
        public Encoding Encoding { get; private set; }

        public class Builder
        {
            readonly AudioFormat _f = new AudioFormat();
            public Builder SetSampleRate(int rate) { _f.SampleRate = rate; return this; }
            public Builder SetChannelMask(ChannelOut mask) { _f.ChannelMask = mask; return this; }
            public Builder SetEncoding(Encoding encoding) { _f.Encoding = encoding; return this; }
            public AudioFormat Build() => _f;
        }
    }

    public class AudioPlaybackCaptureConfiguration : Java.Lang.Object
    {
        public class Builder
        {
            public Builder(Android.Media.Projection.MediaProjection projection) { }
            public Builder AddMatchingUsage(AudioUsageKind usage) => this;
            public AudioPlaybackCaptureConfiguration Build() => new AudioPlaybackCaptureConfiguration();
        }
    }

    /// <summary>
    /// Reads the microphone in real time: a read of N bytes takes as long as N bytes last. Sound
    /// the app leaves unread past its buffer (bufferSizeInBytes) is lost, as the device's buffer overruns.
    /// Stop (or Release) from another thread ends a blocked read with what it has read by then.
    /// </summary>
    public class AudioRecord : Java.Lang.Object
    {
        readonly int _intBytesPerSecond, _intFrameBytes, _intBufferSize;
        readonly ManualResetEventSlim _stopped = new ManualResetEventSlim(true);
        DateTime _dtNext;
        public RecordState RecordingState { get; private set; } = RecordState.Stopped;
        /// <summary>
        /// State is Initialized whatever the permission or arguments; Android leaves an AudioRecord
        /// built without record permission uninitialized.
        /// </summary>
        public State State { get; private set; } = State.Initialized;

        public AudioRecord(AudioSource source, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
            // Every encoding is taken as 16-bit, two bytes a sample; Android uses one for 8-bit
            // PCM and four for float.
            _intFrameBytes = (channelConfig == ChannelIn.Stereo ? 2 : 1) * 2;
            _intBytesPerSecond = sampleRateInHz * _intFrameBytes;
            _intBufferSize = bufferSizeInBytes;
        }

        /// <summary>
        /// The encoding is ignored and no error code is ever returned; Android gives -2 for
        /// arguments it does not support.
        /// </summary>
        public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat) =>
            sampleRateInHz / 25 * (channelConfig == ChannelIn.Stereo ? 2 : 1) * 2;

        public void StartRecording()
        {
            if (AndroidOS.CheckPermission(Android.Manifest.Permission.RecordAudio) != Android.Content.PM.Permission.Granted)
                throw new Java.Lang.IllegalStateException("startRecording() called on an uninitialized AudioRecord.");
            RecordingState = RecordState.Recording;
            _stopped.Reset();
            _dtNext = DateTime.Now;
        }

        public int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            if (RecordingState != RecordState.Recording) return -3;
            // The buffer keeps the oldest unread sound; what came after it filled is gone.
            long lngLost = ((long)((DateTime.Now - _dtNext).TotalSeconds * _intBytesPerSecond) - _intBufferSize) / _intFrameBytes * _intFrameBytes;
            _dtNext = _dtNext.AddSeconds((double)(sizeInBytes + Math.Max(0, lngLost)) / _intBytesPerSecond);
            TimeSpan wait = _dtNext - DateTime.Now;
            if (wait > TimeSpan.Zero && _stopped.Wait(wait))
                sizeInBytes = (int)Math.Max(0, sizeInBytes - (_dtNext - DateTime.Now).TotalSeconds * _intBytesPerSecond) / _intFrameBytes * _intFrameBytes;
            byte[] pcm = Microphone.Take(sizeInBytes);
            if (lngLost > 0) Microphone.Take((int)lngLost);
            Array.Copy(pcm, 0, audioData, offsetInBytes, sizeInBytes);
            return sizeInBytes;
        }

        public void Stop() { RecordingState = RecordState.Stopped; _stopped.Set(); }
        public void Release() { Stop(); State = State.Uninitialized; }

        public class Builder
        {
            AudioFormat _format = new AudioFormat.Builder().SetSampleRate(44100).SetChannelMask(ChannelOut.Mono).Build();
            int _intBufferSize = 4096;
            public Builder SetAudioFormat(AudioFormat format) { _format = format; return this; }
            /// <summary>
            /// The capture configuration is ignored, so a built recorder hears the microphone, not
            /// the matching playback as on Android.
            /// </summary>
            public Builder SetAudioPlaybackCaptureConfig(AudioPlaybackCaptureConfiguration config) => this;
            public Builder SetBufferSizeInBytes(int size) { _intBufferSize = size; return this; }
            public AudioRecord Build() => new AudioRecord(AudioSource.Default, _format.SampleRate, _format.ChannelMask == ChannelOut.Stereo ? ChannelIn.Stereo : ChannelIn.Mono, _format.Encoding, _intBufferSize);
        }
    }

    public class MediaFormat : Java.Lang.Object
    {
        public const string KeyMime = "mime";
        public const string KeyMaxInputSize = "max-input-size";
        public const string KeyChannelCount = "channel-count";
        public const string KeyBitRate = "bitrate";
        public const string KeySampleRate = "sample-rate";
        public const string KeyAacProfile = "aac-profile";
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void SetString(string name, string value) => _values[name] = value;
        public void SetInteger(string name, int value) => _values[name] = value;
        public int GetInteger(string name) => (int)_values[name];
        public string GetString(string name) => (string)_values[name];
        public override string ToString() => string.Join(", ", _values.Select(kv => kv.Key + "=" + kv.Value));
    }

    /// <summary>
    /// The device's encoder: what is queued as input comes back in output frames, as is (the
    /// stand-in does not compress); the first output is the codec-config buffer. As an AAC
    /// encoder's, a frame holds 1024 samples a channel: the input left over waits in the codec
    /// for more, and only end of stream brings it out, in the buffer flagged EndOfStream.
    /// </summary>
    public class MediaCodec : Java.Lang.Object
    {
        const int FRAME_SAMPLES = 1024;
        readonly string _strMime;
        readonly Queue<(byte[] Data, MediaCodecBufferFlags Flags)> _output = new Queue<(byte[], MediaCodecBufferFlags)>();
        readonly Java.Nio.ByteBuffer _input = Java.Nio.ByteBuffer.Allocate(1 << 20);
        readonly List<byte> _pending = new List<byte>();
        Java.Nio.ByteBuffer _currentOutput;
        int _intMaxInput = 1 << 20, _intChannels = 1;
        bool _blnConfigured, _blnStarted, _blnConfigSent;

        MediaCodec(string mime) { _strMime = mime; }

        public static MediaCodec CreateEncoderByType(string type)
        {
            if (!type.StartsWith("audio/") && !type.StartsWith("video/")) throw new Java.IO.IOException("No encoder for " + type);
            return new MediaCodec(type);
        }

        public void Configure(MediaFormat format, Android.Views.Surface surface, Android.Media.MediaCrypto crypto, MediaCodecConfigFlags flags)
        {
            if (format.GetString(MediaFormat.KeyMime) != _strMime) throw new Java.Lang.IllegalArgumentException("mime mismatch");
            try { _intMaxInput = format.GetInteger(MediaFormat.KeyMaxInputSize); } catch (KeyNotFoundException) { }
            try { _intChannels = format.GetInteger(MediaFormat.KeyChannelCount); } catch (KeyNotFoundException) { }
            _blnConfigured = true;
        }

        public void Start()
        {
            if (!_blnConfigured) throw new Java.Lang.IllegalStateException("start before configure");
            _blnStarted = true;
        }

        /// <summary>
        /// Always index 0 and never -1, whatever the timeout; Android returns -1 when no input
        /// buffer is free within the timeout.
        /// </summary>
        public int DequeueInputBuffer(long timeoutUs) => _blnStarted ? 0 : throw new Java.Lang.IllegalStateException("codec not started");
        public Java.Nio.ByteBuffer GetInputBuffer(int index) => _input;

        public void QueueInputBuffer(int index, int offset, int size, long presentationTimeUs, MediaCodecBufferFlags flags)
        {
            if (size > _intMaxInput) throw new Java.Lang.IllegalArgumentException("input larger than max-input-size");
            if (!_blnConfigSent) { _output.Enqueue((System.Text.Encoding.ASCII.GetBytes(_strMime), MediaCodecBufferFlags.CodecConfig)); _blnConfigSent = true; }
            _pending.AddRange(_input.Array().Skip(offset).Take(size));
            int intFrame = FRAME_SAMPLES * 2 * _intChannels;
            while (_pending.Count >= intFrame)
            {
                _output.Enqueue((_pending.Take(intFrame).ToArray(), MediaCodecBufferFlags.None));
                _pending.RemoveRange(0, intFrame);
            }
            if ((flags & MediaCodecBufferFlags.EndOfStream) != 0)
            {
                _output.Enqueue((_pending.ToArray(), MediaCodecBufferFlags.EndOfStream));
                _pending.Clear();
            }
        }

        /// <summary>
        /// Never returns OutputFormatChanged; Android's encoders report it before the first output
        /// buffer.
        /// </summary>
        public int DequeueOutputBuffer(BufferInfo info, long timeoutUs)
        {
            if (_output.Count == 0) return (int)MediaCodecInfoState.TryAgainLater;
            var (data, flags) = _output.Dequeue();
            _currentOutput = Java.Nio.ByteBuffer.Wrap(data);
            info.Offset = 0; info.Size = data.Length; info.Flags = flags;
            return 0;
        }

        public Java.Nio.ByteBuffer GetOutputBuffer(int index) => _currentOutput;
        public void ReleaseOutputBuffer(int index, bool render) => _currentOutput = null;
        /// <summary>
        /// Stop keeps the configuration and queued output, so Start works again at once; on Android
        /// stop() needs a new configure().
        /// </summary>
        public void Stop() => _blnStarted = false;
        public void Release() { _blnStarted = false; _blnConfigured = false; }

        public class BufferInfo : Java.Lang.Object
        {
            public int Offset { get; set; }
            public int Size { get; set; }
            public MediaCodecBufferFlags Flags { get; set; }
        }
    }

    public class MediaCrypto : Java.Lang.Object { }
}

namespace Android.Media.Projection
{
    public class MediaProjectionManager : Java.Lang.Object
    {
        public const string ActionCapture = "android.media.projection.action.CAPTURE";

        public Android.Content.Intent CreateScreenCaptureIntent() => new Android.Content.Intent(ActionCapture);

        /// <summary>A projection only for the consent the user gave (a result of Ok with the capture intent).</summary>
        public MediaProjection GetMediaProjection(int resultCode, Android.Content.Intent resultData)
        {
            if (resultCode != (int)Android.App.Result.Ok || resultData == null) throw new Java.Lang.IllegalStateException("No screen capture consent");
            return new MediaProjection();
        }
    }

    public class MediaProjection : Java.Lang.Object
    {
        public bool Stopped { get; private set; }

        public Android.Hardware.Display.VirtualDisplay CreateVirtualDisplay(string name, int width, int height, int dpi, Android.Hardware.Display.DisplayFlags flags,
            Android.Views.Surface surface, Android.Hardware.Display.VirtualDisplay.Callback callback, Android.OS.Handler handler)
        {
            if (Stopped) throw new Java.Lang.IllegalStateException("projection stopped");
            return new Android.Hardware.Display.VirtualDisplay(name, width, height, dpi, surface);
        }

        public void Stop() => Stopped = true;
    }
}

namespace Android.Hardware.Display
{
    [Flags] public enum DisplayFlags { None = 0, Public = 1, Presentation = 2, Secure = 4, OwnContentOnly = 8, AutoMirror = 16, Round = 8 }

    /// <summary>Mirrors the device's screen into the surface it is given.</summary>
    public class VirtualDisplay : Java.Lang.Object
    {
        internal VirtualDisplay(string name, int width, int height, int dpi, Android.Views.Surface surface)
        {
            Name = name; Width = width; Height = height; Dpi = dpi; Surface = surface;
        }
        public string Name { get; }
        public int Width { get; }
        public int Height { get; }
        public int Dpi { get; }
        public Android.Views.Surface Surface { get; private set; }
        public void Release() => Surface = null;

        public abstract class Callback : Java.Lang.Object { }
    }
}
