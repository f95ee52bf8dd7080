/*
 * Static helpers for the Android side: they return the current activity held by MainApplication
 * and three bar heights in pixels, read from platform resources and from the application theme.
 */
using System;
using Content = Android.Content;
using App = Android.App;
using OS = Android.OS;
using Widget = Android.Widget;
using Global = AIORecorder.ResX;
using Res = Android.Content.Res;
using WebKit = Android.Webkit;
using AIORecorder.Helpers;

namespace AIORecorder.Droid.Helpers
{
    class clsGeneralDroid
    {
        public static Android.App.Activity Get_Current_Activity()
        {
            return MainApplication.CurrentActivity;
        }

        public static int Get_Statusbar_Height_px()
        {
            int result = 0;
            // Looks up the platform's own dimension by name. An id of 0 means no such resource,
            // and the method then returns 0.
            int resourceId = Android.App.Application.Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = Android.App.Application.Context.Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }

        public static int Get_System_Navigationbar_Height_px()
        {
            int result = 0;
            // Same lookup as for the status bar; a device without this resource reports 0.
            int resourceId = Android.App.Application.Context.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = Android.App.Application.Context.Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }

        public static int Get_Actionbar_Height()
        {
            int actionBarHeight;

            try
            {
                // ActionBarSize is read from the application theme. GetDimension defaults to 0 and
                // the cast drops any fraction. Recycle hands the TypedArray back to the platform
                // once it has been read.
                Res.TypedArray styledAttributes = Android.App.Application.Context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ActionBarSize });

                actionBarHeight = (int)styledAttributes.GetDimension(0, 0);
                styledAttributes.Recycle();
            }
            catch (Exception ex) { throw new Exception(ex.Message, ex); }

            return actionBarHeight;
        }
    }
}
