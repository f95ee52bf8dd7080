/*
 * Plain field holders for recording settings: clsAudioQuality for audio-only recordings, and
 * clsAVQuality, which adds video codec, bitrate, frame rate and resolution choices plus pixel size
 * and display density.
 */
using AIORecorder.Enums;
using Xamarin.Essentials;

namespace AIORecorder.Helpers
{
    public class clsAudioQuality
    {
        public enAudioBitRate audioBitRate;
        public enAudioChannels audioChannels;
        public enAudioCodec audioCodec;
        public enAudioSampleRate audioSampleRate;
        public enFileFormat fileFormat;
    }

    public class clsAVQuality
    {
        public enAudioBitRate audioBitRate;
        public enAudioChannels audioChannels;
        public enAudioCodec audioCodec;
        public enAudioSampleRate audioSampleRate;

        public enVideoBitRate videoBitRate;
        public enVideoCodec videoCodec;
        public enVideoFrameRate videoFrameRate;
        public enFileFormat fileFormat;


        public enScreenRecordResolutions screenResolution;
        public enCameraResolutions cameraResolution;

        /// <summary>
        /// Pixel dimensions and density are stored next to the enum resolutions, and nothing here
        /// keeps the two in step.
        /// </summary>
        public int Width;
        public int Height;
        public double DisplayDensity;
    }
}
