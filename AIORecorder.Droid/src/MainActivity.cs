/*
 * Acts as the Android launcher activity that starts the Xamarin.Forms app and relays Android
 * permission and activity results to shared code through MessagingCenter. OnCreate sets the
 * layouts, initializes Essentials, Forms and mobile ads, then loads App with the optional
 * "StartPage" intent extra. OnRequestPermissionsResult reduces the grant results to one outcome
 * string and broadcasts it with the original arguments. OnActivityResult turns four known request
 * codes into "Success" or "Cancelled" messages, adding a resolved folder URI for the folder
 * picker. Each override catches any exception and hands its message and stack trace to
 * clsFrequent.Toast_Message.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AIORecorder.Droid.Helpers;
using Xamarin.Essentials;
using AIORecorder.ResX;
using Xamarin.Forms;
using AIORecorder.Models;
using AIORecorder.Helpers;
using PortableStorage.Droid;

namespace AIORecorder.Droid
{
    [Activity(Label = "All-In-One Recorder", 
        Icon = "@mipmap/ic_launcher", 
        RoundIcon = "@mipmap/ic_launcher_round", 
        Theme = "@style/MainTheme", 
        MainLauncher = true,
        ScreenOrientation = ScreenOrientation.Portrait, 
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ResizeableActivity = false)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // Tab bar and toolbar layouts are assigned before base.OnCreate, which is where
                // FormsAppCompatActivity uses them.
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;
                base.OnCreate(bundle);

                Xamarin.Essentials.Platform.Init(this, bundle);
                Forms.Init(this, bundle);
                Android.Gms.Ads.MobileAds.Initialize(this);

                // GetStringExtra returns null when the intent has no "StartPage" extra, so App
                // then receives null.
                var startPage = this.Intent.GetStringExtra("StartPage");

                LoadApplication(new App(startPage));
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                // Essentials gets the result first, so any permission request it started can
                // complete.
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

                // Android can deliver empty arrays when the request was interrupted; then no
                // outcome message is sent at all.
                if (permissions == null || permissions.Length == 0)
                    return;

                var isSucceed = true;
                var blnShouldShowReq = false;
                // Only the first denied permission that still allows a rationale is examined
                // further, because the loop breaks after it, so at most one dialog is queued per
                // callback.
                for (int i = 0; i < permissions.Length; i++)
                {
                    if (grantResults[i] == Android.Content.PM.Permission.Denied)
                    {
                        isSucceed = false;
                        if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permissions[i]))
                        {
                            blnShouldShowReq = true;
                            // The dialog is posted to the UI thread and not awaited, so the
                            // outcome message below is sent before the user dismisses it.
                            Device.BeginInvokeOnMainThread(async () => {
                                await clsGeneral.Message_Box_Await(AppInfo.Name, 
                                    AppResource.MsgPermissionReason,
                                    clsGeneral.MessageType.Warning, 
                                    clsGeneral.MessageButtons.OK,
                                    AppResource.OK);
                            });

                            break;
                        }
                    }
                }

                // Example: with CAMERA granted and RECORD_AUDIO denied with a rationale allowed,
                // the result is "Denied". If every denial disallows a rationale, it is
                // "DeniedAndDontAskAgain". With no denial, it is "Success".
                var strResult = isSucceed ? "Success" : blnShouldShowReq ? "Denied" : "DeniedAndDontAskAgain";

                object[] oPara = { requestCode, permissions, grantResults };
                // The outcome string is the message sender, so subscribers filter on it, while the
                // payload keeps requestCode, permissions and grantResults in that order.
                MessagingCenter.Send<string, object[]>(strResult, clsServiceMsgs.Current.ON_REQUEST_PERMISSION_RESULT, oPara);
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Request codes other than these four are passed to the base class only and
                // produce no message.
                if (requestCode == clsCommon.REQUEST_MEDIA_PROJECTION)
                {
                    // Payload order is requestCode, resultCode, data; subscribers index into it by
                    // position.
                    object[] oPara = { requestCode, resultCode, data };

                    if (resultCode != Result.Ok)
                    {
                        MessagingCenter.Send<string, object[]>("Cancelled", clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION, oPara);
                        return;
                    }

                    MessagingCenter.Send<string, object[]>("Success", clsServiceMsgs.Current.ON_ACTIVITY_RESULT_MEDIA_PROJECTION, oPara);
                }
                else if (requestCode == clsCommon.REQUEST_CALL_ACCESSIBILITY_SERVICE)
                {
                    object[] oPara = { requestCode, resultCode, data };

                    if (resultCode != Result.Ok)
                    {
                        MessagingCenter.Send<string, object[]>("Cancelled", clsServiceMsgs.Current.ON_ACTIVITY_RESULT_CALL_ACCESSIBILITY, oPara);
                        return;
                    }

                    MessagingCenter.Send<string, object[]>("Success", clsServiceMsgs.Current.ON_ACTIVITY_RESULT_CALL_ACCESSIBILITY, oPara);
                }
                else if (requestCode == clsCommon.ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE)
                {
                    object[] oPara = { requestCode, resultCode, data };

                    if (resultCode != Result.Ok)
                    {
                        MessagingCenter.Send<string, object[]>("Cancelled", clsServiceMsgs.Current.ON_ACTIVITY_RESULT_OVERLAY_PERMISSION
                            , oPara);
                        return;
                    }

                    MessagingCenter.Send<string, object[]>("Success", clsServiceMsgs.Current.ON_ACTIVITY_RESULT_OVERLAY_PERMISSION
                        , oPara);
                }
                else if (requestCode == clsCommon.CHOOSE_FOLDER_REQUEST_CODE)
                {
                    // A cancelled folder pick sends the three-element payload, without a URI.
                    if (resultCode != Result.Ok)
                    {
                        object[] oPara = { requestCode, resultCode, data };
                        MessagingCenter.Send<string, object[]>("Cancelled", clsServiceMsgs.Current.CHOOSE_FOLDER_RESULT, oPara);
                        return;
                    }

                    // The chosen folder is resolved from the returned intent through
                    // SafStorageHelper before the message is sent.
                    var uri = SafStorageHelper.ResolveFromActivityResult(this, data);
                    // The success payload has a fourth element, the resolved URI, so subscribers
                    // must check which sender string they got before reading index 3.
                    object[] oParaResult = { requestCode, resultCode, data, uri };
                    MessagingCenter.Send<string, object[]>("Success", clsServiceMsgs.Current.CHOOSE_FOLDER_RESULT, oParaResult);
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }
    }
}
