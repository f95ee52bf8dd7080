/*
 * Builds recording presets for call, audio, camera and screen capture, and writes a first-run set
 * of them into clsSettings. Get_And_Save_Initial_Settings drives the flow. It fixes the quality
 * levels and picks a camera through the clsICommon dependency service. It asks
 * Get_Default_Camera_Record_Quality for the best camera quality that camera supports. It then
 * turns each level into a preset object with the Get_*_Info_From_Type methods and copies the
 * preset's fields into clsSettings as integers. Resolutions are tied to enum members whose names
 * hold the size, such as w1280x720h. Sizes are turned into those names and back by text.
 */
using System.Collections.Generic;
using AIORecorder.Enums;
using Android.Util;
using AIORecorder.Interfaces;
using Xamarin.Forms;
using Xamarin.Essentials;


namespace AIORecorder.Helpers
{
    public class clsQualityFns
    {
        /// <summary>
        /// Picks the tallest enVideoRecordQuality member whose exact width and height appear in the
        /// camera's supported sizes, starting from w640x480h. A supported size replaces the current
        /// choice only if its height exceeds the height clsFrequent.Get_Size_From_Resolution_Text
        /// gives for the current choice's name. A member's parsed size must also equal it. Example:
        /// sizes 1280x720, 1920x1080, 800x600 give w1280x720h after the first and w1920x1080h after
        /// the second. The third is skipped because 600 is not above 1080.
        /// </summary>
        public enVideoRecordQuality Get_Default_Camera_Record_Quality(string cameraId)
        {
            enVideoRecordQuality MAX_SUPPORTED_QUALITY = enVideoRecordQuality.w640x480h;
            Android.Util.Size[] SupportedVideoSizes = null;

            try
            {
                // Any exception from the platform lookup is swallowed, so the array stays null and
                // the method returns the 640x480 starting value.
                SupportedVideoSizes = DependencyService.Get<clsICommon>().Get_Supported_Video_Sizes(cameraId);
            }
            catch { }

            if (SupportedVideoSizes == null) return MAX_SUPPORTED_QUALITY;
            
            foreach(Android.Util.Size x in SupportedVideoSizes)
            {
                // The current best is re-parsed from its name on every pass, so each size is
                // compared against the latest upgrade rather than the starting value.
                var bestSize = clsFrequent.Get_Size_From_Resolution_Text(MAX_SUPPORTED_QUALITY.ToString());
                // Only height is compared here. A later size of the same height as the current
                // best never replaces it, so the first exact match at a given height wins.
                if (x.Height > bestSize.Height)
                {
                    foreach (var t in System.Enum.GetValues(typeof(enVideoRecordQuality)))
                    {
                        var memberSize = clsFrequent.Get_Size_From_Resolution_Text(t.ToString());
                        // Width and height must both match a member. A supported size with no
                        // member of exactly that shape is ignored, however tall it is.
                        if(x.Height == (int)memberSize.Height && x.Width == (int)memberSize.Width)
                        {
                            MAX_SUPPORTED_QUALITY = (enVideoRecordQuality)t;
                        }
                    }
                }
            }
            return MAX_SUPPORTED_QUALITY;
        }
    
        /// <summary>
        /// Low is 24 kbps mono at 24000 Hz. Medium and High are stereo at 128 and 192 kbps with the
        /// default sample rate. A value outside these three cases leaves tmpQuality null, so
        /// callers must check the result.
        /// </summary>
        public clsAudioQuality Get_Audio_Quality_Info_From_Type(enAudioQuality enAQ)
        {
            clsAudioQuality tmpQuality = null;
            switch (enAQ)
            {
                case enAudioQuality.Low:
                    tmpQuality = new clsAudioQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_24,
                        audioChannels = enAudioChannels.Mono,
                        audioSampleRate = enAudioSampleRate.Hz_24000,
                        audioCodec = enAudioCodec.Default,
                        fileFormat = enFileFormat.Default
                    };
                    break;
                case enAudioQuality.Medium:
                    tmpQuality = new clsAudioQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_128,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Default,
                        audioCodec = enAudioCodec.Default,
                        fileFormat = enFileFormat.Default
                    };
                    break;
                case enAudioQuality.High:
                    tmpQuality = new clsAudioQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_192,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Default,
                        audioCodec = enAudioCodec.Default,
                        fileFormat = enFileFormat.Default
                    };
                    break;
            }
            return tmpQuality;
        }
        /// <summary>
        /// Every preset here uses H264, and its Width and Height equal the size in the member's
        /// name. Because default shares the w640x480h case, any value, including unlisted ones,
        /// gets the 640x480 preset, so this method never returns null.
        /// </summary>
        public clsAVQuality Get_Camera_Record_Quality_Info_From_Type(enVideoRecordQuality enVRQ)
        {
            clsAVQuality tmpQuality = null;
            switch (enVRQ)
            {
                case enVideoRecordQuality.w176x144h:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_24,
                        audioChannels = enAudioChannels.Mono,
                        audioSampleRate = enAudioSampleRate.Hz_24000,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.kbps_56,
                        videoCodec = enVideoCodec.H264,
                        fileFormat = enFileFormat.Default,
                        videoFrameRate = enVideoFrameRate.Frame_Rate_12,
                        cameraResolution = enCameraResolutions.w176x144h,
                        Width = 176,
                        Height = 144
                    };
                    break;
                case enVideoRecordQuality.w320x240h:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_64,
                        audioChannels = enAudioChannels.Mono,
                        audioSampleRate = enAudioSampleRate.Hz_12000,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.kbps_240,
                        videoCodec = enVideoCodec.H264,
                        fileFormat = enFileFormat.Default,
                        videoFrameRate = enVideoFrameRate.Frame_Rate_24,
                        cameraResolution = enCameraResolutions.w320x240h,
                        Width = 320,
                        Height = 240
                    };
                    break;
                default:
                case enVideoRecordQuality.w640x480h:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_128,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Hz_22050,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.kbps_500,
                        videoCodec = enVideoCodec.H264,
                        fileFormat = enFileFormat.Default,
                        videoFrameRate = enVideoFrameRate.Default,
                        cameraResolution = enCameraResolutions.w640x480h,
                        Width = 640,
                        Height = 480
                    };
                    break;
                case enVideoRecordQuality.w1280x720h:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_192,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Default,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.mbps_2,
                        videoCodec = enVideoCodec.H264,
                        fileFormat = enFileFormat.Default,
                        videoFrameRate = enVideoFrameRate.Default,
                        cameraResolution = enCameraResolutions.w1280x720h,
                        Width = 1280,
                        Height = 720
                    };
                    break;
                case enVideoRecordQuality.w1920x1080h:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_192,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Default,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.mbps_10,
                        videoCodec = enVideoCodec.H264,
                        fileFormat = enFileFormat.Default,
                        videoFrameRate = enVideoFrameRate.Default,
                        cameraResolution = enCameraResolutions.w1920x1080h,
                        Width = 1920,
                        Height = 1080
                    };
                    break;
            }
            return tmpQuality;
        }
        /// <summary>
        /// Every level takes its size from the device's main display as Xamarin.Essentials reports
        /// it, in pixels, with Width and Height truncated to int. The levels differ in bitrates,
        /// audio layout, frame rate and display density. Values other than Low, Medium and High
        /// return null.
        /// </summary>
        public clsAVQuality Get_Screen_Record_Quality_Info_From_Type(enScreenRecordQuality enSRQ)
        {
            clsAVQuality tmpQuality = null;
            switch (enSRQ)
            {
                case enScreenRecordQuality.Low:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_64,
                        audioChannels = enAudioChannels.Mono,
                        audioSampleRate = enAudioSampleRate.Hz_12000,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.kbps_128,
                        videoCodec = enVideoCodec.H264,
                        videoFrameRate = enVideoFrameRate.Frame_Rate_24,
                        fileFormat = enFileFormat.Default,
                        screenResolution = Get_Screen_Resolution_From_Values(DeviceDisplay.MainDisplayInfo.Width, DeviceDisplay.MainDisplayInfo.Height),
                        Width = (int)DeviceDisplay.MainDisplayInfo.Width,
                        Height = (int)DeviceDisplay.MainDisplayInfo.Height,
                        DisplayDensity = (int)DisplayMetricsDensity.Low
                    };
                    break;
                case enScreenRecordQuality.Medium:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_128,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Default,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.kbps_500,
                        videoCodec = enVideoCodec.H264,
                        videoFrameRate = enVideoFrameRate.Default,
                        fileFormat = enFileFormat.Default,
                        screenResolution = Get_Screen_Resolution_From_Values(DeviceDisplay.MainDisplayInfo.Width, DeviceDisplay.MainDisplayInfo.Height),
                        Width = (int)DeviceDisplay.MainDisplayInfo.Width,
                        Height = (int)DeviceDisplay.MainDisplayInfo.Height,
                        DisplayDensity = (int)DisplayMetricsDensity.Default
                    };
                    break;
                // Low and Medium use the fixed Android densities 120 and 160. High scales the 160
                // baseline by the display's density factor, so a factor of 2.75 gives 440. The
                // product stays fractional until Get_And_Save_Initial_Settings casts it to int.
                case enScreenRecordQuality.High:
                    tmpQuality = new clsAVQuality
                    {
                        audioBitRate = enAudioBitRate.kbps_192,
                        audioChannels = enAudioChannels.Stereo,
                        audioSampleRate = enAudioSampleRate.Default,
                        audioCodec = enAudioCodec.Default,
                        videoBitRate = enVideoBitRate.mbps_2,
                        videoCodec = enVideoCodec.H264,
                        videoFrameRate = enVideoFrameRate.Default,
                        fileFormat = enFileFormat.Default,
                        screenResolution = Get_Screen_Resolution_From_Values(DeviceDisplay.MainDisplayInfo.Width, DeviceDisplay.MainDisplayInfo.Height),
                        Width = (int)DeviceDisplay.MainDisplayInfo.Width,
                        Height = (int)DeviceDisplay.MainDisplayInfo.Height,
                        DisplayDensity = (DeviceDisplay.MainDisplayInfo.Density * (int)DisplayMetricsDensity.Default)
                    };
                    break;
            }
            return tmpQuality;
        }

        /// <summary>
        /// Sets first-run defaults: call and audio recording at High, screen at Medium, and camera
        /// at the best quality the chosen camera supports. The levels are read back from
        /// clsSettings for the preset lookups, so they must be written first.
        /// </summary>
        public void Get_And_Save_Initial_Settings()
        {
            clsSettings.CALL_RECORD_QUALITY = (int)enAudioQuality.High;
            clsSettings.AUDIO_RECORD_QUALITY = (int)enAudioQuality.High;
            clsSettings.SCREEN_RECORD_QUALITY = (int)enScreenRecordQuality.Medium;

            //get back one camera
            DependencyService.Get<clsICommon>().Get_Cam_Ids_Facing(out List<string> cameraRear, out List<string> cameraFront, out List<string> cameraExternal);
            // If no rear or front camera is found, this stays null and is still passed to
            // Get_Default_Camera_Record_Quality. If that lookup throws or returns null, its try
            // block and null check give w640x480h.
            string cameraId = null;

            // Rear cameras are preferred over front ones, and only the first ID in each list is
            // used. External cameras are never chosen. With no rear or front camera, cameraId
            // stays null and VIDEO_RECORD_CAMERA is left unchanged.
            if (cameraRear != null && cameraRear.Count > 0)
            {
                cameraId = cameraRear[0];
                clsSettings.VIDEO_RECORD_CAMERA = (int)CameraFacing.Rear;
            }
            else if (cameraFront != null && cameraFront.Count > 0)
            {
                cameraId = cameraFront[0];
                clsSettings.VIDEO_RECORD_CAMERA = (int)CameraFacing.Front;
            }

            clsSettings.VIDEO_RECORD_QUALITY = (int)Get_Default_Camera_Record_Quality(cameraId);

            // Call and audio share the High level, so both get the 192 kbps stereo preset with the
            // default sample rate, codec and file format.
            var callQuality = Get_Audio_Quality_Info_From_Type((enAudioQuality)clsSettings.CALL_RECORD_QUALITY);
            var audioQuality = Get_Audio_Quality_Info_From_Type((enAudioQuality)clsSettings.AUDIO_RECORD_QUALITY);

            // The camera lookup always returns a preset, so the video block below always runs. The
            // screen lookup returns null only for levels outside Low, Medium and High.
            var videoQuality = Get_Camera_Record_Quality_Info_From_Type((enVideoRecordQuality)clsSettings.VIDEO_RECORD_QUALITY);
            var screenQuality = Get_Screen_Record_Quality_Info_From_Type((enScreenRecordQuality)clsSettings.SCREEN_RECORD_QUALITY);

            // A null preset skips its block and leaves that group of settings as it was.
            if (callQuality != null)
            {
                clsSettings.CALL_RECORD_AUDIO_CHANNEL = (int)callQuality.audioChannels;
                clsSettings.CALL_RECORD_AUDIO_BITRATE = (int)callQuality.audioBitRate;
                clsSettings.CALL_RECORD_AUDIO_SAMPLERATE = (int)callQuality.audioSampleRate;
                clsSettings.CALL_RECORD_FILE_FORMAT = (int)callQuality.fileFormat;
                clsSettings.CALL_RECORD_AUDIO_CODEC = (int)callQuality.audioCodec;
            }

            if (audioQuality != null)
            {
                clsSettings.AUDIO_RECORD_AUDIO_CHANNEL = (int)audioQuality.audioChannels;
                clsSettings.AUDIO_RECORD_FILE_FORMAT = (int)audioQuality.fileFormat;
                clsSettings.AUDIO_RECORD_AUDIO_CODEC = (int)audioQuality.audioCodec;
                clsSettings.AUDIO_RECORD_AUDIO_BITRATE = (int)audioQuality.audioBitRate;
                clsSettings.AUDIO_RECORD_AUDIO_SAMPLERATE = (int)audioQuality.audioSampleRate;
            }

            if (videoQuality != null)
            {
                clsSettings.VIDEO_RECORD_AUDIO_CHANNEL = (int)videoQuality.audioChannels;
                clsSettings.VIDEO_RECORD_FILE_FORMAT = (int)videoQuality.fileFormat;
                clsSettings.VIDEO_RECORD_AUDIO_CODEC = (int)videoQuality.audioCodec;
                clsSettings.VIDEO_RECORD_VIDEO_CODEC = (int)videoQuality.videoCodec;
                clsSettings.VIDEO_RECORD_AUDIO_BITRATE = (int)videoQuality.audioBitRate;
                clsSettings.VIDEO_RECORD_AUDIO_SAMPLERATE = (int)videoQuality.audioSampleRate;
                clsSettings.VIDEO_RECORD_VIDEO_BITRATE = (int)videoQuality.videoBitRate;
                clsSettings.VIDEO_RECORD_VIDEO_FRAMERATE = (int)videoQuality.videoFrameRate;
                clsSettings.VIDEO_RECORD_RESOLUTION = (int)videoQuality.cameraResolution;
            }

            if (screenQuality != null)
            {
                // The int cast truncates the density, so 1.3312 × 160 = 212.99 is stored as 212.
                clsSettings.SCREEN_RECORD_DISPLAY_DENSITY_V1 = (int)screenQuality.DisplayDensity;
                clsSettings.SCREEN_RECORD_AUDIO_CHANNEL = (int)screenQuality.audioChannels;
                clsSettings.SCREEN_RECORD_FILE_FORMAT = (int)screenQuality.fileFormat;
                clsSettings.SCREEN_RECORD_AUDIO_CODEC = (int)screenQuality.audioCodec;
                clsSettings.SCREEN_RECORD_VIDEO_CODEC = (int)screenQuality.videoCodec;
                clsSettings.SCREEN_RECORD_AUDIO_BITRATE = (int)screenQuality.audioBitRate;
                clsSettings.SCREEN_RECORD_AUDIO_SAMPLERATE = (int)screenQuality.audioSampleRate;
                clsSettings.SCREEN_RECORD_VIDEO_BITRATE = (int)screenQuality.videoBitRate;
                clsSettings.SCREEN_RECORD_VIDEO_FRAMERATE = (int)screenQuality.videoFrameRate;
                clsSettings.SCREEN_RECORD_RESOLUTION = (int)screenQuality.screenResolution;
            }
        }

        /// <summary>
        /// Builds a member name from the truncated pixel size, so 1080.7 by 2340 gives
        /// "w1080x2340h", and parses it without regard to case. Width comes first, so a portrait
        /// display yields a portrait name. Any size with no matching member falls back to
        /// w480x640h.
        /// </summary>
        public enScreenRecordResolutions Get_Screen_Resolution_From_Values(double dblWidth, double dblHeight)
        {
            string strRecordingResolution = string.Format("w{0}x{1}h", (int)dblWidth, (int)dblHeight);
            if (System.Enum.TryParse<enScreenRecordResolutions>(strRecordingResolution, true, out var recordingResolution))
            {
                return recordingResolution;
            }
            else
            {
                return enScreenRecordResolutions.w480x640h;
            }
        }

        /// <summary>
        /// Uses the same name-building lookup for camera quality members, so 1280 by 720 gives
        /// w1280x720h. Any size with no matching member falls back to w640x480h.
        /// </summary>
        public enVideoRecordQuality Get_Camera_Resolution_From_Values(double dblWidth, double dblHeight)
        {
            string strRecordingResolution = string.Format("w{0}x{1}h", (int)dblWidth, (int)dblHeight);
            if (System.Enum.TryParse<enVideoRecordQuality>(strRecordingResolution, true, out var recordingResolution))
            {
                return recordingResolution;
            }
            else
            {
                return enVideoRecordQuality.w640x480h;
            }
        }
    }
}
