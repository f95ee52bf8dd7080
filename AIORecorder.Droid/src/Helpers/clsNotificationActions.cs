/*
 * Receives the app's own notification button broadcasts and turns each known action string into a
 * MessagingCenter message for the shared Xamarin.Forms code, passing the action string along.
 */
using Content = Android.Content;
using App = Android.App;
using W = Xamarin.Forms;

using AIORecorder.Models;

namespace AIORecorder.Droid.Helpers
{
    /// <summary>
    /// Exported = false limits the receiver to broadcasts from this app, and an action outside the
    /// five listed sends nothing.
    /// </summary>
    [Android.App.IntentFilter(new[] { "SHOW_CR_TOOL", "PAUSE_RECORD", "RESUME_RECORD", "STOP_RECORD", "SHOW_CAMERA" })]
    [Content.BroadcastReceiver(Exported = false)]
    public class clsNotificationActions : Content.BroadcastReceiver
    {
        // Each action maps to one message key. The message text is empty, so subscribers act on
        // the key and the action argument.
        public override void OnReceive(Content.Context? context, Content.Intent? intent)
        {
            if (intent.Action == "SHOW_CR_TOOL"){
                W.MessagingCenter.Send(string.Empty, clsServiceMsgs.Current.SHOW_CALL_RECORDING_INTERFACE, new object[] { intent.Action });
            } else if (intent.Action == "PAUSE_RECORD") {
                W.MessagingCenter.Send(string.Empty, clsServiceMsgs.Current.PAUSE_AVS_RECORDING, new object[] { intent.Action });
            } else if (intent.Action == "RESUME_RECORD") {
                W.MessagingCenter.Send(string.Empty, clsServiceMsgs.Current.RESUME_AVS_RECORDING, new object[] { intent.Action });
            } else if (intent.Action == "STOP_RECORD") {
                W.MessagingCenter.Send(string.Empty,  clsServiceMsgs.Current.STOP_AVS_RECORDING, new object[] { intent.Action });
            } else if (intent.Action == "SHOW_CAMERA") {
                W.MessagingCenter.Send(string.Empty, clsServiceMsgs.Current.SHOW_SCREEN_RECORD_PREVIEW_CAMERA, new object[] { intent.Action });
            }
            
        }
    }
}
