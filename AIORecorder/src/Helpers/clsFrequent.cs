/*
 * Static helpers used across the recorder. They build timestamped output paths under a base media
 * folder that is created on demand and remembered in clsSettings. They also keep an ad-reward
 * deadline and a first-run date as date strings in clsSettings, and format byte sizes and screen
 * units. Platform work (service start and stop, contact lookup, toasts, folder opening) goes to
 * whatever clsICommon implementation DependencyService resolves. A path request flows from a
 * Get_*_File_Full_Path method through Get_Data_Folder and Get_Base_Folder, then through a name
 * builder that joins an optional sanitized prefix, a timestamp and an extension chosen from the
 * file format.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using AIORecorder.Enums;
using AIORecorder.Interfaces;
using Resource = AIORecorder.ResX.AppResource;

namespace AIORecorder.Helpers
{
    public class clsFrequent
    {
        /// <summary>
        /// Subfolder names under the base folder; each Get_*_File_Full_Path method passes one of
        /// these to Get_Data_Folder, which creates the folder if it is missing.
        /// </summary>
        public const string CALLS_DEFAULT_FOLDER = "calls";
        public const string AUDIO_DEFAULT_FOLDER = "audio";
        public const string VIDEO_DEFAULT_FOLDER = "video";
        public const string SCREEN_DEFAULT_FOLDER = "screen";

        /// <summary>
        /// Deletes every file directly inside ImageLoaderCache under
        /// MyDocuments/.config/.isolated-storage but leaves subfolders; Directory.GetFiles throws
        /// DirectoryNotFoundException if that folder does not exist.
        /// </summary>
        public static void Delete_App_Cache()
        {
            foreach (string strImage in Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ".config", ".isolated-storage", "ImageLoaderCache")))
            {
                File.Delete(strImage);
            }
        }

        /// <summary>
        /// Extends the ad-free deadline by intRewardHours, counting from the stored deadline while
        /// it is still ahead or from now otherwise, so rewards stack: with 5 hours left and the
        /// default 12, the new deadline is 17 hours away. The deadline is stored as a yyyy-MM-dd
        /// HH:mm:ss string, which Get_Next_Ad_Date_Time parses back with Convert.ToDateTime.
        /// </summary>
        public static void Add_Ads_Reward(int intRewardHours = 12)
        {
            DateTime dtNextADTime = Get_Next_Ad_Date_Time();
            dtNextADTime = dtNextADTime.AddHours(intRewardHours);
            clsSettings.NEXT_AD_DATE_TIME = dtNextADTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Reports the remaining ad-free time as days, hours and minutes with localized unit words,
        /// and zeros once the deadline is not ahead. Seconds are dropped, so 1 day 2 h 3 min 59 s
        /// shows as 1, 2, 3.
        /// </summary>
        public static string Get_Ads_Current_Credited_Time()
        {
            TimeSpan timeDiff = new TimeSpan(0);
            DateTime dtNextADTime = Get_Next_Ad_Date_Time();

            if (dtNextADTime > DateTime.Now)
            {
                timeDiff = dtNextADTime.Subtract(DateTime.Now);
            }

            return $"{timeDiff.Days} {Resource.Days}, {timeDiff.Hours} {Resource.Hours}, {timeDiff.Minutes} {Resource.Minutes}";
        }

        /// <summary>
        /// Returns the stored deadline, or DateTime.Now when none is stored or it has passed, so
        /// callers never get a time in the past. Convert.ToDateTime parses with the current culture
        /// and throws FormatException on text it cannot read.
        /// </summary>
        public static DateTime Get_Next_Ad_Date_Time()
        {
            DateTime nextADDateTime;
            // The null check comes first so that a missing setting takes the DateTime.Now branch
            // without parsing.
            if (clsSettings.NEXT_AD_DATE_TIME == null || Convert.ToDateTime(clsSettings.NEXT_AD_DATE_TIME) < DateTime.Now)
            {
                nextADDateTime = DateTime.Now;
            }
            else
            {
                nextADDateTime = Convert.ToDateTime(clsSettings.NEXT_AD_DATE_TIME);
            }

            return nextADDateTime;
        }

        /// <summary>
        /// Gives whole days from the stored first-run date to today, and 0 when no date is stored
        /// or parsing fails, because the catch swallows the error. DateTime.Today is midnight, so a
        /// stored time of day cuts off a partial day: a first run two days before today at 18:00
        /// gives 1 day 6 h, reported as 1.
        /// </summary>
        public static int Get_Run_Days()
        {
            int intRunDays = 0;
            if (clsSettings.FIRST_RUN_DATE == null)
            {
                return intRunDays;
            }

            try
            {
                DateTime dtFirstRunDate = Convert.ToDateTime(clsSettings.FIRST_RUN_DATE);
                intRunDays = (DateTime.Today - dtFirstRunDate).Days;
            }
            catch (Exception) { }

            return intRunDays;
        }

        /// <summary>
        /// Asks the OS to open the file in its chosen app through the Launcher, then raises
        /// FILE_PLAY_COUNT after the request completes. Because the method is async void, the
        /// caller cannot catch an exception from OpenAsync, and the count is not raised when one
        /// occurs.
        /// </summary>
        public static async void Open_With_Default_App(string strFilePath)
        {
            await Launcher.OpenAsync(new OpenFileRequest()
            {
                File = new ReadOnlyFile(strFilePath)
            });
            clsSettings.FILE_PLAY_COUNT++;
        }

        /// <summary>
        /// Blocks on TryOpenAsync(...).Result, treating the string as a URI, and returns whether
        /// some handler accepted it.
        /// </summary>
        public static bool Try_Open_With_Default_App(string strFilePath)
        {
            return Launcher.TryOpenAsync(strFilePath).Result;
        }

        /// <summary>
        /// True when the name matches any culture the runtime lists, compared case-insensitively
        /// under current-culture rules; failing that, true when GetCultureInfo with predefinedOnly
        /// set resolves the name.
        /// </summary>
        public static bool Does_Culture_Exist(string cultureName)
        {
            if (CultureInfo.GetCultures(CultureTypes.AllCultures).Any(culture => string.Equals(culture.Name, cultureName, StringComparison.CurrentCultureIgnoreCase)))
                return true;

            // A runtime may list a predefined culture under another name (zh-CN as zh-Hans-CN).
            try
            {
                // GetCultureInfo throws CultureNotFoundException for names the runtime does not
                // predefine, and the catch turns that into false.
                return CultureInfo.GetCultureInfo(cultureName, true) != null;
            }
            catch (CultureNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// The service wrappers below resolve clsICommon through DependencyService on every call
        /// and return its answer unchanged, so an implementation must be registered for the running
        /// platform.
        /// </summary>
        public static bool Is_Call_Service_Started()
        {
            return DependencyService.Get<clsICommon>().Is_Call_Accessibility_Service_Started();
        }

        public static bool Is_AVS_Service_Started()
        {
            return DependencyService.Get<clsICommon>().Is_AVS_Service_Started();
        }

        public static bool Start_Call_Recorder_Service()
        {
            return DependencyService.Get<clsICommon>().Start_Call_Recorder_Service();
        }

        public static bool Stop_Call_Recorder_Service()
        {
            return DependencyService.Get<clsICommon>().Stop_Call_Recorder_Service();
        }

        public static bool Start_AV_Recorder_Service()
        {
            return DependencyService.Get<clsICommon>().Start_AV_Recorder_Service();
        }

        public static bool Stop_AV_Recorder_Service()
        {
            return DependencyService.Get<clsICommon>().Stop_AV_Recorder_Service();
        }

        public static Size Get_Size_From_Resolution_Text(string strResolution)
        {
            Size size = new Size();
            string[] resolution = strResolution.ToLower().Replace("w", string.Empty).Replace("h", string.Empty).Replace(" ", string.Empty).Split('x');

            if (resolution != null && resolution.Length == 2)
            {
                size.Width = Convert.ToDouble(resolution[0]);
                size.Height = Convert.ToDouble(resolution[1]);
            }

            return size;
        }

        /// <summary>
        /// Creates a new clock-seeded Random on each call; because Next excludes its upper bound,
        /// results range from int.MinValue to int.MaxValue - 1.
        /// </summary>
        public static int Get_Random_Number()
        {
            return new Random().Next(int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Puts a space before each uppercase letter and trims the leading one, so "AutoRecordAll"
        /// becomes "Auto Record All". Consecutive capitals are split as well: "MP4File" becomes "M
        /// P4 File".
        /// </summary>
        public static string Space_In_String(string strInput)
        {
            return string.Concat(strInput.Select(x => char.IsUpper(x) ? " " + x : x.ToString())).TrimStart(' ');
        }

        public static void Call_Number(string strNumber)
        {
            // Hands a tel: URI to the launcher so the dialer opens with the number; the task is
            // not awaited, so this returns before the dialer appears.
            Launcher.OpenAsync("tel:" + strNumber);
        }

        /// <summary>
        /// True if the folder already exists or after CreateDirectory runs. CreateDirectory also
        /// creates missing parent folders and reports failure by throwing rather than by returning
        /// null.
        /// </summary>
        private static bool Create_Folder(string strFolder)
        {
            bool blnCreated = Directory.Exists(strFolder);
            if (!blnCreated)
            {
                blnCreated = Directory.CreateDirectory(strFolder) != null;
            }

            return blnCreated;
        }

        /// <summary>
        /// Combines the base folder with the subfolder and creates it if missing; the default empty
        /// subfolder yields the base folder itself. Each call touches the file system.
        /// </summary>
        public static string Get_Data_Folder(string strSubFolder = "")
        {
            string folderPath = Path.Combine(Get_Base_Folder(), strSubFolder);
            Create_Folder(folderPath);

            return folderPath;
        }

        /// <summary>
        /// Uses the folder saved in BASE_APP_DATA_DIR while it exists. Otherwise it builds an
        /// AIORecorder folder inside the first external media directory of the Android context,
        /// creates it and saves the path to settings. If that folder already exists, settings are
        /// left untouched and the path is returned. If creation fails, a toast is shown and the
        /// path is still returned.
        /// </summary>
        public static string Get_Base_Folder()
        {
            string folderPath = string.Empty;
            // When the setting is unset, Directory.Exists returns false for null, so the default
            // location is built.
            if (Directory.Exists(clsSettings.BASE_APP_DATA_DIR))
            {
                folderPath = clsSettings.BASE_APP_DATA_DIR;
            }
            else
            {
                try
                {
                    // If GetExternalMediaDirs yields no entry, the null first argument makes
                    // Path.Combine throw ArgumentNullException, which the catch rethrows wrapped
                    // with the same message.
                    folderPath = Path.Combine(Android.App.Application.Context.GetExternalMediaDirs()?.FirstOrDefault()?.AbsolutePath, "AIORecorder");
                    if (!Directory.Exists(folderPath))
                    {
                        if (Create_Folder(folderPath))
                        {
                            clsSettings.BASE_APP_DATA_DIR = folderPath;
                        }
                        else
                        {
                            Toast_Message(Resource.MsgErCannotCreateFolder, true, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
            }
            return folderPath;
        }

        public static string Get_Contact_Name_By_No(string strNumber)
        {
            return DependencyService.Get<clsICommon>().Get_Contact_Name_By_No(strNumber);
        }

        public static void Open_Folder(string strFolderPath = "")
        {
            DependencyService.Get<clsICommon>().Open_Folder_In_FM(strFolderPath);
        }

        /// <summary>
        /// Returns true only when CALL_RECORD_CONTACT_TYPE equals Auto_Record_All_Calls; every
        /// other setting returns false whatever the contact name.
        /// </summary>
        public static bool Should_Record(string strContactName)
        {
            bool blnShouldRecord = false;

            if (clsSettings.CALL_RECORD_CONTACT_TYPE == (int)enRecordContactTypes.Auto_Record_All_Calls)
            {
                blnShouldRecord = true;
            }
            else if (clsSettings.CALL_RECORD_CONTACT_TYPE == (int)enRecordContactTypes.Manually_Record_On_Call && string.IsNullOrEmpty(strContactName))
            {
                blnShouldRecord = false;
            }

            return blnShouldRecord;
        }

        /// <summary>
        /// Full path for a new call recording: the calls subfolder, created if needed, plus a name
        /// from Get_Audio_File_Name. The audio, video and screen variants below follow the same
        /// pattern, each with its own subfolder and extension mapping.
        /// </summary>
        public static string Get_Call_Recorded_File_Full_Path(enFileFormat fileFormat, string strDefault = "")
        {
            return Path.Combine(Get_Data_Folder(CALLS_DEFAULT_FOLDER), Get_Audio_File_Name(fileFormat, strDefault));
        }

        public static string Get_Audio_File_Full_Path(enFileFormat fileFormat, string strDefault = "")
        {
            return Path.Combine(Get_Data_Folder(AUDIO_DEFAULT_FOLDER), Get_Audio_File_Name(fileFormat, strDefault));
        }

        public static string Get_Video_File_Full_Path(enFileFormat fileFormat, string strDefault = "")
        {
            return Path.Combine(Get_Data_Folder(VIDEO_DEFAULT_FOLDER), Get_Video_File_Name(fileFormat, strDefault));
        }

        public static string Get_Screen_File_Full_Path(enFileFormat fileFormat, string strDefault = "")
        {
            return Path.Combine(Get_Data_Folder(SCREEN_DEFAULT_FOLDER), Get_Screen_File_Name(fileFormat, strDefault));
        }

        /// <summary>
        /// Names take the form [prefix_]yyMMdd_HHmmss.ext, where the prefix is strDefault after
        /// Get_Valid_File_Name; for example, "Call: Home" with Mpeg4 becomes "CallHome_" +
        /// timestamp + ".mp4". Two requests within the same second that share a prefix get the same
        /// name.
        /// </summary>
        private static string Get_Screen_File_Name(enFileFormat fileFormat, string strDefault = "")
        {
            if (!string.IsNullOrEmpty(strDefault))
            {
                strDefault = Get_Valid_File_Name(strDefault);
                strDefault.Replace(" ", string.Empty);
                strDefault += "_";
            }

            return strDefault + Get_File_Name_By_Date_Time() + "." + Get_Video_File_Extension_From_File_Format(fileFormat);
        }

        private static string Get_Video_File_Name(enFileFormat fileFormat, string strDefault = "")
        {
            if (!string.IsNullOrEmpty(strDefault))
            {
                strDefault = Get_Valid_File_Name(strDefault);
                strDefault.Replace(" ", string.Empty);
                strDefault += "_";
            }

            return strDefault + Get_File_Name_By_Date_Time() + "." + Get_Video_File_Extension_From_File_Format(fileFormat);
        }

        private static string Get_Audio_File_Name(enFileFormat fileFormat, string strDefault = "")
        {
            if (!string.IsNullOrEmpty(strDefault))
            {
                strDefault = Get_Valid_File_Name(strDefault);
                strDefault.Replace(" ", string.Empty);
                strDefault += "_";
            }

            return strDefault + Get_File_Name_By_Date_Time() + "." + Get_Audio_File_Extension_From_File_Format(fileFormat);
        }

        /// <summary>
        /// Removes each of ~ # % &amp; * { } / : &lt; &gt; ? | " and - (the backslash in the
        /// pattern only escapes the tilde), then replaces every run of whitespace with
        /// strReplaceWith; with the default empty replacement, both are simply deleted.
        /// </summary>
        private static string Get_Valid_File_Name(string strFileName, string strReplaceWith = "")
        {
            Regex invalidRegex = new Regex("[\\~#%&*{}/:<>?|\"-]");
            string newFileName = invalidRegex.Replace(strFileName, strReplaceWith);

            return Regex.Replace(newFileName, @"\s+", strReplaceWith);
        }

        /// <summary>
        /// Screen height divided by width in the pixel values reported by MainDisplayInfo; a
        /// 1080x2340 screen gives about 2.17.
        /// </summary>
        public static double Current_H_To_W_Aspect_Ratio()
        {
            return DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Width;
        }

        /// <summary>
        /// Multiplies by the display density and rounds to the nearest int: at density 2.75, 16 dp
        /// gives 44 px. Math.Round sends midpoints to the even value, so 10 dp gives 27.5, reported
        /// as 28.
        /// </summary>
        public static int dp_to_px(int dp)
        {
            return (int)System.Math.Round(dp * DeviceDisplay.MainDisplayInfo.Density);
        }

        public static double px_to_dp(int px)
        {
            // Inverse of dp_to_px without rounding: 44 px at density 2.75 gives 16.0.
            return px / DeviceDisplay.MainDisplayInfo.Density;
        }

        /// <summary>
        /// Returns [x, y] of the point at angle degrees on a circle centred at (x, y). Angle 0 lies
        /// along +x and 90 along +y, so the angles run clockwise on a screen where y grows
        /// downward. With centre (100,100), radius 50 and angle 90, the result is about [100, 150].
        /// </summary>
        public static double[] Get_Point_On_A_Circle(double x, double y, double radius, double angle)
        {
            return new double[] { x + radius * System.Math.Cos(System.Math.PI * angle / 180), y + radius * System.Math.Sin(System.Math.PI * angle / 180) };
        }

        /// <summary>
        /// Maps a container format to an audio extension. Both AMR variants share amr, and Default,
        /// along with any value not listed, gives m4a.
        /// </summary>
        public static string Get_Audio_File_Extension_From_File_Format(enFileFormat fileFormat)
        {
            string audioFileExtension = "m4a";
            switch (fileFormat)
            {
                case enFileFormat.Aac_Adts:
                    audioFileExtension = "aac";
                    break;
                case enFileFormat.Amr_Nb:
                case enFileFormat.Amr_Wb:
                    audioFileExtension = "amr";
                    break;
                case enFileFormat.Mpeg2Ts:
                    audioFileExtension = "ts";
                    break;
                case enFileFormat.Mpeg4:
                    audioFileExtension = "m4a";
                    break;
                case enFileFormat.Ogg:
                    audioFileExtension = "ogg";
                    break;
                case enFileFormat.Three_Gpp:
                    audioFileExtension = "3gp";
                    break;
                case enFileFormat.Webm:
                    audioFileExtension = "webm";
                    break;
                case enFileFormat.Default:
                default:
                    audioFileExtension = "m4a";
                    break;
            }

            return audioFileExtension;
        }

        /// <summary>
        /// Maps a codec to an extension, where every AAC variant and Default give aac; codecs not
        /// listed keep the initial aac.
        /// </summary>
        public static string Get_Audio_File_Extension_From_Codec(enAudioCodec codec)
        {
            string strExtension = "aac";
            switch (codec)
            {
                case enAudioCodec.Default:
                case enAudioCodec.Aac:
                case enAudioCodec.He_Aac:
                case enAudioCodec.Aac_Eld:
                    strExtension = "aac";
                    break;
                case enAudioCodec.Amr_Nb:
                case enAudioCodec.Amr_Wb:
                    strExtension = "amr";
                    break;
                case enAudioCodec.Opus:
                    strExtension = "opus";
                    break;
                case enAudioCodec.Vorbis:
                    strExtension = "ogg";
                    break;
                default:
                    break;
            }

            return strExtension;
        }

        /// <summary>
        /// Formats without a video entry, such as Aac_Adts, the AMR variants, Mpeg4 and Default,
        /// fall back to mp4.
        /// </summary>
        private static string Get_Video_File_Extension_From_File_Format(enFileFormat fileFormat)
        {
            string videoFileExtension = "mp4";
            switch (fileFormat)
            {
                case enFileFormat.Mpeg2Ts:
                    videoFileExtension = "ts";
                    break;
                case enFileFormat.Ogg:
                    videoFileExtension = "ogg";
                    break;
                case enFileFormat.Three_Gpp:
                    videoFileExtension = "3gp";
                    break;
                case enFileFormat.Webm:
                    videoFileExtension = "webm";
                    break;
                default:
                    videoFileExtension = "mp4";
                    break;
            }

            return videoFileExtension;
        }

        /// <summary>
        /// Local time to the second: a two-digit year, month and day, an underscore, then 24-hour
        /// hours, minutes and seconds.
        /// </summary>
        private static string Get_File_Name_By_Date_Time()
        {
            return DateTime.Now.ToString("yyMMdd_HHmmss");
        }

        /// <summary>
        /// Formats a byte count in binary units, where 1 KB is 1024 bytes, with two decimals: 1536
        /// gives "1.50 KB" and 1000 gives "1000 bytes". Counts of 1024 TB and above fall through to
        /// a plain byte count, and the decimal separator follows the current culture.
        /// </summary>
        public static string Get_File_Size(double dblLengthBytes)
        {
            string strFileSize;
            if (dblLengthBytes < 1024d)
            {
                strFileSize = string.Format("{0} bytes", dblLengthBytes);
            }
            else if (dblLengthBytes < 1048576d)
            {
                strFileSize = string.Format("{0:0.00} KB", dblLengthBytes / 1024d);
            }
            else if (dblLengthBytes < 1073741824d)
            {
                strFileSize = string.Format("{0:0.00} MB", dblLengthBytes / 1048576d);
            }
            else if (dblLengthBytes < 1099511627776d)
            {
                strFileSize = string.Format("{0:0.00} GB", dblLengthBytes / 1073741824d);
            }
            else if (dblLengthBytes < 1125899906842624d)
            {
                strFileSize = string.Format("{0:0.00} TB", dblLengthBytes / 1099511627776d);
            }
            else
            {
                strFileSize = string.Format("{0} bytes", dblLengthBytes);
            }

            return strFileSize;
        }

        /// <summary>
        /// Shows the message as a platform toast and/or appends it to the log from
        /// Get_Log_File_Path on a thread-pool task, so this returns before the write finishes. A
        /// non-empty strStackTrace is appended to the text and marks the entry as an error;
        /// otherwise it is logged as info. When logging, strStackTrace must not be null, because
        /// its Length is read.
        /// </summary>
        public static void Toast_Message(string strMessage, bool blnShowMsg = true, bool blnLogMsg = false, bool blnShowShort = true, string strStackTrace = "")
        {
            if (blnShowMsg)
            {
                DependencyService.Get<clsICommon>().Toast_Message(strMessage, blnShowShort, false);
            }

            if (blnLogMsg)
            {
                Task.Run(() =>
                {
                    new clsLog().Log_To_File_Async(Get_Log_File_Path(), strMessage + strStackTrace, strStackTrace.Length > 0 ? clsLog.enLogHeader.enLogError : clsLog.enLogHeader.enLogInfo, true);
                });
            }
        }

        /// <summary>
        /// Composes a mail to the support address with the current and rotated logs attached if
        /// they exist, and hands it to the device mail app. Any exception, such as email not being
        /// supported on the device, is toasted and logged together with its stack trace.
        /// </summary>
        public static async void Send_Support_Email(string strLogFile, string strOldLogFile)
        {
            try
            {
                var message = new EmailMessage
                {
                    To = { clsResources.Current.AppSupportEmail },
                    Subject = Resource.MsgAppSupport,
                    Body = Resource.MsgDefaultSupportText
                };

                if (File.Exists(strLogFile))
                {
                    message.Attachments.Add(new EmailAttachment(strLogFile));
                }
                if (File.Exists(strOldLogFile))
                {
                    message.Attachments.Add(new EmailAttachment(strOldLogFile));
                }
                await Email.ComposeAsync(message);
            }
            catch (Exception ex)
            {
                Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Empties the file when it exists; a missing file is not created.
        /// </summary>
        public static void Clear_File(string strLogFilePath)
        {
            if (File.Exists(strLogFilePath))
            {
                File.WriteAllText(strLogFilePath, string.Empty);
            }
        }

        /// <summary>
        /// Both logs live in the app cache directory, and clsLog rotates aior.log into
        /// aior.old.log.
        /// </summary>
        public static string Get_Log_File_Path(bool oldFile = false)
        {
            return Path.Combine(FileSystem.CacheDirectory, oldFile ? "aior.old.log" : "aior.log");
        }
    }
}
