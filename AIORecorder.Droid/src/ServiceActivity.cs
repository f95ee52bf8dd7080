/*
 * An invisible activity that the accessibility service launches when the app has no current
 * activity. It initialises Xamarin.Essentials and Xamarin.Forms with this activity, then finishes
 * at once. The lifecycle overrides only pass through to the base class.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AIORecorder.Droid
{
    [Activity(Label = "AIOR Service Activity", MainLauncher = false, Theme = "@style/Theme.Transparent")]
    public class ServiceActivity : FormsApplicationActivity
    {
        #region "Overridden Methods"

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                Xamarin.Essentials.Platform.Init(this, bundle);
                Xamarin.Forms.Forms.Init(this, bundle);

                // Finish runs straight after initialisation, so the transparent activity closes as
                // soon as it is created. An exception in any step is logged without showing a
                // message, and Finish is skipped in that case.
                Finish();
            }
            catch (Exception ex)
            {
                AIORecorder.Helpers.clsFrequent.Toast_Message(ex.Message, blnShowMsg: false, blnShowShort: true, blnLogMsg: true, strStackTrace: ex.StackTrace);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion
    }
}
