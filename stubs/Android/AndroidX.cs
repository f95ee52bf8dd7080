// Stand-in for the AndroidX support libraries the app uses (ActivityCompat, ContextCompat,
// NotificationCompat, FileProvider, Fragment, AppCompatActivity) and for Google Mobile Ads'
// start-up call.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Stubs.Device;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => AndroidOS.RequestPermissions(activity, permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => AndroidOS.ShouldShowRationale(permission);
    }

    public static class NotificationCompat
    {
        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent) { Icon = icon; Title = title; ActionIntent = intent; }
            public int Icon { get; }
            public string Title { get; }
            public PendingIntent ActionIntent { get; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { _n.ChannelId = channelId; }
            public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { _n.Title = title; return this; }
            public Builder SetContentText(string text) { _n.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
            public Builder SetOngoing(bool ongoing) { _n.Ongoing = ongoing; return this; }
            /// <summary>
            /// The flag is ignored, so a tapped notification stays listed. With NotificationCompat,
            /// auto-cancel removes it when the user taps it.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder AddAction(Action action) { _n.Actions.Add((action.Icon, action.Title, action.ActionIntent)); return this; }
            public Notification Build() => _n;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => AndroidOS.CheckPermission(permission);
    }

    public static class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/files/" + Android.Net.Uri.Encode(file.AbsolutePath.TrimStart('/')));
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object { }
    public class FragmentActivity : Activity { }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity { }
}

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static bool Initialized { get; private set; }
        public static void Initialize(Context context) => Initialized = true;
    }
}
