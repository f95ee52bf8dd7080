/*
 * Gives the shared cross-platform code its Android implementation of device services, registered
 * with the Xamarin.Forms DependencyService. It covers audio routing and volume, camera lookup
 * through Camera2, runtime and overlay permission requests, the recording notification, file and
 * folder launching, contact lookup and a dialog that can be awaited. Results of the activities it
 * starts come back through the current activity, and the request-code constants identify each one.
 * The notification receiver and its registration flag are static, so every instance shares them.
 * The recording services are reached only through their static instances and flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Hardware.Camera2;
using Android.Media;
using Android.Media.Projection;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Util;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Xamarin.Essentials;
using AIORecorder.Enums;
using Java.Util;
using System.Threading.Tasks;
using PortableStorage.Droid;
using PortableStorage;
using AIORecorder.Models;
using AIORecorder.ResX;
using AIORecorder.Droid.Services;
using AIORecorder.Helpers;

[assembly: Dependency(typeof(AIORecorder.Droid.Helpers.clsCommon))]
namespace AIORecorder.Droid.Helpers
{
    /// <summary>
    /// Resolved through DependencyService, so callers reach it through the common interface rather
    /// than by constructing it directly.
    /// </summary>
    public class clsCommon : Interfaces.clsICommon
    {
        #region Constants

        /// <summary>
        /// Request codes passed to StartActivityForResult, or to the folder picker, so the
        /// activity's result handler can tell which request returned. They must stay distinct from
        /// each other and from the RecordingType values used as permission request codes.
        /// </summary>
        public static int ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE = 60768;
        public static int REQUEST_MEDIA_PROJECTION = 60769;
        public static int REQUEST_CALL_ACCESSIBILITY_SERVICE = 60770;
        public static int CHOOSE_FOLDER_REQUEST_CODE = 60771;

        #endregion REQUEST Numbers
        /// <summary>
        /// Only wired headsets and wired headphones count, so a Bluetooth headset leaves the result
        /// false. The loop stops at the first match.
        /// </summary>
        private bool Is_Headphones_Plugged()
        {
            AudioDeviceInfo[] audioDevices = ((AudioManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.AudioService)).GetDevices(GetDevicesTargets.All);
            bool blnHeadphonesPlugged = false;
            foreach (AudioDeviceInfo deviceInfo in audioDevices)
            {
                if (deviceInfo.Type == AudioDeviceType.WiredHeadset || deviceInfo.Type == AudioDeviceType.WiredHeadphones)
                {
                    blnHeadphonesPlugged = true;
                    break;
                }
            }
            return blnHeadphonesPlugged;
        }
        /// <summary>
        /// The store app is probed by package name. GetPackageInfo throws when that package is not
        /// installed, and the catch block then opens the store's web URL from the resources
        /// instead.
        /// </summary>
        public void Rate_App()
        {
            Context context = Android.App.Application.Context;
            // The null-conditional only protects this concatenation. The try block still
            // dereferences context.
            string strMarketUrl = "market://details?id=" + context?.PackageName;
            try
            {
                PackageInfo pkgMarket = context.PackageManager.GetPackageInfo("com.android.vending", PackageInfoFlags.Activities);
                Intent goToMarket = new Intent(Intent.ActionView, Android.Net.Uri.Parse(strMarketUrl));
                // NewTask is required because the activity is started from the application context
                // rather than from an activity.
                goToMarket.SetFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                context.StartActivity(goToMarket);
            }
            catch (System.Exception ex)
            {
                string marketUrl = clsResources.Current.PlayStoreUrl + "?id=" + Xamarin.Essentials.AppInfo.PackageName;
                Intent goToMarket = new Intent(Intent.ActionView, Android.Net.Uri.Parse(marketUrl));
                goToMarket.AddFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                context.StartActivity(goToMarket);
            }
        }
        /// <summary>
        /// Returns true or throws. File.Move without an overwrite flag throws if a file with the
        /// same name already exists in Downloads.
        /// </summary>
        public bool Move_File_To_Download_Folder(string strSrcFilePath)
        {
            string strDestFilePath = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath, Path.GetFileName(strSrcFilePath));
            File.Move(strSrcFilePath, strDestFilePath);
            return true;
        }
        /// <summary>
        /// Reads the whole source file into memory and writes it under its own name into the folder
        /// that the SAF tree Uri grants access to. The source file is left where it is.
        /// </summary>
        public bool Move_File_To_Folder(string strSrcFilePath, System.Uri destUri)
        {
            StorageRoot destFolder = SafStorgeProvider.CreateStorage(MainApplication.CurrentActivity, destUri);
            string fileName = Path.GetFileName(strSrcFilePath);
            destFolder.WriteAllBytes(fileName, File.ReadAllBytes(strSrcFilePath));
            return true;
        }
        /// <summary>
        /// Opens the system folder picker. The chosen folder comes back asynchronously in the
        /// activity result tagged with CHOOSE_FOLDER_REQUEST_CODE, not as a return value here.
        /// </summary>
        public void Choose_Folder()
        {
            SafStorageHelper.BrowserFolder(MainApplication.CurrentActivity, CHOOSE_FOLDER_REQUEST_CODE);
        }
        /// <summary>
        /// Does nothing when the recorder service has no live instance.
        /// </summary>
        public void Set_Record_Image_Alpha()
        {
            if (AVRecorderService.AVServiceInstance != null)
                AVRecorderService.AVServiceInstance.Set_Record_Image_Alpha();
        }
        public bool Is_Call_Accessibility_Service_Started()
        {
            return AIORAccessibilityService.IsServiceStarted;
        }

        public bool Is_AVS_Service_Started()
        {
            return AVRecorderService.IsServiceStarted;
        }
        /// <summary>
        /// An accessibility service cannot be switched on by code. On Android 6.0 and later, when
        /// the service flag is unset and the permission check reports denied, the user is asked on
        /// the UI thread and then sent to the accessibility settings screen. The method returns
        /// before the user answers.
        /// </summary>
        public bool Start_Call_Recorder_Service()
        {
            bool blnStarted = false;
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (!AIORAccessibilityService.IsServiceStarted && ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.BindAccessibilityService) == Android.Content.PM.Permission.Denied)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool blnReply = await clsGeneral.Message_Box_Await(AppInfo.Name, AppResource.MsgQnEnableCallSvc, clsGeneral.MessageType.Question, clsGeneral.MessageButtons.YesNo, AppResource.Yes, AppResource.No);
                        if (blnReply)
                        {
                            var intent = new Intent(Android.Provider.Settings.ActionAccessibilitySettings);
                            clsGeneralDroid.Get_Current_Activity().StartActivityForResult(intent, REQUEST_CALL_ACCESSIBILITY_SERVICE);
                        }
                    });
                }
            }
            return blnStarted;
        }
        /// <summary>
        /// Returns false only when there is no running service instance. Otherwise it returns true
        /// at once, while the confirmation dialog and the trip to the settings screen happen later
        /// on the UI thread.
        /// </summary>
        public bool Stop_Call_Recorder_Service()
        {
            if (AIORAccessibilityService.ServiceInstance == null)
            {
                return false;
            }
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool blnReply = await clsGeneral.Message_Box_Await(AppInfo.Name, AppResource.MsgQnDisableCallSvc, clsGeneral.MessageType.Question, clsGeneral.MessageButtons.YesNo, AppResource.Yes, AppResource.No);
                    if (blnReply)
                    {
                        var intent = new Intent(Android.Provider.Settings.ActionAccessibilitySettings);
                        clsGeneralDroid.Get_Current_Activity().StartActivityForResult(intent, REQUEST_CALL_ACCESSIBILITY_SERVICE);
                    }
                });
            }
            return true;
        }
        /// <summary>
        /// Starts or stops the service with an explicit Intent aimed at the service class. Both
        /// methods report true without checking the outcome.
        /// </summary>
        public bool Start_AV_Recorder_Service()
        {
            var intent = new Intent(Android.App.Application.Context, typeof(AVRecorderService));
            Android.App.Application.Context.StartService(intent);
            return true;
        }
        public bool Stop_AV_Recorder_Service()
        {
            var intent = new Intent(Android.App.Application.Context, typeof(AVRecorderService));
            Android.App.Application.Context.StopService(intent);
            return true;
        }
        /// <summary>
        /// Toggles a stream between maximum volume and a saved level. The caller passes back
        /// whatever the previous call returned. For example, with a current volume of 5 and a
        /// maximum of 15, passing 0 sets 15 and returns 5, and passing 5 next restores 5 and
        /// returns 0. Flags 0 means no volume UI is shown.
        /// </summary>
        public int Change_Device_Stream_Volume(int intPrevVolume, Android.Media.Stream audioStream = Android.Media.Stream.VoiceCall)
        {
            var audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
            // A zero argument means nothing is saved yet, so this branch captures the level and
            // raises the volume. Because of this, a stream whose real saved level was 0 cannot be
            // restored.
            if (intPrevVolume == 0)
            {
                intPrevVolume = audioManager.GetStreamVolume(audioStream);
                int maxvol = audioManager.GetStreamMaxVolume(audioStream);
                audioManager.SetStreamVolume(audioStream, maxvol, 0);
            }
            else
            {
                audioManager.SetStreamVolume(audioStream, intPrevVolume, 0);
                intPrevVolume = 0;
            }
            return intPrevVolume;
        }
        /// <summary>
        /// The default argument of false unmutes the microphone.
        /// </summary>
        public void Mute_Microphone(bool blnMute = false)
        {
            var audio = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
            audio.MicrophoneMute = blnMute;
        }
        /// <summary>
        /// Only the false case changes anything. It resets the mode to Normal, turns on Bluetooth
        /// SCO routing and then switches to InCall mode, so call audio goes to a Bluetooth headset
        /// rather than the speaker.
        /// </summary>
        public void Set_Speaker_Enabled(bool blnEnable)
        {
            if (!blnEnable)
            {
                var audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
                audioManager.Mode = Mode.Normal;
                audioManager.BluetoothScoOn = true;
                audioManager.StartBluetoothSco();
                audioManager.Mode = Mode.InCall;
            }
        }
        /// <summary>
        /// The diagonal comes from Pythagoras over the pixel counts divided by their dpi. For
        /// example, 1080/400 = 2.7 in and 1920/400 = 4.8 in give sqrt(7.29 + 23.04) ≈ 5.51 in. The
        /// int/float division is done in float, so fractions are kept.
        /// </summary>
        public double Get_Screen_Size_In_Inches()
        {
            DisplayMetrics dm = clsGeneralDroid.Get_Current_Activity().Resources.DisplayMetrics;
            double x = System.Math.Pow(dm.WidthPixels / dm.Xdpi, 2);
            double y = System.Math.Pow(dm.HeightPixels / dm.Ydpi, 2);
            return System.Math.Sqrt(x + y);
        }
        /// <summary>
        /// On Android 8.0 and later the Secure.AndroidId value is scoped to the app signing key and
        /// the user, so other apps see a different value.
        /// </summary>
        public string Get_Device_ID()
        {
            return Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }
        public void Toast_Message(string strMessage, bool blnShort = true, bool blnShowInMiddle = false)
        {
            // A toast must be created on a thread with a looper, so the work is marshalled to the
            // main thread. Callers may therefore call this from background threads.
            Device.BeginInvokeOnMainThread(() =>
            {
                var toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, strMessage, blnShort ? Android.Widget.ToastLength.Short : Android.Widget.ToastLength.Long);
                if (blnShowInMiddle)
                {
                    toast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
                }
                toast.Show();
            });
        }

        /// <summary>
        /// Checks the enabled services reported by the system, so a service that is enabled but not
        /// yet bound still counts. The match is a case-insensitive substring test against a fixed
        /// service-id fragment.
        /// </summary>
        public bool Is_Accessibility_Service_Active()
        {
            var accessibilityManager = (Android.Views.Accessibility.AccessibilityManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.AccessibilityService);
            bool blnActive = false;
            if (accessibilityManager != null)
            {
                foreach (var service in accessibilityManager.GetEnabledAccessibilityServiceList(Android.AccessibilityServices.FeedbackFlags.AllMask))
                {
                    var strServiceId = service.Id;
                    if (strServiceId.Contains("in.mirenor.aior.accessibility.callrecorder", StringComparison.OrdinalIgnoreCase))
                    {
                        blnActive = true;
                    }
                }
            }
            return blnActive;
        }
        /// <summary>
        /// Prefers a camera with the requested facing that also has a flash. Without one, it
        /// returns the last matching id, and without any match it returns -1. For example, ids "1"
        /// and "3", both front-facing and without flash, give 3. Convert.ToInt32 throws for a
        /// non-numeric camera id.
        /// </summary>
        public int Get_Camera_Id(LensFacing lensFacing)
        {
            int returnCameraId = -1;
            CameraManager cameraManager = (CameraManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.CameraService);
            string[] cameraIds = cameraManager.GetCameraIdList();
            for (int i = 0; i < cameraIds.Length; i++)
            {
                CameraCharacteristics cc = cameraManager.GetCameraCharacteristics(cameraIds[i]);
                if ((int)cc.Get(CameraCharacteristics.LensFacing) == (int)lensFacing)
                {
                    returnCameraId = System.Convert.ToInt32(cameraIds[i]);
                    if (Has_Flash(cc))
                    {
                        return returnCameraId;
                    }
                }
            }
            return returnCameraId;
        }
        private bool Has_Flash(CameraCharacteristics characteristics)
        {
            // The characteristic comes back as a boxed Java Boolean, hence the cast and
            // BooleanValue.
            return ((Java.Lang.Boolean)characteristics.Get(CameraCharacteristics.FlashInfoAvailable)).BooleanValue();
        }
        /// <summary>
        /// Any failure, such as an invalid id or no current activity, is swallowed and reported as
        /// not front-facing.
        /// </summary>
        public bool Is_Front_Facing_Camera(int intCameraId)
        {
            try
            {
                int intFrontFacingId = (int)LensFacing.Front;
                CameraManager manager = (CameraManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.CameraService);
                CameraCharacteristics characteristics = manager.GetCameraCharacteristics(intCameraId.ToString());
                int lensFacing = (int)characteristics.Get(CameraCharacteristics.LensFacing);
                if (lensFacing == intFrontFacingId)
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
            }
            return false;
        }
        public int Get_Camera_Orientation(int intCameraId)
        {
            CameraManager manager = (CameraManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.CameraService);
            CameraCharacteristics cc = manager.GetCameraCharacteristics(intCameraId.ToString());
            // Camera2 reports the sensor orientation as a clockwise rotation of 0, 90, 180 or 270
            // degrees.
            return (int)cc.Get(CameraCharacteristics.SensorOrientation);
        }
        public List<string> Get_Camera_Ids()
        {
            CameraManager manager = (CameraManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.CameraService);
            return manager.GetCameraIdList().ToList();
        }
        /// <summary>
        /// The three lists are created fresh on each call and filled in the order of the system
        /// camera list.
        /// </summary>
        public void Get_Cam_Ids_Facing(out List<string> rearCamIds, out List<string> frontCamIds, out List<string> externalCamIds)
        {
            rearCamIds = new List<string>();
            frontCamIds = new List<string>();
            externalCamIds = new List<string>();
            List<string> allCamIds = Get_Camera_Ids();
            CameraManager manager = (CameraManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.CameraService);
            foreach (var camId in allCamIds)
            {
                CameraCharacteristics cc = manager.GetCameraCharacteristics(camId);
                int lensFacing = (int)cc.Get(CameraCharacteristics.LensFacing);
                if (lensFacing == (int)LensFacing.Back)
                {
                    rearCamIds.Add(camId);
                }
                else if (lensFacing == (int)LensFacing.Front)
                {
                    frontCamIds.Add(camId);
                }
                else if (lensFacing == (int)LensFacing.External)
                {
                    frontCamIds.Add(camId);
                }
            }
        }
        /// <summary>
        /// Swaps facing direction. Because errors in Is_Front_Facing_Camera read as false, an
        /// unknown id flips to the front camera. The result is -1 when no camera faces the other
        /// way.
        /// </summary>
        public int Get_Flipped_Camera_Id(int intCameraId)
        {
            if (Is_Front_Facing_Camera(intCameraId))
            {
                intCameraId = Get_Camera_Id(LensFacing.Back);
            }
            else
            {
                intCameraId = Get_Camera_Id(LensFacing.Front);
            }
            return intCameraId;
        }
        /// <summary>
        /// Takes the first size, in the order the camera map lists them, that fits within
        /// 1920x1080. For example, a list of 4032x3024, 1920x1080, 1280x720 yields 1920x1080. If
        /// none fits, the 480x720 default is kept.
        /// </summary>
        public Xamarin.Forms.Size Get_Camera_Default_Size(int intCameraId)
        {
            Xamarin.Forms.Size defaultSize = new Xamarin.Forms.Size(480.0, 720.0);
            Android.Util.Size[] supportedSizes = Get_Supported_Video_Sizes(intCameraId.ToString());
            foreach (var supportedSize in supportedSizes)
            {
                if (supportedSize.Width <= 1920 && supportedSize.Height <= 1080)
                {
                    defaultSize.Width = supportedSize.Width;
                    defaultSize.Height = supportedSize.Height;
                    break;
                }
            }
            return defaultSize;
        }
        /// <summary>
        /// Reads the output sizes for the Jpeg format from the camera's stream configuration map.
        /// </summary>
        public Android.Util.Size[] Get_Supported_Video_Sizes(string cameraId)
        {
            CameraManager manager = (CameraManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.CameraService);
            CameraCharacteristics cc = manager.GetCameraCharacteristics(cameraId);
            var map = (Android.Hardware.Camera2.Params.StreamConfigurationMap)cc.Get(CameraCharacteristics.ScalerStreamConfigurationMap);
            Android.Util.Size[] sizes = null;
            if (cc != null)
            {
                sizes = ((Android.Hardware.Camera2.Params.StreamConfigurationMap)cc.Get(CameraCharacteristics.ScalerStreamConfigurationMap)).GetOutputSizes((int)Android.Graphics.ImageFormatType.Jpeg);
            }
            return sizes;
        }
        /// <summary>
        /// The screen-capture consent is requested only once per process. After the result result
        /// code and intent are stored on the recorder service, later calls do nothing.
        /// </summary>
        public void Media_Projection_Permission_Request()
        {
            if (AVRecorderService._screenRecorderPermissionIntent == null)
            {
                MediaProjectionManager manager = (MediaProjectionManager)clsGeneralDroid.Get_Current_Activity().GetSystemService(Context.MediaProjectionService);
                clsGeneralDroid.Get_Current_Activity().StartActivityForResult(manager.CreateScreenCaptureIntent(), REQUEST_MEDIA_PROJECTION);
                // Unsubscribing before subscribing keeps repeated calls from stacking handlers,
                // each of which would store the result again.
                MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION);
                MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION, (msg, values) =>
                {
                    // values[1] is read as the result code and values[2] as the data Intent. A
                    // wrong shape or type is swallowed, which leaves the stored intent null so the
                    // next call asks again.
                    if (msg == "Success")
                    {
                        try
                        {
                            AVRecorderService._screenRecorderPermissionResult = (int)values[1];
                            AVRecorderService._screenRecorderPermissionIntent = (Intent)values[2];
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }, null);
            }
        }
        /// <summary>
        /// Returns true only when every listed permission is already granted, and an empty list
        /// also gives true. Otherwise it asks only for the missing ones, using the recording type's
        /// numeric value as the request code, and returns false. The answer arrives later in the
        /// permission callback, so the caller must check again.
        /// </summary>
        private bool Check_And_Request_Permissions(RecordingType enRecordingType, string[] strPermissions)
        {
            bool blnReturn = true;
            List<string> permissionRequestedList = new List<string>();
            foreach (string permission in strPermissions)
            {
                if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, permission) != Android.Content.PM.Permission.Granted)
                {
                    permissionRequestedList.Add(permission);
                }
            }
            if (permissionRequestedList.Count > 0)
            {
                ActivityCompat.RequestPermissions(MainApplication.CurrentActivity, permissionRequestedList.ToArray(), (int)enRecordingType);
                blnReturn = false;
            }
            return blnReturn;
        }
        /// <summary>
        /// This first step covers contacts and storage. Each recording-type check below runs its
        /// own permissions only after this one returns true, so at most one system prompt is raised
        /// per call.
        /// </summary>
        public bool Check_Common_Permissions(RecordingType enRecordingType)
        {
            var reqPermissions = new[] {
                Android.Manifest.Permission.ReadContacts,
                Android.Manifest.Permission.WriteExternalStorage,
                Android.Manifest.Permission.ReadExternalStorage,
            };
            return Check_And_Request_Permissions(enRecordingType, reqPermissions);
        }
        /// <summary>
        /// Runs in three stages: common permissions, then contacts and microphone, then overlay
        /// permission through the settings screen. A false result means a prompt or a settings
        /// screen is now open.
        /// </summary>
        public bool Check_Call_Recording_Permissions()
        {
            bool blnReturn = false;
            string[] strActualPermissions = new string[] { Android.Manifest.Permission.ReadContacts, Android.Manifest.Permission.RecordAudio };
            if (this.Check_Common_Permissions(RecordingType.CallRecorder))
            {
                blnReturn = Check_And_Request_Permissions(RecordingType.CallRecorder, strActualPermissions);
                // Drawing over other apps is not a runtime permission. It must be granted on the
                // system settings page for this package, and its result comes back tagged with
                // ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE.
                if (blnReturn && !Android.Provider.Settings.CanDrawOverlays(MainApplication.CurrentActivity))
                {
                    Intent myIntent = new Intent(Android.Provider.Settings.ActionManageOverlayPermission, Android.Net.Uri.Parse("package:" + AppInfo.PackageName));
                    clsGeneralDroid.Get_Current_Activity().StartActivityForResult(myIntent, ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE);
                    blnReturn = false;
                }
            }
            return blnReturn;
        }
        /// <summary>
        /// Checks common permissions first, then the microphone.
        /// </summary>
        public bool Check_Audio_Recording_Permissions()
        {
            bool blnReturn = this.Check_Common_Permissions(RecordingType.AudioRecorder);
            if (blnReturn)
            {
                string[] strPermissions = new string[] { Android.Manifest.Permission.RecordAudio };
                blnReturn = Check_And_Request_Permissions(RecordingType.VideoRecorder, strPermissions);
            }
            return blnReturn;
        }
        /// <summary>
        /// Checks common permissions first, then camera and microphone together, so one prompt can
        /// cover both.
        /// </summary>
        public bool Check_Video_Recording_Permissions()
        {
            bool blnReturn = this.Check_Common_Permissions(RecordingType.VideoRecorder);
            if (blnReturn)
            {
                string[] strPermissions = new string[] {
                Android.Manifest.Permission.Camera,
                Android.Manifest.Permission.RecordAudio
                };
                blnReturn = Check_And_Request_Permissions(RecordingType.VideoRecorder, strPermissions);
            }
            return blnReturn;
        }
        /// <summary>
        /// Unlike the video check, this adds the overlay settings step, which is needed for
        /// on-screen controls while capturing.
        /// </summary>
        public bool Check_Screen_Recording_Permissions()
        {
            bool blnReturn = Check_Common_Permissions(RecordingType.ScreenRecorder);

            if (blnReturn)
            {
                string[] strPermissions = new string[] {
                Android.Manifest.Permission.Camera,
                Android.Manifest.Permission.RecordAudio
                };
                blnReturn = Check_And_Request_Permissions(RecordingType.VideoRecorder, strPermissions);
            }
            if (blnReturn && !Android.Provider.Settings.CanDrawOverlays(MainApplication.CurrentActivity))
            {
                Intent myIntent = new Intent(Android.Provider.Settings.ActionManageOverlayPermission, Android.Net.Uri.Parse("package:" + Xamarin.Essentials.AppInfo.PackageName));
                clsGeneralDroid.Get_Current_Activity().StartActivityForResult(myIntent, ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE);
                blnReturn = false;
            }
            return blnReturn;
        }
        /// <summary>
        /// Shared by all instances. One receiver object is reused for every notification, and the
        /// flag tracks whether it is registered, because unregistering a receiver that is not
        /// registered throws.
        /// </summary>
        static clsNotificationActions _customReceiver = null;
        static bool _blnReceiverRegistered = false;
        /// <summary>
        /// Posts the notification only when notifications are enabled in settings or the caller
        /// forces it. A null result from Prepare_Notification, meaning it failed, is skipped.
        /// Reusing the same id replaces the earlier notification.
        /// </summary>
        public void Show_Notification(string channelId, int intNtfId, string strNtfTitle, string strNtfText, int intNtfSmallIcon, bool blnShowForcefully, string strType, bool blnCallServiceStarted, bool blnAVSServiceStarted, AIORecorder.Enums.RecordingType currentlyRecording, AIORecorder.Enums.enRecordingState recordingState, Context context)
        {
            try
            {
                if (clsSettings.SHOW_NOTIFICATIONS || blnShowForcefully)
                {
                    NotificationManager manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
                    Notification notification = Prepare_Notification(channelId, strNtfTitle, strNtfText, intNtfSmallIcon, blnShowForcefully, strType, blnCallServiceStarted, blnAVSServiceStarted, currentlyRecording, recordingState, context);
                    if (notification != null)
                    {
                        manager.Notify(intNtfId, notification);
                    }
                }
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds the notification and, as a side effect, re-registers the shared receiver for
        /// exactly the actions the notification offers. The three branches are: call-recorder tool
        /// action, record controls, or no actions with the receiver unregistered. Errors are shown
        /// in a toast, and null is returned.
        /// </summary>
        public Android.App.Notification Prepare_Notification(string channelId, string notificationTitle, string notificationText, int notificationSmallIcon, bool blnShowForcefully, string strType, bool blnCallServiceStarted, bool blnAVSServiceStarted, AIORecorder.Enums.RecordingType currentlyRecording, AIORecorder.Enums.enRecordingState recordingState, Context context)
        {
            Notification notification = null;
            try
            {
                NotificationManager manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
                if (context == null)
                {
                    context = Android.App.Application.Context;
                }
                context = Android.App.Application.Context;
                // Tapping the notification body opens MainActivity.
                PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, new Intent(context, typeof(MainActivity)), 0);
                AndroidX.Core.App.NotificationCompat.Builder builder = null;
                // Android 8.0 and later need a channel. Creating one with an existing id does not
                // duplicate it, so calling this on every build is harmless. The channel id doubles
                // as its visible name, and Min importance keeps it silent and collapsed.
                if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.NMr1)
                {
                    NotificationChannel notificationChannel = new NotificationChannel(channelId, channelId, Android.App.NotificationImportance.Min);
                    manager.CreateNotificationChannel(notificationChannel);
                    builder = new AndroidX.Core.App.NotificationCompat.Builder(context, notificationChannel.Id);
                }
                else
                {
                    builder = new AndroidX.Core.App.NotificationCompat.Builder(context);
                }
                builder.SetSmallIcon(notificationSmallIcon);
                builder.SetContentTitle(notificationTitle);
                builder.SetContentText(notificationText);
                builder.SetContentIntent(pendingIntent);
                // Ongoing keeps the user from swiping the notification away.
                builder.SetOngoing(true);
                builder.SetAutoCancel(true);
                if (_customReceiver == null)
                {
                    _customReceiver = new clsNotificationActions();
                }

                // The tool action is used only while the call service runs and no audio, video or
                // screen recording is active.
                if (blnCallServiceStarted && currentlyRecording != RecordingType.AudioRecorder && currentlyRecording != RecordingType.VideoRecorder && currentlyRecording != RecordingType.ScreenRecorder)
                {
                    var toolIntent = new Intent()
                            .SetAction("SHOW_CR_TOOL");
                    // All actions share request code 0 with UpdateCurrent. They stay separate
                    // PendingIntents because Intent matching includes the action string.
                    PendingIntent toolPendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, 0, toolIntent, PendingIntentFlags.UpdateCurrent);
                    AndroidX.Core.App.NotificationCompat.Action toolAction = new AndroidX.Core.App.NotificationCompat.Action(Resource.Drawable.ntf_aior_tool96, AppResource.ShowCRTool, toolPendingIntent);
                    builder.AddAction(toolAction);

                    //Registering Receiver
                    IntentFilter filter = new();
                    filter.AddAction("SHOW_CR_TOOL");
                    // The receiver is removed before it is registered again, so its filter is
                    // replaced rather than registered twice.
                    if (_blnReceiverRegistered)
                    {
                        Android.App.Application.Context.UnregisterReceiver(_customReceiver);
                        _blnReceiverRegistered = false;
                    }
                    Android.App.Application.Context.RegisterReceiver(_customReceiver, filter);
                    _blnReceiverRegistered = true;
                }
                else if (blnAVSServiceStarted && recordingState != AIORecorder.Enums.enRecordingState.Record_Stopped
                    && (currentlyRecording == RecordingType.AudioRecorder || currentlyRecording == RecordingType.VideoRecorder || currentlyRecording == RecordingType.ScreenRecorder))
                {
                    var stopIntent = new Intent()
                    .SetAction("STOP_RECORD");
                    PendingIntent stopPendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, 0, stopIntent, PendingIntentFlags.UpdateCurrent);
                    AndroidX.Core.App.NotificationCompat.Action stopAction = new AndroidX.Core.App.NotificationCompat.Action(Resource.Drawable.ntf_aior_stop96, AppResource.Stop, stopPendingIntent);
                    builder.AddAction(stopAction);

                    //pause/resume
                    int intResourceId;
                    string strActionId;
                    string strLabel;
                    // The middle button reflects the current state. A paused recording offers
                    // resume, anything else offers pause, and only the offered action is added to
                    // the filter.
                    if (recordingState == AIORecorder.Enums.enRecordingState.Record_Paused)
                    {
                        intResourceId = Resource.Drawable.ntf_aior_resume96;
                        strActionId = "RESUME_RECORD";
                        strLabel = AppResource.Resume;
                    }
                    else
                    {
                        intResourceId = Resource.Drawable.ntf_aior_pause96;
                        strActionId = "PAUSE_RECORD";
                        strLabel = AppResource.Pause;
                    }
                    var pauseResIntent = new Intent()
                            .SetAction(strActionId);
                    PendingIntent pauseResPendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, 0, pauseResIntent, PendingIntentFlags.UpdateCurrent);
                    AndroidX.Core.App.NotificationCompat.Action pauseResAction = new AndroidX.Core.App.NotificationCompat.Action(intResourceId, strLabel, pauseResPendingIntent);
                    builder.AddAction(pauseResAction);

                    //Registering Receiver
                    IntentFilter filter = new();
                    filter.AddAction("STOP_RECORD");
                    filter.AddAction(strActionId);

                    // Only screen recordings get the camera action, and its action string is added
                    // to the same filter.
                    if (currentlyRecording == RecordingType.ScreenRecorder)
                    {
                        var cameraIntent = new Intent()
                            .SetAction("SHOW_CAMERA");
                        PendingIntent cameraPendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, 0, cameraIntent, PendingIntentFlags.UpdateCurrent);
                        AndroidX.Core.App.NotificationCompat.Action cameraAction = new AndroidX.Core.App.NotificationCompat.Action(Resource.Drawable.ntf_aior_camera96, AppResource.Camera, cameraPendingIntent);
                        builder.AddAction(cameraAction);

                        filter.AddAction("SHOW_CAMERA");
                    }

                    if (_blnReceiverRegistered)
                    {
                        Android.App.Application.Context.UnregisterReceiver(_customReceiver);
                        _blnReceiverRegistered = false;
                    }
                    Android.App.Application.Context.RegisterReceiver(_customReceiver, filter);
                    _blnReceiverRegistered = true;
                }
                else
                {
                    // With no actions on the notification the receiver has nothing to handle, so
                    // it is removed.
                    if (_blnReceiverRegistered)
                    {
                        Android.App.Application.Context.UnregisterReceiver(_customReceiver);
                        _blnReceiverRegistered = false;
                    }
                }

                notification = builder.Build();
            }
            catch (System.Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
            return notification;
        }
        /// <summary>
        /// The file is shared through a FileProvider whose authority is the package name plus
        /// ".fileprovider", so it must match the provider declared for the app. The Intent grants
        /// the viewer read access to that Uri.
        /// </summary>
        public void Open_File_With_Default_App(string strFilePath, string strFileType)
        {
            try
            {
                Java.IO.File fileToOpen = new Java.IO.File(strFilePath);
                fileToOpen.SetReadable(true);
                string strAppID = Xamarin.Essentials.AppInfo.PackageName;
                Android.Net.Uri fileUri = FileProvider.GetUriForFile(MainApplication.CurrentActivity, strAppID + ".fileprovider", fileToOpen);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetDataAndType(fileUri, strFileType);
                // Resolving first avoids the exception StartActivity throws when no app handles
                // the type, and shows a toast instead.
                ActivityInfo resolvedActivity = intent.ResolveActivityInfo(clsGeneralDroid.Get_Current_Activity().PackageManager, 0);
                if (resolvedActivity != null)
                {
                    clsGeneralDroid.Get_Current_Activity().StartActivity(intent);
                }
                else
                {
                    clsFrequent.Toast_Message(AppResource.MsgNoAppToPlay, true, true, true, "");
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are wrapped again with the same message, and the original is kept as
                // the inner exception.
                throw new System.Exception(ex.Message, ex);
            }
        }
        /// <summary>
        /// The path is parsed as a Uri and offered with the "resource/folder" MIME type. Only file
        /// managers that handle that type resolve it, and otherwise a toast asks the user to
        /// install one.
        /// </summary>
        public void Open_Folder_In_FM(string strFolderPath)
        {
            try
            {
                Android.Net.Uri destFolderUri = Android.Net.Uri.Parse(strFolderPath);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetFlags(ActivityFlags.NewTask);
                intent.SetDataAndType(destFolderUri, "resource/folder");
                ActivityInfo resolvedActivity = intent.ResolveActivityInfo(clsGeneralDroid.Get_Current_Activity().PackageManager, 0);
                if (resolvedActivity != null)
                {
                    clsGeneralDroid.Get_Current_Activity().StartActivity(intent);
                }
                else
                {
                    clsFrequent.Toast_Message(AppResource.MsgInstallFM, true, true, true, "");
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        /// <summary>
        /// Returns null for an empty number, no current activity, no cursor or no matching contact.
        /// Otherwise it returns the display name of the first row of the PhoneLookup match.
        /// </summary>
        public string Get_Contact_Name_By_No(string strPhoneNo)
        {
            string strName = null;
            try
            {
                if (string.IsNullOrEmpty(strPhoneNo) || MainApplication.CurrentActivity == null)
                {
                    return strName;
                }
                // The number is Uri-encoded so characters such as + or # survive as a path segment
                // of the filter Uri.
                Android.Net.Uri queryUri = Android.Net.Uri.WithAppendedPath(ContactsContract.PhoneLookup.ContentFilterUri, Android.Net.Uri.Encode(strPhoneNo));
                string[] projection = { ContactsContract.Contacts.InterfaceConsts.DisplayName };
                Android.Database.ICursor cursor = MainApplication.CurrentActivity?.ContentResolver.Query(queryUri, projection, null, null, null);
                if (cursor == null)
                {
                    return strName;
                }
                if (cursor.MoveToFirst())
                {
                    strName = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName));
                }
                if (cursor != null && !cursor.IsClosed)
                {
                    cursor.Close();
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return strName;
        }
        /// <summary>
        /// Builds a "package:&lt;name&gt;" Uri for the app-details settings screen. NewTask is
        /// needed because the screen is started from the application context.
        /// </summary>
        public void Open_App_Settings(string strPacakgeName)
        {
            try
            {
                var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
                intent.AddFlags(ActivityFlags.NewTask);
                Android.Net.Uri uri = Android.Net.Uri.FromParts("package", strPacakgeName, null);
                intent.SetData(uri);
                Android.App.Application.Context.StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        /// <summary>
        /// The task completes when a button is pressed: true for OK or Yes, false for Cancel or No.
        /// It also completes false if the dialog cannot be built, or is cancelled with back or an
        /// outside tap. A null strOKText throws, which is caught
        /// and gives false. The second button appears only for OKCancel or YesNo with non-empty
        /// text.
        /// </summary>
        public Task<bool> Show_Message_Box(string title, string msg, clsGeneral.MessageType msgType, clsGeneral.MessageButtons msgButtons, string strOKText, string strCancelText=null)
        {
            // The dialog's callbacks complete this source. TrySetResult lets the first outcome
            // win, and later callbacks are ignored.
            var tcs = new TaskCompletionSource<bool>();
            try
            {
                Android.App.AlertDialog alertDialog = new Android.App.AlertDialog.Builder(MainApplication.CurrentActivity).Create();
                alertDialog.SetTitle(title);
                alertDialog.SetMessage(msg);
                // Message types without a case here show no icon.
                switch (msgType)
                {
                    case clsGeneral.MessageType.Info:
                        alertDialog.SetIcon(Resource.Drawable.info);
                        break;
                    case clsGeneral.MessageType.Warning:
                        alertDialog.SetIcon(Resource.Drawable.Warning);
                        break;
                    case clsGeneral.MessageType.Error:
                        alertDialog.SetIcon(Resource.Drawable.Error);
                        break;
                    case clsGeneral.MessageType.Stop:
                        alertDialog.SetIcon(Resource.Drawable.Stop);
                        break;
                    case clsGeneral.MessageType.Question:
                        alertDialog.SetIcon(Resource.Drawable.Question);
                        break;
                }
                // An empty OK text leaves the dialog with no positive button, so only cancelling
                // or the second button can close it.
                if (strOKText.Length > 0)
                {
                    alertDialog.SetButton(strOKText, (c, ev) =>
                    {
                        tcs.TrySetResult(true);
                    });
                }
                if (strCancelText != null)
                {
                    if (strCancelText.Length > 0)
                    {
                        if (msgButtons == clsGeneral.MessageButtons.OKCancel || msgButtons == clsGeneral.MessageButtons.YesNo)
                        {
                            // SetButton and SetButton2 are the positive and negative slots of the
                            // AlertDialog API.
                            alertDialog.SetButton2(strCancelText, (c, ev) =>
                            {
                                tcs.TrySetResult(false);
                            });
                        }
                    }
                }
                // Cancel covers back presses and outside taps. Without this handler the task would
                // never complete in those cases.
                alertDialog.CancelEvent += (c, ev) => tcs.TrySetResult(false);
                alertDialog.Show();
            }
            catch (System.Exception)
            {
                tcs.TrySetResult(false);
            }
            return tcs.Task;
        }
    }
}
