// Stand-in for Android.App: the Application, Activity and Service classes with their lifecycle
// (driven by the stand-in OS as a device does), notifications, pending intents and dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Stubs.Device;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    [Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }

    #region Attributes read by the build (manifest)

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public bool ResizeableActivity { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Permission { get; set; }
        public bool Exported { get; set; }
        public Android.Content.PM.ForegroundService ForegroundServiceType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }

    #endregion

    public class Application : ContextWrapper
    {
        internal static Application Current;
        internal static string AppLabel = "app";
        internal static string AppVersion = "1.0.0";

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }

        readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>The app's context: its Application object once the device has created it.</summary>
        public static Context Context => (Context)Current ?? AndroidOS.FallbackContext;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> action)
        {
            foreach (var cb in _callbacks.ToList()) action(cb);
        }
    }

    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        internal bool IsResumed;
        internal bool Creating;
        public Application Application => Application.Current;
        public virtual Android.Views.LayoutInflater LayoutInflater => new Android.Views.LayoutInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Current?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Application.Current?.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Application.Current?.Dispatch(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Application.Current?.Dispatch(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application.Current?.Dispatch(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application.Current?.Dispatch(c => c.OnActivityDestroyed(this));
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart() => OnStart();
        internal void PerformResume() { IsResumed = true; OnResume(); }
        internal void PerformPause() { IsResumed = false; OnPause(); }
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() { IsDestroyed = true; OnDestroy(); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        internal void PerformBackPressed() => OnBackPressed();

        public virtual void Finish() => AndroidOS.FinishActivity(this);
        public void StartActivityForResult(Intent intent, int requestCode) => AndroidOS.StartActivity(this, intent, requestCode);
        /// <summary>
        /// No layout is inflated here, so no views exist after this call. Android builds the view
        /// tree from the layout.
        /// </summary>
        public void SetContentView(int layoutResID) { }
        public void SetContentView(Android.Views.View view) { }
    }

    public abstract class Service : ContextWrapper
    {
        internal int ForegroundId = -1;
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
        public Application Application => Application.Current;

        public void StartForeground(int id, Notification notification)
        {
            ForegroundId = id;
            AndroidOS.Notify(id, notification);
        }
        public void StartForeground(int id, Notification notification, Android.Content.PM.ForegroundService foregroundServiceType) => StartForeground(id, notification);
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public bool Ongoing { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public List<(int Icon, string Title, PendingIntent Intent)> Actions { get; } = new List<(int, string, PendingIntent)>();
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// A channel with an id that already exists is replaced whole, importance included. Android
        /// keeps a channel's importance once it is created and updates only its name and
        /// description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) => AndroidOS.Channels[channel.Id] = channel;
        public void Notify(int id, Notification notification) => AndroidOS.Notify(id, notification);
        public void Cancel(int id) => AndroidOS.CancelNotification(id);
    }

    /// <summary>A deferred intent: an activity to start or a broadcast to send when the user acts.</summary>
    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }
        public bool IsBroadcast { get; private set; }

        /// <summary>
        /// The request code and flags are ignored, so every call gives a new PendingIntent. Android
        /// hands back a matching existing one for the same intent and request code and applies
        /// UpdateCurrent, CancelCurrent and NoCreate to it.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent, IsBroadcast = true };

        public void Send()
        {
            if (IsBroadcast) AndroidOS.SendBroadcast(Intent);
            else AndroidOS.StartActivity(Application.Context, Intent, -1);
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public event EventHandler CancelEvent;
        public void Dismiss() => AndroidOS.Dialogs.Remove(this as AlertDialog);
        public void Cancel() { Dismiss(); CancelEvent?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A dialog the device shows until one of its buttons is tapped.</summary>
    public class AlertDialog : Dialog
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public int Icon { get; private set; }
        public readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        public void SetIcon(int resId) => Icon = resId;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons.Add((text, handler));
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Buttons.Add((text, handler));
        public void Show() => AndroidOS.Dialogs.Add(this);

        public void Tap(string text)
        {
            var button = Buttons.First(b => b.Text == text);
            Dismiss();
            // The button's argument comes from the order it was added in: the first is -1, the
            // second -2. With Android's AlertDialog, SetButton is always -1 (positive) and
            // SetButton2 always -2 (negative), in whatever order they are set.
            button.Handler?.Invoke(this, new DialogClickEventArgs(-1 - Buttons.IndexOf(button)));
        }

        public class Builder
        {
            readonly Context _context;
            public Builder(Context context) { _context = context ?? throw new ArgumentNullException(nameof(context)); }
            public AlertDialog Create() => new AlertDialog();
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
    [AttributeUsage(AttributeTargets.All)] public sealed class GeneratedEnumAttribute : Attribute { }

    public static class Extensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) where T : class =>
            instance as T ?? throw new InvalidCastException(instance?.GetType() + " to " + typeof(T));
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string _text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
        /// <summary>
        /// Gravity and offsets are ignored here. Android 10 places the toast by them.
        /// </summary>
        public void SetGravity(Android.Views.GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() => DeviceState.Toast(_text);
    }
}
